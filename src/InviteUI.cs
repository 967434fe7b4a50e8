/*
 * Drives the invite screen. Each time it is enabled, it subscribes to the login-success event,
 * fetches invite info from the server and resizes the scroll content around the rules text. A
 * successful response is cached in _data, shows the gold total, initialises the details pad and is
 * re-broadcast on the event bus. A later login runs the same fetch again. The help and invite
 * buttons read the avatar and invite URLs from that cache and fall back to empty strings until a
 * response arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteUI : MonoBehaviour {

    public Button btnBack;
    public Button btnHelp;
    public Button btnCash;
    public Button btnInvite;
    public Text textTotalGold;
    public GameObject padDetails;
    // rules
    public Text textRules;
    public GameObject objSvContent;
    private JSONObject _data = null;

    // Use this for initialization
    private void Start () {
        btnBack.onClick.AddListener(this.OnClickedBack);
        btnHelp.onClick.AddListener(this.OnClickedHelp);
        btnCash.onClick.AddListener(this.OnClickedCash);
        btnInvite.onClick.AddListener(this.OnClickedInvite);
        // The details pad's own invite action reuses this handler, so both routes open the share
        // screen with the same cached URLs.
        padDetails.GetComponent<DetailsPad>().inviteListener = this.OnClickedInvite;
    }

    private void OnEnable() {
        // Paired with the removal in OnDisable, so a login only triggers a reload while this
        // screen is shown.
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, OnLoginSuccess);
        LoadData();
        StartCoroutine(RelayoutSvContent());
    }

    private void OnDisable() {
        EventBus.GetInstance().RemoveListener(EventDef.WX_LOGIN_SUCCESS, OnLoginSuccess);
    }

    private void LoadData() {
        RequestUtils.Request("user/invite/info", null, data => {
            // A null or JSON-null response leaves the previous cache and the UI unchanged.
            if (data == null || data.IsNull) return;
            _data = data;
            // update UI
            textTotalGold.text = "" + data["total_gold"].i;
            padDetails.GetComponent<DetailsPad>().Init(data);
            EventBus.GetInstance().Emit(EventDef.LOAD_INVITE_DATA_SUCCESS, data);
            // The same total_gold integer is sent as the user's coin count.
            EventBus.GetInstance().Emit(EventDef.UPDATE_USER_COIN, data["total_gold"].i);
        }, null);
    }

    private void OnLoginSuccess(object data) {
        LoadData();
    }


    private IEnumerator RelayoutSvContent() {
        // The wait puts the rebuild and measurement after this frame's other UI updates.
        yield return new WaitForEndOfFrame();
        var rulesRect = textRules.GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rulesRect);
        var contentRect = objSvContent.GetComponent<RectTransform>();
        // The content height is the absolute top offset of the rules text plus its sizeDelta
        // height. For example, an offsetMax.y of -40 and a sizeDelta.y of 600 give 640.
        contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(rulesRect.offsetMax.y) + rulesRect.sizeDelta.y);
    }


    private void OnClickedBack() {
        GameCtrl.GetInstance().CloseInviteUI();
    }

    private void OnClickedHelp() {
        var notLoaded = _data == null || _data.IsNull;
        var avatarUrl = notLoaded ? "" : _data["avatar"].str;
        var inviteUrl = notLoaded ? "" : _data["invite_url"].str;
        GameCtrl.GetInstance().OpenInviteHelpUI(avatarUrl, inviteUrl);
    }

    private void OnClickedCash() {
        GameCtrl.GetInstance().OpenWithdrawUI();
        GameCtrl.GetInstance().CloseInviteUI();
    }

    private void OnClickedInvite() {
        // Before any data has loaded, the share screen gets empty strings instead of URLs.
        var notLoaded = _data == null || _data.IsNull;
        var avatarUrl = notLoaded ? "" : _data["avatar"].str;
        var shareUrl = notLoaded ? "" : _data["invite_url"].str;

        GameCtrl.GetInstance().OpenShareUI(avatarUrl, shareUrl);
    }

}
