using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全屏视频广告（不是激励视频）
/// </summary>
public class FullScreenAd : AdLoaderBase, ATInterstitialAdListener
{
    private string placementId; //上层平台广告位ID
    private bool isLoading = false;
    private bool isPlayEnd = false; //本次是否播完
    private EcpmGroupBase ecpmGroupBase;

    public FullScreenAd()
    {
        ecpmGroupBase = new EcpmGroupBase(getAdType());
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.fullvideo.ToString();
    }

    public void LoadFullScreenAd()
    {
        //审核模式或广告关闭时不加载
        if (GameMain.GetInstance().isApprove || !ADManager.GetInstance().isSdkValid())
        {
            return;
        }
        if (isLoading || AdvPlaIsRead())
        {
            return;
        }
        placementId = AdUtils.GetAdSlotId(EnumClass.AdType.fullvideo);
        if (Constant.IsNullStr(placementId))
        {
            Debug.Log("没有全屏视频广告位");
            return;
        }
        ATInterstitialAd.Instance.setListener(placementId, this);
        Dictionary<string, string> localParams = getLocalParams(ecpmGroupBase);
        if (localParams.Count > 0)
        {
            ATSDKAPI.initPlacementCustomMap(placementId, localParams);
        }
        updateRequestNum(ecpmGroupBase);
        isLoading = true;
        ATInterstitialAd.Instance.loadInterstitialAd(placementId);
    }

    public bool AdvPlaIsRead()
    {
        return !Constant.IsNullStr(placementId) && ATInterstitialAd.Instance.hasInterstitialAdReady(placementId);
    }

    /// <summary>
    /// 播放全屏视频，关闭时发 AD_CLOSE（is_complete：是否播完）；没有准备好时重新加载
    /// </summary>
    public void ShowFullScreenAd()
    {
        if (AdvPlaIsRead())
        {
            isPlayEnd = false;
            ATInterstitialAd.Instance.showInterstitialAd(placementId);
        }
        else
        {
            Debug.Log("全屏视频还没有准备好");
            LoadFullScreenAd();
        }
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("全屏视频加载成功 " + placementId);
        isLoading = false;
        setLoadSuccess(true);
    }

    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("全屏视频加载失败 " + placementId + " code=" + code + " " + message);
        isLoading = false;
        setLoadSuccess(false);
    }

    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        isPlayEnd = true;
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("全屏视频关闭 isPlayEnd=" + isPlayEnd + " price=" + callbackInfo.adsource_price);
        setLastRealEcpm(callbackInfo.adsource_price);
        JSONObject result = new JSONObject();
        result.AddField("adType", getAdType());
        result.AddField("is_complete", isPlayEnd);
        EventBus.GetInstance().Emit(EventDef.AD_CLOSE, result);
    }
}
