/*
 * Share action for the URL tab that runs the copy handler of the sibling TabShareUrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyUrl : MonoBehaviour, IShareListener {

    public void OnShare() {
        this.transform.GetComponent<TabShareUrl>().OnClickCopyUrl();
    }

}
