/*
 * At start, builds this button's sprite from a copy of the background texture with a 120-pixel QR
 * code drawn at its centre.
 */
using UnityEngine;
using UnityEngine.UI;


public class QrcodeButton : MonoBehaviour {
    public Texture2D textureBackground;

    // Use this for initialization
    private void Start() {

        var sonTexture = new Texture2D(textureBackground.width, textureBackground.height);
        sonTexture.SetPixels32(textureBackground.GetPixels32());

        var size = 120;
        var iconTexture = TextureUtils.ScaleTexture(QrcodeUtils.MakeQrcodeTexture("QR Code", 256, 256, 0, 0), size, size);

        // Integer centring offset: a 300-pixel-wide background gives (300 - 120) / 2 = 90.
        var px = (textureBackground.width - size) / 2;
        var py = (textureBackground.height - size) / 2;
        sonTexture.SetPixels32(px, py, size, size, iconTexture.GetPixels32());
        // Apply uploads the changed pixels before the sprite is created from the texture.
        sonTexture.Apply();

        transform.GetComponent<Image>().sprite = Sprite.Create(sonTexture, new Rect(0, 0, sonTexture.width, sonTexture.height), new Vector2(.5f, .5f));
    }
}
