// A plain stand-in for the AnyThink (TopOn) ad SDK, namespace AnyThinkAds.Api, so the game's code runs; no ads
// are served. initSDK answers its listener on the next frame. A load answers on the next frame and succeeds (it
// fails only before initSDK or without a placement id). A shown rewarded video or interstitial "plays" to the end
// and closes on the next frame, reporting the reward and the ad's price (ATCallbackInfo.adsource_price, always
// 15) through the listener registered for the placement; a rendered native ad reports its impression.
// Each format keeps one listener per placement (the game's interstitial and full-screen loaders share a format).
// Only the members that the game's ad loaders call.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public class ATSDKAPI
    {
        internal static bool inited;
        internal static bool logDebug;

        public static void initSDK(string appId, string appKey, ATSDKInitListener listener)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appKey))
            {
                Engine.NextFrame(() => listener?.initFail("appId or appKey is empty"));
                return;
            }
            inited = true;
            Log("initSDK " + appId);
            Engine.NextFrame(() => listener?.initSuccess());
        }

        public static void setLogDebug(bool isDebug) { logDebug = isDebug; }

        /// <summary>The placement's custom rule (the game's traffic group): logged; it changes nothing here.</summary>
        public static void initPlacementCustomMap(string placementId, Dictionary<string, string> customMap)
        {
            var parts = new List<string>();
            foreach (var p in customMap) parts.Add(p.Key + "=" + p.Value);
            Log("custom map " + placementId + ": " + string.Join(",", parts));
        }

        internal static void Log(string message)
        {
            if (logDebug) Debug.Log("AnyThink stand-in: " + message);
        }
    }

    /// <summary>What the SDK tells about an ad that was shown (or is ready).</summary>
    [Serializable]
    public class ATCallbackInfo
    {
        public string id;               // show id, new for every ad
        public string adunit_id;        // placement id
        public string adsource_id;
        public int network_firm_id;     // 0: no third-party network (the stand-in itself)
        public double adsource_price;
    }

    /// <summary>Ads loaded and waiting per placement, shared by the formats.</summary>
    internal class ATPlacements
    {
        /// <summary>The price of every ad the stand-in "serves".</summary>
        internal const double Price = 15;
        static int shown;
        readonly HashSet<string> loading = new HashSet<string>();
        readonly Dictionary<string, ATCallbackInfo> ready = new Dictionary<string, ATCallbackInfo>();

        internal void Load(string placementId, Action loaded, Action<string, string> failed)
        {
            if (!ATSDKAPI.inited) { Engine.NextFrame(() => failed("2002", "SDK not initialized")); return; }
            if (string.IsNullOrEmpty(placementId)) { Engine.NextFrame(() => failed("2003", "no placement id")); return; }
            ATSDKAPI.Log("load " + placementId);
            loading.Add(placementId);
            Engine.NextFrame(() =>
            {
                loading.Remove(placementId);
                if (!ready.ContainsKey(placementId))
                    ready[placementId] = new ATCallbackInfo
                    {
                        adunit_id = placementId,
                        adsource_id = "stand-in",
                        network_firm_id = 0,
                        adsource_price = Price,
                    };
                loaded();
            });
        }

        internal bool IsLoading(string placementId) { return placementId != null && loading.Contains(placementId); }
        internal bool IsReady(string placementId) { return placementId != null && ready.ContainsKey(placementId); }
        internal ATCallbackInfo Peek(string placementId) { return IsReady(placementId) ? ready[placementId] : null; }

        /// <summary>Takes the waiting ad for showing; null when none is ready.</summary>
        internal ATCallbackInfo Take(string placementId)
        {
            if (!IsReady(placementId)) return null;
            ATCallbackInfo info = ready[placementId];
            ready.Remove(placementId);
            info.id = "show-" + (++shown).ToString(CultureInfo.InvariantCulture) + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ATSDKAPI.Log("show " + placementId + " price " + info.adsource_price.ToString(CultureInfo.InvariantCulture));
            return info;
        }
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
    }

    public class ATRewardedVideo
    {
        public static ATRewardedVideo Instance { get; } = new ATRewardedVideo();
        readonly ATPlacements placements = new ATPlacements();
        readonly Dictionary<string, ATRewardedVideoListener> listeners = new Dictionary<string, ATRewardedVideoListener>();

        public void setListener(string placementId, ATRewardedVideoListener listener) { listeners[placementId] = listener; }

        public void loadVideoAd(string placementId)
        {
            placements.Load(placementId,
                () => Listener(placementId)?.onRewardedVideoAdLoaded(placementId),
                (code, message) => Listener(placementId)?.onRewardedVideoAdLoadFail(placementId, code, message));
        }

        public bool hasAdReady(string placementId) { return placements.IsReady(placementId); }

        /// <summary>JSON text {"isLoading":…, "isReady":…, "adInfo":{…}} (adInfo only when ready).</summary>
        public string checkAdStatus(string placementId)
        {
            ATCallbackInfo info = placements.Peek(placementId);
            string text = "{\"isLoading\":" + (placements.IsLoading(placementId) ? "true" : "false") +
                ",\"isReady\":" + (info != null ? "true" : "false");
            if (info != null)
                text += ",\"adInfo\":{\"adunit_id\":\"" + info.adunit_id + "\",\"adsource_id\":\"" + info.adsource_id +
                    "\",\"network_firm_id\":" + info.network_firm_id +
                    ",\"adsource_price\":" + info.adsource_price.ToString(CultureInfo.InvariantCulture) + "}";
            return text + "}";
        }

        public void showAd(string placementId)
        {
            ATCallbackInfo info = placements.Take(placementId);
            if (info == null) return;
            // Watched to the end: the reward is granted and the ad closes.
            Engine.NextFrame(() => Listener(placementId)?.onRewardedVideoAdPlayClosed(placementId, true, info));
        }

        ATRewardedVideoListener Listener(string placementId)
        {
            return placementId != null && listeners.TryGetValue(placementId, out var l) ? l : null;
        }
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATInterstitialAd
    {
        public static ATInterstitialAd Instance { get; } = new ATInterstitialAd();
        readonly ATPlacements placements = new ATPlacements();
        readonly Dictionary<string, ATInterstitialAdListener> listeners = new Dictionary<string, ATInterstitialAdListener>();

        public void setListener(string placementId, ATInterstitialAdListener listener) { listeners[placementId] = listener; }

        public void loadInterstitialAd(string placementId)
        {
            placements.Load(placementId,
                () => Listener(placementId)?.onInterstitialAdLoad(placementId),
                (code, message) => Listener(placementId)?.onInterstitialAdLoadFail(placementId, code, message));
        }

        public bool hasInterstitialAdReady(string placementId) { return placements.IsReady(placementId); }

        public void showInterstitialAd(string placementId)
        {
            ATCallbackInfo info = placements.Take(placementId);
            if (info == null) return;
            Engine.NextFrame(() =>
            {
                Listener(placementId)?.onInterstitialAdEndPlayingVideo(placementId, info);
                Listener(placementId)?.onInterstitialAdClose(placementId, info);
            });
        }

        ATInterstitialAdListener Listener(string placementId)
        {
            return placementId != null && listeners.TryGetValue(placementId, out var l) ? l : null;
        }
    }

    /// <summary>Where a native ad is drawn, in screen pixels.</summary>
    public class ATRect
    {
        public int x, y, width, height;
        public ATRect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATNativeAd
    {
        public static ATNativeAd Instance { get; } = new ATNativeAd();
        readonly ATPlacements placements = new ATPlacements();
        readonly Dictionary<string, ATNativeAdListener> listeners = new Dictionary<string, ATNativeAdListener>();

        public void setListener(string placementId, ATNativeAdListener listener) { listeners[placementId] = listener; }

        public void loadNativeAd(string placementId)
        {
            placements.Load(placementId,
                () => Listener(placementId)?.onAdLoaded(placementId),
                (code, message) => Listener(placementId)?.onAdLoadFail(placementId, code, message));
        }

        public bool hasAdReady(string placementId) { return placements.IsReady(placementId); }

        /// <summary>Puts the waiting ad on screen (it stays until cleanAdView) and reports its impression.</summary>
        public void renderAdToScene(string placementId, ATRect rect)
        {
            ATCallbackInfo info = placements.Take(placementId);
            if (info == null) return;
            ATSDKAPI.Log("native ad at " + rect.x + "," + rect.y + " " + rect.width + "x" + rect.height);
            Engine.NextFrame(() => Listener(placementId)?.onAdImpressed(placementId, info));
        }

        /// <summary>Takes the shown ad off the screen (nothing is drawn here).</summary>
        public void cleanAdView(string placementId) { ATSDKAPI.Log("clean native ad " + placementId); }

        ATNativeAdListener Listener(string placementId)
        {
            return placementId != null && listeners.TryGetValue(placementId, out var l) ? l : null;
        }
    }
}
