/*
 * Share action for friends. It saves the current share card to share.jpg in persistent data and
 * hands that file to the platform manager with share type 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareToFrends : MonoBehaviour, IShareListener {

    public void OnShare() {
        // save app
        Debug.Log("share image to frends...");
        var imagePath = Application.persistentDataPath + "/share.jpg";

        var tab = this.transform.GetComponent<TabShareImages>();
        tab.SaveImage(imagePath);

        // share other app
        MySentManager.GetInstance().ShareApp(1, imagePath);
    }
}
