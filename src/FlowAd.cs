/*
 * Loads and shows native feed ads for the flow slot. LoadFlowAd reads the slot id, registers this
 * object as the SDK listener, applies the ecpm group's custom parameters and starts a load;
 * onAdLoaded or onAdLoadFail then clear isLoading. ShowFlowAd renders a ready ad in a band near
 * the bottom of the screen. DestroyFlowAd removes that ad and emits AD_CLOSE.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 信息流广告（原生广告，弹窗下方展示，游戏的关闭按钮关掉）
/// </summary>
public class FlowAd : AdLoaderBase, ATNativeAdListener
{
    private string placementId; //上层平台广告位ID
    private bool isLoading = false;
    private bool isShowing = false;
    private EcpmGroupBase ecpmGroupBase;

    public FlowAd()
    {
        ecpmGroupBase = new EcpmGroupBase(getAdType());
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.flow.ToString();
    }

    public void LoadFlowAd()
    {
        //审核模式或广告关闭时不加载
        if (GameMain.GetInstance().isApprove || !ADManager.GetInstance().isSdkValid())
        {
            return;
        }
        // A load in flight or an ad already waiting makes this a no-op, so repeated calls start at
        // most one SDK request.
        if (isLoading || AdvPlaIsRead())
        {
            return;
        }
        placementId = AdUtils.GetAdSlotId(EnumClass.AdType.flow);
        if (Constant.IsNullStr(placementId))
        {
            Debug.Log("没有信息流广告位");
            return;
        }
        // Set before loadNativeAd so the load callbacks reach this object.
        ATNativeAd.Instance.setListener(placementId, this);
        Dictionary<string, string> localParams = getLocalParams(ecpmGroupBase);
        if (localParams.Count > 0)
        {
            ATSDKAPI.initPlacementCustomMap(placementId, localParams);
        }
        updateRequestNum(ecpmGroupBase);
        isLoading = true;
        ATNativeAd.Instance.loadNativeAd(placementId);
    }

    public bool AdvPlaIsRead()
    {
        return !Constant.IsNullStr(placementId) && ATNativeAd.Instance.hasAdReady(placementId);
    }

    /// <summary>
    /// 在屏幕底部展示信息流，posVirtical：离底部的距离（像素）
    /// </summary>
    public void ShowFlowAd(int posVirtical)
    {
        if (!AdvPlaIsRead())
        {
            LoadFlowAd();
            return;
        }
        // The band spans the full width and is two thirds as tall, with integer division: on a
        // 1080x1920 screen with posVirtical 200, height is 720 and y is 1920 - 720 - 200 = 1000.
        int width = Screen.width;
        int height = Screen.width * 2 / 3;
        ATNativeAd.Instance.renderAdToScene(placementId, new ATRect(0, Screen.height - height - posVirtical, width, height));
        isShowing = true;
    }

    /// <summary>
    /// 关掉正在展示的信息流，发 AD_CLOSE（AdController 据此加载下一条）
    /// </summary>
    public void DestroyFlowAd()
    {
        // Returns early when nothing is shown, so only one AD_CLOSE goes out per shown ad.
        if (!isShowing)
        {
            return;
        }
        isShowing = false;
        ATNativeAd.Instance.cleanAdView(placementId);
        JSONObject result = new JSONObject();
        result.AddField("adType", getAdType());
        EventBus.GetInstance().Emit(EventDef.AD_CLOSE, result);
    }

    public void onAdLoaded(string placementId)
    {
        Debug.Log("信息流加载成功 " + placementId);
        isLoading = false;
        setLoadSuccess(true);
    }

    public void onAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("信息流加载失败 " + placementId + " code=" + code + " " + message);
        isLoading = false;
        setLoadSuccess(false);
    }

    public void onAdImpressed(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("信息流展示 price=" + callbackInfo.adsource_price);
        setLastRealEcpm(callbackInfo.adsource_price);
    }
}
