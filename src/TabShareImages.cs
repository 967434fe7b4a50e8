/*
 * Images share tab. It tracks which ShareImage page is shown through the PageView callback, and
 * fills every card with a QR code of the share URL and the downloaded avatar. On request, it saves
 * the current page's card.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabShareImages : MonoBehaviour, IShareContent {
    
    private int _crtImageIdx = -1;
    private ShareImage[] _shareImages;

    // Use this for initialization
    private void Start() {
        var pageViewer = transform.GetComponent<PageView>();
        pageViewer.OnPageChanged = OnPageChanged;
        // The callback is hooked before PageTo(0), so a change reported for that first page is
        // recorded.
        pageViewer.PageTo(0);
        var scrollRect = transform.GetComponent<ScrollRect>();
        _shareImages = scrollRect.content.GetComponentsInChildren<ShareImage>();
    }

    private void OnPageChanged(int idx) {
        _crtImageIdx = idx;
    }

    public void SaveImage(string path) {
        // -1 means no page has been reported yet. The save is then skipped and no file is written.
        if (_crtImageIdx == -1) return;
        _shareImages[_crtImageIdx].SaveToFile(path);
    }

    public void SetInfo(string avatarUrl, string shareUrl) {
        // Does nothing before Start has collected the cards.
        if (_shareImages == null) return;
        // qrcode
        if (shareUrl != null && shareUrl != "") {
            // A single QR sprite is shared by every card.
            var qrcode = QrcodeUtils.MakeQrcodeSprite(shareUrl, 256, 256, 0, 0);
            foreach (var item in _shareImages) {
                item.SetQrcode(qrcode);
            }
        }
        // avatar
        MySentManager.GetInstance().LoadImageByURL(avatarUrl, sp => {
            // A failed avatar load leaves the cards' existing avatars in place.
            if (sp == null) return;
            foreach (var item in _shareImages) {
                item.SetAvatar(sp);
            }
        });
    }
}
