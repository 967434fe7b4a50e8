/*
 * Switches the share area between the images, QR code and URL tabs as the radio group's selection
 * changes. It activates one tab object and remembers the IShareListener that acts for it. OnShare
 * forwards to that listener and does nothing before any selection has arrived. SetInfo passes the
 * same avatar and share URLs to all three tabs, so each tab is filled whichever one is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareContent : MonoBehaviour {
    public GameObject objRadioGroup;
    public GameObject objShareImages;
    public GameObject objShareQrcode;
    public GameObject objShareUrl;

    private IShareListener _shareListener = null;

    // Use this for initialization
    private void Start() {
        objRadioGroup.GetComponent<RadioGroup>().AddChangeListener(this.OnRadioChanged);
    }

    private void OnRadioChanged(int idx) {
        // Indices 0 and 1 both show the images tab but choose different listeners, friends or
        // timeline. Any other index changes nothing.
        switch (idx) { 
            case 0: ShowShareToFrends(); break;
            case 1: ShowShareToTimeline(); break;
            case 2: ShowShareQrcode(); break;
            case 3: ShowShareUrl(); break;
        }
    }

    private void ShowShareToFrends() {
        objShareImages.SetActive(true);
        objShareQrcode.SetActive(false);
        objShareUrl.SetActive(false);
        _shareListener = objShareImages.GetComponent<ShareToFrends>();
    }
    private void ShowShareToTimeline() {
        objShareImages.SetActive(true);
        objShareQrcode.SetActive(false);
        objShareUrl.SetActive(false);
        _shareListener = objShareImages.GetComponent<ShareToTimeline>();
    }
    private void ShowShareQrcode() {
        objShareImages.SetActive(false);
        objShareQrcode.SetActive(true);
        objShareUrl.SetActive(false);
        _shareListener = objShareQrcode.GetComponent<SaveQrcode>();
    }
    
    private void ShowShareUrl() {
        objShareImages.SetActive(false);
        objShareQrcode.SetActive(false);
        objShareUrl.SetActive(true);
        _shareListener = objShareUrl.GetComponent<CopyUrl>();
    }

    public void OnShare() {
        // _shareListener stays null until the first radio change reaches this component.
        _shareListener?.OnShare();
    }

    /// <summary>
    /// The tabs are filled even while inactive, so switching tabs later needs no new data.
    /// </summary>
    public void SetInfo(string avatarUrl, string shareUrl) {
        objShareImages.GetComponent<TabShareImages>().SetInfo(avatarUrl, shareUrl);
        objShareQrcode.GetComponent<TabShareQrcode>().SetInfo(avatarUrl, shareUrl);
        objShareUrl.GetComponent<TabShareUrl>().SetInfo(avatarUrl, shareUrl);
    }
}
