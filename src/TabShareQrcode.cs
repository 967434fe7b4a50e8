/*
 * QR code tab. It shows a QR code of the share URL on this Image and saves that sprite's texture
 * as JPG.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TabShareQrcode : MonoBehaviour, IShareContent {

    public void SetInfo(string avatarUrl, string shareUrl) {
        // A null or empty URL keeps the sprite the Image already has.
        if (shareUrl != null && shareUrl != "") {
            transform.GetComponent<Image>().sprite = QrcodeUtils.MakeQrcodeSprite(shareUrl, 256, 256, 1, 0);
        }
    }

    public void SaveImage(string path) {
        var bytes = transform.GetComponent<Image>().sprite.texture.EncodeToJPG();
        File.WriteAllBytes(path, bytes);
    }

}
