/*
 * One selectable share card. It holds the background, avatar and QR images. On save, it composites
 * the avatar and QR code into a copy of the background texture and writes the result as JPG.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ShareImage : MonoBehaviour {
    public Image imgShareImage;
    public Image imgAvatar;
    public Image imgQrcode;

    [HideInInspector]
    public int index;

    public void SetQrcode(Sprite sprite) {
        imgQrcode.sprite = sprite;
    }

    public void SetAvatar(Sprite sprite) {
        imgAvatar.sprite = sprite;
    }

    public void SaveToFile(string path) {
        Debug.Log("save to: " + path);
        // create new Texture
        var background = imgShareImage.sprite.texture;
        // Working copy, so drawing on it leaves the sprite's own texture unchanged.
        Texture2D texture = new Texture2D(background.width, background.height);
        texture.SetPixels32(0, 0, background.width, background.height, background.GetPixels32());
        // set avatar
        if (imgAvatar.sprite != null && imgAvatar.sprite.texture != null) {
            var avatar = TextureUtils.ScaleTexture(imgAvatar.sprite.texture, 100, 100);
            // The avatar goes in a fixed 100x100 box with its lower-left corner at (61, 67),
            // counted from the bottom-left, so the background must be at least 161x167.
            texture.SetPixels32(61, 67, 100, 100, avatar.GetPixels32());
            Destroy(avatar);
        }
        // set qrcode
        if (imgQrcode.sprite != null && imgQrcode.sprite.texture != null) {
            var qrcode = TextureUtils.ScaleTexture(imgQrcode.sprite.texture, 100, 100);
            // The QR box starts at x 560, so the background must be at least 660 pixels wide.
            texture.SetPixels32(560, 67, 100, 100, qrcode.GetPixels32());
            // Scaled copies are destroyed once copied, because Unity textures are not freed by
            // garbage collection.
            Destroy(qrcode);
        }
        // save
        texture.Apply();
        var bytes = texture.EncodeToJPG();
        File.WriteAllBytes(path, bytes);
        // The composite is destroyed only after its JPG bytes are written.
        Destroy(texture);
    }
}
