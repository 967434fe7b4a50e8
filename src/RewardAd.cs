/*
 * Loads and plays rewarded videos. loadRewardAd starts at most one request for the reward slot,
 * and the two load callbacks clear isLoading. showRewardAd plays a ready ad; otherwise it reports
 * failure through cbFail and starts a new load. When a played ad closes,
 * onRewardedVideoAdPlayClosed records its price, stores the slot and transaction id on ADManager,
 * then emits AD_CLOSE with the reward result and the ad source's details.
 */
using AnyThinkAds.Api;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 激励视频广告
/// </summary>
public class RewardAd : AdLoaderBase, ATRewardedVideoListener
{
    private string placementId; //上层平台广告位ID
    private bool isLoading = false;
    private EcpmGroupBase ecpmGroupBase;

    public RewardAd()
    {
        ecpmGroupBase = new EcpmGroupBase(getAdType());
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.reward.ToString();
    }

    public void loadRewardAd()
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
        placementId = AdUtils.GetAdSlotId(EnumClass.AdType.reward);
        if (Constant.IsNullStr(placementId))
        {
            Debug.Log("没有激励视频广告位");
            return;
        }
        ATRewardedVideo.Instance.setListener(placementId, this);
        Dictionary<string, string> localParams = getLocalParams(ecpmGroupBase);
        if (localParams.Count > 0)
        {
            ATSDKAPI.initPlacementCustomMap(placementId, localParams);
        }
        updateRequestNum(ecpmGroupBase);
        isLoading = true;
        ATRewardedVideo.Instance.loadVideoAd(placementId);
    }

    public bool AdvPlaIsRead()
    {
        return !Constant.IsNullStr(placementId) && ATRewardedVideo.Instance.hasAdReady(placementId);
    }

    //准备好的广告的信息（adsource_price 为价格）
    public ATCallbackInfo checkAdStatus()
    {
        // Reads the SDK's status JSON into GameData.AdStatus and returns only its adInfo part.
        GameData.AdStatus adStatus = JsonUtility.FromJson<GameData.AdStatus>(ATRewardedVideo.Instance.checkAdStatus(placementId));
        return adStatus.adInfo;
    }

    /// <summary>
    /// 播放激励视频，播完关闭时发 AD_CLOSE（AdController 据此回调 cbComplete）；没有准备好时回调 cbFail 并重新加载
    /// </summary>
    public void showRewardAd(Action<JSONObject> cbComplete, Action<string> cbFail)
    {
        if (AdvPlaIsRead())
        {
            ATRewardedVideo.Instance.showAd(placementId);
        }
        else
        {
            Debug.Log("激励视频还没有准备好");
            // The message is meant for the player; the load started next means a later tap may
            // find an ad ready.
            cbFail?.Invoke("视频还没准备好，请稍后再试");
            loadRewardAd();
        }
    }

    public void onRewardedVideoAdLoaded(string placementId)
    {
        Debug.Log("激励视频加载成功 " + placementId);
        isLoading = false;
        setLoadSuccess(true);
    }

    public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("激励视频加载失败 " + placementId + " code=" + code + " " + message);
        isLoading = false;
        setLoadSuccess(false);
    }

    public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
    {
        Debug.Log("激励视频关闭 isReward=" + isReward + " price=" + callbackInfo.adsource_price);
        setLastRealEcpm(callbackInfo.adsource_price);
        // Both are stored on ADManager before AD_CLOSE is emitted, in the same call.
        ADManager.GetInstance().SetSoltId(ADManager.GetInstance().adSlot.reward_slot_id);
        ADManager.GetInstance().SetTransUUID(callbackInfo.id);

        JSONObject result = new JSONObject();
        result.AddField("adType", getAdType());
        // Sent even when isReward is false, because AD_CLOSE also fires for a video closed early;
        // listeners must check is_complete.
        result.AddField("is_complete", isReward);
        // Invariant culture keeps the decimal point: 12.5 is sent as "12.5" whatever the device
        // locale.
        result.AddField("ecpm", callbackInfo.adsource_price.ToString(CultureInfo.InvariantCulture));
        result.AddField("platform", AdController.GetInstance().GetAdvPlatfrom(callbackInfo.network_firm_id).ToString());
        result.AddField("ad_slot_id", placementId);
        result.AddField("adsource_id", callbackInfo.adsource_id);
        EventBus.GetInstance().Emit(EventDef.AD_CLOSE, result);
    }
}
