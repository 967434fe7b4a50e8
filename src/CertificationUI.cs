/*
 * Runs real-name verification. It takes a name and an ID number, checks them locally in a fixed
 * order and posts them with the player's token and uid to /user/verify. Each failed check shows
 * one toast and returns, so only the first problem is reported. The agreement toggle is checked
 * last and reveals the tips object instead of a toast.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CertificationUI : MonoBehaviour
{
    public GameObject tips;
    public Button agreeBtn;
    public InputField nameInput;
    public InputField numInput;
    public Toggle toggle;

    private void Start()
    {
        // The listener is added in Start, so it is registered once for the component's lifetime
        // rather than on every enable.
        agreeBtn.onClick.AddListener(OnClickAgreeBtn);
    }

    private void OnClickAgreeBtn()
    {
        // The name must be non-empty and pass IsChineseCharacter before the ID number is looked at
        // at all.
        if (Constant.IsNullStr(nameInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("姓名不可为空！！！", "");
            return;
        }
        if (!Constant.IsChineseCharacter(nameInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("姓名格式不正确！！！", "");
            return;
        }
        if (Constant.IsNullStr(numInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("身份证号码不可为空", "");
            return;
        }
        if (!Constant.IsIDCard(numInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("身份证号码格式不正确！！！", "");
            return;
        }
        // All text checks have passed by now, so an unticked toggle is the only thing still
        // blocking the request.
        if (!toggle.isOn)
        {
            tips.gameObject.SetActive(true);
            return;
        }
        //请求实名认证接口
        JSONObject sendJson = new JSONObject();
        sendJson.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        sendJson.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        sendJson.AddField("name", nameInput.text);
        sendJson.AddField("id_no", numInput.text);
        // RequestUtils sends a refusal (non-zero code) to VerifyFail with the server's message.
        RequestUtils.Request("/user/verify", sendJson, VerifySuccess, (errorCode, err) => VerifyFail(err));
    }

    /// <summary>
    /// The error code from RequestUtils is dropped by the lambda above; only the message text is
    /// shown, after a fixed prefix.
    /// </summary>
    private void VerifyFail(string msg)
    {
        GameCtrl.GetInstance().OpenToastUI("实名认证失败：" + msg, "");
    }

    /// <summary>
    /// On success this screen closes before the ad config request and the client version check run.
    /// </summary>
    private void VerifySuccess(JSONObject res)
    {
        GameCtrl.GetInstance().CloseCerificationUI();
        GameMain.GetInstance().RequsetAdConf();
        GameMain.GetInstance().ClientVersionCheck();
    }
}
