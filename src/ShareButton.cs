/*
 * The main share button. A click forwards to ShareContent's current share action, and the button's
 * sprite follows the radio group's selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour {
    public Sprite spShareFrends;
    public Sprite spSaveQrcode;
    public Sprite spCopyUrl;
    public GameObject objShareSelector;
    public GameObject objShareContent;

    // Use this for initialization
    private void Start() {
        objShareSelector.GetComponent<RadioGroup>().AddChangeListener(this.OnRadioChanged);
        transform.GetComponent<Button>().onClick.AddListener(() => { 
            objShareContent.GetComponent<ShareContent>().OnShare(); 
        });
    }

    // impl

    private void OnRadioChanged(int idx) {
        var img = this.transform.GetComponent<Image>();
        switch (idx) {
            case 0: 
            // Friends (0) and timeline (1) use the same button sprite. Any index outside 0-3 keeps
            // the current sprite.
            case 1: img.sprite = spShareFrends; break; 
            case 2: img.sprite = spSaveQrcode; break; 
            case 3: img.sprite = spCopyUrl; break; 
        }
        // Resizes the Image to the pixel size of the newly assigned sprite.
        img.SetNativeSize();
    }
}
