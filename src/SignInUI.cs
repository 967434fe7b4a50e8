/*
 * Runs the sign-in and online-reward panel. The sign-in and get buttons each play a rewarded video
 * first, then call RequestUtils.Request on game/egg/signin or game/egg/online. A video error is
 * shown as a toast, while a request error is only logged. A successful request swaps that button's
 * sprite to its already-claimed image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SignInItem;

public class SignInUI : MonoBehaviour
{
    public Button closeBtn;
    public Button signInBtn;
    public Button getBtn;
    public List<SignInItem> signInList;

    public List<SignInItem> onlineList;

    public Sprite getbtn;
    public Sprite alreadygetbtn;
    public Sprite signinbtn;
    public Sprite alreadysigninbtn;
    // Start is called before the first frame update
    void Start()
    {
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        signInBtn.onClick.AddListener(OnClickSignInBtn);
        getBtn.onClick.AddListener(OnClickGetBtn);


    }

    void OnClickGetBtn()
    {
        JSONObject eventParams = new JSONObject();
        // The params object is empty, the video result is ignored, and success goes straight to
        // the online-reward request.
        MySentManager.GetInstance().ADVideo(eventParams, res =>
        {
            OnLinePlayVideoSuccess();
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err,"");
        });
    }

    void OnLinePlayVideoSuccess()
    {
        RequestUtils.Request("game/egg/online", null, OnCallBackGetOnLineRewardSuccess, (int errCode, string error) =>
        {
            Debug.Log("在线奖励领奖失败：" + error);
        });
    }

    void OnCallBackGetOnLineRewardSuccess(JSONObject obj)
    {
        // Only the sprite changes. The button stays clickable and keeps its listener.
        getBtn.GetComponent<Image>().sprite = alreadygetbtn;
    }

    /// <summary>
    /// 初始化在线领取样式
    /// </summary>
    public void InitOnLineReward()
    {
        for (int i = 0; i < onlineList.Count; i++)
        {
            // Every cell gets an empty title, x12 and the CantSignIn style, whatever the server
            // holds.
            onlineList[i].Init("", 12, Status.CantSignIn);
        }
    }

    private void OnClickSignInBtn()
    {
        JSONObject eventParams = new JSONObject();
        MySentManager.GetInstance().ADVideo(eventParams, res =>
        {
            SigninPlayVideoSuccess();
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err,"");
        });
    }

    void SigninPlayVideoSuccess()
    {
        RequestUtils.Request("game/egg/signin",null, OnCallBackSignInSuccess, (int errCode, string error) =>
        {
            Debug.Log("签到失败：" + error);
        });
    }

    void OnCallBackSignInSuccess(JSONObject obj)
    {
        signInBtn.GetComponent<Image>().sprite = alreadysigninbtn;
    }

    /// <summary>
    /// 初始化签到样式
    /// </summary>
    public void InitSignInItem()
    {
        for (int i = 0; i < signInList.Count; i++)
        {
            // Sign-in cells are filled the same way as the online cells: empty title, count 12,
            // CantSignIn.
            signInList[i].Init("", 12, Status.CantSignIn);
        }
    }

    private void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseSignInUI();
    }
}
