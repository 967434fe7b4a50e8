/*
 * Shell of the share screen. Init stores the avatar and invite URLs. Each time the screen is
 * enabled, a coroutine passes them to ShareContent at the end of that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareUI : MonoBehaviour {

    public Button btnCancel;
    public ShareContent shareContent;

    private string _avatarUrl;
    private string _inviteUrl;

    public void Init(string avatarUrl, string inviteUrl) {
        _avatarUrl = avatarUrl;
        _inviteUrl = inviteUrl;
    }

    // Use this for initialization
    private void Start () {
        this.btnCancel.onClick.AddListener(() => { 
            GameCtrl.GetInstance().CloseShareUI();
        });
	}

    private void OnEnable() {
        StartCoroutine(SetInviteInfo());
    }



    // impl

    private IEnumerator SetInviteInfo() {
        // Start methods have run by the end of the frame, so TabShareImages has collected its
        // cards and does not return early. The fields are also read only now, so an Init in the
        // same frame is still picked up.
        yield return new WaitForEndOfFrame();
        shareContent.SetInfo(_avatarUrl, _inviteUrl);
    }


}
