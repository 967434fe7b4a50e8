using AnyThinkAds.Api;
using UnityEngine;

/// <summary>
/// AnyThink SDK 初始化结果回调（ADManager.InitSDK 传给 ATSDKAPI.initSDK）
/// </summary>
public class SDKResult : ATSDKInitListener
{
    public void initSuccess()
    {
        Debug.Log("广告SDK初始化成功");
    }

    public void initFail(string message)
    {
        Debug.Log("广告SDK初始化失败：" + message);
    }
}
