/*
 * Swaps the Image sprite on the same GameObject for one of three light sprites, chosen by an
 * integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableLight : MonoBehaviour
{
    public enum enumLightColor
    {
        w,
        y,
        r
    }

    public Sprite lightWS;

    public Sprite lightYS;

    public Sprite lightRS;

    public void ShowColor(int n)
    {
        Image image = transform.GetComponent<Image>();
        // n values 0, 1 and 2 match the enum order w, y, r; any other value leaves the sprite
        // unchanged.
        switch (n)
        {
            case (int)enumLightColor.w:
                image.sprite = lightWS;
                break;
            case (int)enumLightColor.y:
                image.sprite = lightYS;
                break;
            case (int)enumLightColor.r:
                image.sprite = lightRS;
                break;
        }
    }
}
