/// <summary>
/// 全屏视频广告（不是激励视频）：与插屏同一种 SDK 广告，另外记下本次是否播完
/// </summary>
public class FullScreenAd : InterAd
{
    /// <summary>
    /// Cleared by ShowFullScreenAd and set by the end-of-video callback, then sent as is_complete,
    /// so a video closed early reports false.
    /// </summary>
    private bool isPlayEnd = false; //本次是否播完

    /// <summary>
    /// InterAd reads this both for the slot id it loads and in getAdType, so the ecpm group built
    /// in the base constructor uses fullvideo.
    /// </summary>
    protected override EnumClass.AdType slotType
    {
        get { return EnumClass.AdType.fullvideo; }
    }

    protected override string adName
    {
        get { return "全屏视频"; }
    }

    public void LoadFullScreenAd()
    {
        LoadInterAd();
    }

    /// <summary>
    /// 播放全屏视频，关闭时发 AD_CLOSE（is_complete：是否播完）；没有准备好时重新加载
    /// </summary>
    public void ShowFullScreenAd()
    {
        isPlayEnd = false;
        ShowInterAd();
    }

    public override void onInterstitialAdEndPlayingVideo(string placementId, AnyThinkAds.Api.ATCallbackInfo callbackInfo)
    {
        isPlayEnd = true;
    }

    protected override void AddCloseFields(JSONObject result)
    {
        result.AddField("is_complete", isPlayEnd);
    }
}
