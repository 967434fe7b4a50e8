/*
 * URL tab. It displays the share URL and copies it through the platform manager, either from its
 * own button or through CopyUrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabShareUrl : MonoBehaviour, IShareContent {
    // url
    public Text textShareUrl;

    // copy url
    public Button btnCopyUrl; 

    private void Start() {
        btnCopyUrl.onClick.AddListener(OnClickCopyUrl);
    }

    public void OnClickCopyUrl() {
        Debug.Log("copy invite url...");
        // Nothing is copied while the text is empty, as it is when the screen opened before invite
        // data loaded.
        if (textShareUrl.text != null && textShareUrl.text != "") {
            MySentManager.GetInstance().CopyText(textShareUrl.text);
        }
    }

    public void SetInfo(string avatarUrl, string shareUrl) {
        textShareUrl.text = shareUrl;
    }

}
