/*
 * Shows a short message with an optional title and asks GameCtrl to remove it after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框(预制体 toastUIPrf 上):GameCtrl.OpenToastUI 生成后调用 Init,显示 2 秒后
/// 通过 GameCtrl.CloseToastUI 销毁自己。标题为空时不显示标题。
/// </summary>
public class ToastUI : MonoBehaviour
{
    public Text textTitle;
    public Text textMsg;

    //显示时长(秒)
    private const float SHOW_TIME = 2f;

    public void Init(string msg, string title)
    {
        textMsg.text = msg;
        textTitle.text = title;
        textTitle.gameObject.SetActive(!string.IsNullOrEmpty(title));

        // Cancelling first restarts the two-second timer when Init runs again on the same toast,
        // so an earlier Invoke cannot close it early; Invoke counts scaled time.
        CancelInvoke("CloseToast");
        Invoke("CloseToast", SHOW_TIME);
    }

    private void CloseToast()
    {
        GameCtrl.GetInstance().CloseToastUI(gameObject);
    }
}
