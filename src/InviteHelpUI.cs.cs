/*
 * Help screen for inviting friends. Its invite button opens the share UI with the avatar and
 * invite URLs, which Init sets and which a LOAD_INVITE_DATA_SUCCESS event replaces while the
 * screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteHelpUI : MonoBehaviour
{
    public Button btnClose;
    public Button btnInvite;
    public ScrollRect svInfos;

    private string _avatarUrl;
    private string _inviteUrl;

    public void Init(string avatarUrl, string inviteUrl)
    {
        _avatarUrl = avatarUrl;
        _inviteUrl = inviteUrl;
    }

    private void OnEnable()
    {
        // The listener is subscribed only while the screen is enabled, so data loaded while it is
        // hidden is missed and Init's values stay.
        EventBus.GetInstance().AddListener(EventDef.LOAD_INVITE_DATA_SUCCESS, OnLoadInviteDataSuccess);
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_INVITE_DATA_SUCCESS, OnLoadInviteDataSuccess);
    }

    private void OnLoadInviteDataSuccess(object data)
    {
        JSONObject jo = (JSONObject)data;
        _avatarUrl = jo["avatar"].str;
        _inviteUrl = jo["invite_url"].str;
    }

    // Start is called before the first frame update
    void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnInvite.onClick.AddListener(OnClickInvite);
    }

    private void OnClickClose()
    {
        GameCtrl.GetInstance().CloseInviteHelpUI();
    }

    private void OnClickInvite()
    {
        // When the player is not logged in, the click starts LoginWX and does nothing else. A null
        // or empty invite URL also ends the click.
        if (!MySentManager.GetInstance().IsLogin())
        {
            MySentManager.GetInstance().LoginWX();
            return;
        }
        if (_inviteUrl == null || _inviteUrl == "")
        {
            return;
        }
        GameCtrl.GetInstance().OpenShareUI(_avatarUrl, _inviteUrl);
    }
}
