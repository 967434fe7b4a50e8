/*
 * Downloads the update apk from DownLoadApkUrl into the persistent data folder and hands the file
 * to the native installer. A tap is ignored while a download runs or when no URL is set. Otherwise
 * the coroutine disables the button and loads the whole body into memory. On HTTP 200 with no
 * error it writes update.apk and calls InstallApk with the current Android activity. Any other
 * result shows a toast and restores the button text, so the player can tap again.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 强制更新界面(UpdateVersionUI 上):版本检查(client/version)要求更新时,GameMain 先把下载地址写进
/// DownLoadApkUrl 再打开本界面。点击更新按钮下载 apk 到 persistentDataPath,下载完交给原生安装
/// (MySentManager.InstallApk);失败时提示并可重试。界面没有关闭按钮,不更新就不能继续。
/// </summary>
public class CoerceUpdate : MonoBehaviour
{
    //apk下载地址
    public static string DownLoadApkUrl;

    public Button btnUpdate;
    public Text textUpdate;

    private bool _isDownloading;

    void Start()
    {
        btnUpdate.onClick.AddListener(OnClickUpdateBtn);
    }

    void OnClickUpdateBtn()
    {
        if (_isDownloading || string.IsNullOrEmpty(DownLoadApkUrl))
        {
            return;
        }
        StartCoroutine(DownloadApk());
    }

    IEnumerator DownloadApk()
    {
        // The flag and the disabled button both block a second coroutine; the flag is cleared as
        // soon as the request finishes, before the result is handled.
        _isDownloading = true;
        btnUpdate.interactable = false;
        textUpdate.text = "正在下载...";

        var unityWeb = new UnityWebRequest(DownLoadApkUrl, UnityWebRequest.kHttpVerbGET)
        {
            downloadHandler = new DownloadHandlerBuffer()
        };
        yield return unityWeb.SendWebRequest();

        _isDownloading = false;
        if (unityWeb.error == null && unityWeb.responseCode == 200)
        {
            string apkPath = Application.persistentDataPath + "/update.apk";
            File.WriteAllBytes(apkPath, unityWeb.downloadHandler.data);
            Debug.Log("DownloadApk success, path: " + apkPath);
            textUpdate.text = "下载完成";
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            MySentManager.GetInstance().InstallApk(currentActivity, apkPath);
        }
        else
        {
            Debug.Log("DownloadApk fail, URL: " + DownLoadApkUrl + ", error: " + unityWeb.error + ", responseCode: [" + unityWeb.responseCode + "]");
            GameCtrl.GetInstance().OpenToastUI("下载失败,请重试", "");
            textUpdate.text = "立即更新";
        }
        btnUpdate.interactable = true;
    }
}
