/*
 * Share action for the QR code tab. It writes the tab's image to qrcode.jpg in persistent data,
 * then passes that path to the platform manager to save to the album.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveQrcode : MonoBehaviour, IShareListener {

    public void OnShare() {
        // save app

        Debug.Log("save qrcode...");
        var imagePath = Application.persistentDataPath + "/qrcode.jpg";

        var tab = this.transform.GetComponent<TabShareQrcode>();
        tab.SaveImage(imagePath);

        MySentManager.GetInstance().SaveImageToAlbum(imagePath);
    } 

}
