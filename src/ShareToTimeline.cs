/*
 * Share action for the timeline. It saves the current share card to the same share.jpg used by
 * ShareToFrends and hands that file to the platform manager with share type 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareToTimeline : MonoBehaviour, IShareListener {

    public void OnShare() {
        // save app
        Debug.Log("share image to timeline...");
        var imagePath = Application.persistentDataPath + "/share.jpg";

        var tab = this.transform.GetComponent<TabShareImages>();
        tab.SaveImage(imagePath);

        // share other app
        MySentManager.GetInstance().ShareApp(2, imagePath); 
    }

}
