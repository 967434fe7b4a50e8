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

    /// <summary>
    /// Only 0, 1 and 2 map to sprites. Any other value leaves the current sprite unchanged.
    /// </summary>
    public void ShowColor(int n)
    {
        Image component = base.transform.GetComponent<Image>();
        switch (n)
        {
            case 0:
                component.sprite = lightWS;
                break;
            case 1:
                component.sprite = lightYS;
                break;
            case 2:
                component.sprite = lightRS;
                break;
        }
    }
}
