/*
 * Loads and shows interstitial ads and reports when they close on the event bus. The slot type and
 * the log name are virtual, so a subclass can reuse the whole load, show and callback path for
 * another slot. LoadInterAd starts at most one request at a time, and the two load callbacks clear
 * isLoading. onInterstitialAdClose records the ad's price as the last real ecpm, then emits
 * AD_CLOSE with adType plus whatever AddCloseFields adds.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 插屏广告（全屏视频 FullScreenAd 也是这种 SDK 广告，继承它）
/// </summary>
public class InterAd : AdLoaderBase, ATInterstitialAdListener
{
    private string placementId; //上层平台广告位ID
    private bool isLoading = false;
    private EcpmGroupBase ecpmGroupBase;

    public InterAd()
    {
        // getAdType reads the virtual slotType here in the constructor; since the override returns
        // a constant, a subclass's type already applies.
        ecpmGroupBase = new EcpmGroupBase(getAdType());
    }

    /// <summary>
    /// 广告位类型
    /// </summary>
    protected virtual EnumClass.AdType slotType
    {
        get { return EnumClass.AdType.instl; }
    }

    protected override string getAdType()
    {
        return slotType.ToString();
    }

    /// <summary>
    /// 日志里的广告名
    /// </summary>
    protected virtual string adName
    {
        get { return "插屏"; }
    }

    public void LoadInterAd()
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
        placementId = AdUtils.GetAdSlotId(slotType);
        if (Constant.IsNullStr(placementId))
        {
            Debug.Log("没有" + adName + "广告位");
            return;
        }
        ATInterstitialAd.Instance.setListener(placementId, this);
        Dictionary<string, string> localParams = getLocalParams(ecpmGroupBase);
        // Skipped when the ecpm group yields no parameters.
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
    /// 展示插屏，关闭时发 AD_CLOSE；没有准备好时重新加载
    /// </summary>
    public void ShowInterAd()
    {
        // When nothing is ready, no ad shows and no AD_CLOSE follows; the call only starts a new
        // load, so callers must not wait for a close event.
        if (AdvPlaIsRead())
        {
            ATInterstitialAd.Instance.showInterstitialAd(placementId);
        }
        else
        {
            Debug.Log(adName + "还没有准备好");
            LoadInterAd();
        }
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log(adName + "加载成功 " + placementId);
        isLoading = false;
        setLoadSuccess(true);
    }

    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log(adName + "加载失败 " + placementId + " code=" + code + " " + message);
        isLoading = false;
        setLoadSuccess(false);
    }

    public virtual void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        //插屏不关心是否播完
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log(adName + "关闭 price=" + callbackInfo.adsource_price);
        setLastRealEcpm(callbackInfo.adsource_price);
        JSONObject result = new JSONObject();
        result.AddField("adType", getAdType());
        // Runs before Emit so a subclass's extra fields, such as FullScreenAd's is_complete, are
        // part of the event.
        AddCloseFields(result);
        EventBus.GetInstance().Emit(EventDef.AD_CLOSE, result);
    }

    /// <summary>
    /// 关闭事件里的其它字段
    /// </summary>
    protected virtual void AddCloseFields(JSONObject result)
    {
    }
}
