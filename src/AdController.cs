/*
 * A singleton front for four ad kinds: flow, reward, interstitial and full-screen. The private
 * constructor creates one object for each kind and subscribes CloseAd to the "--ad-close--" event
 * on EventBus. The Show methods store the caller's callbacks in fields. When a close event
 * arrives, its adType picks which callback runs and which ad is reloaded, so a fresh ad is ready
 * for the next show. Each kind keeps only its latest callback, so a second Show before the close
 * replaces the first.
 */
using AnyThinkAds.Api;
using Crosstales.BWF.Manager;
using LitJson;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AdController
{
    private static AdController instance;
    /// <summary>
    /// Callbacks are not cleared after they run. They stay until the next Show call for that kind
    /// replaces them.
    /// </summary>
    private Action<JSONObject> interCallBack;
    private Action<JSONObject> rewardSuccessCallBack;
    private Action<string> rewardFailCallBack;
    private Action<JSONObject> fullScreenCallBack;

    private AdController()
    {
        flowAd = new FlowAd();
        rewardAd = new RewardAd();
        interAd = new InterAd();
        fullScreenAd = new FullScreenAd();
        EventBus.GetInstance().AddListener("--ad-close--", CloseAd);
    }

    private void CloseAd(object obj)
    {
        JSONObject jsonObject = (JSONObject)obj;
        if(jsonObject.HasField("adType"))
        {
            // The adType value's JSON text keeps its quotes, so they are stripped before the
            // compare: "\"instl\"" becomes instl.
            if(jsonObject["adType"].ToString().Replace("\"", "").Equals("instl"))
            {
                Debug.Log(interCallBack + "  " + fullScreenCallBack);
                if (interCallBack != null)
                {
                    Debug.Log("Inter");
                    interCallBack(jsonObject);
                } 
                interAd.LoadInterAd();
            }

            if (jsonObject["adType"].ToString().Replace("\"", "").Equals("fullvideo"))
            {
                if(fullScreenCallBack != null)
                {
                    fullScreenCallBack(jsonObject);
                }
                fullScreenAd.LoadFullScreenAd();
            }

            if(jsonObject["adType"].ToString().Replace("\"", "").Equals("reward"))
            {
                // Success needs the is_complete field to be present and true and a success
                // callback to be set. Otherwise the fail callback is called with null instead of a
                // message.
                if(jsonObject.HasField("is_complete") && (bool)jsonObject["is_complete"] && rewardSuccessCallBack != null)
                {
                    rewardSuccessCallBack(jsonObject);
                }
                else if (rewardFailCallBack != null)
                {
                    rewardFailCallBack(null);
                }
                // The reward ad is reloaded after every close, whether or not the view was
                // completed.
                rewardAd.loadRewardAd();
            }

            if(jsonObject["adType"].ToString().Replace("\"", "").Equals("flow"))
            {
                // After a flow close, a new load starts only when no flow ad is ready.
                if (!flowAd.AdvPlaIsRead())
                {
                    flowAd.LoadFlowAd();
                }
            }
        }
    }

    public static AdController GetInstance()
    {
        if(instance == null)
        {
            instance = new AdController();
        }

        return instance;
    }

    public void ShowInterAd(Action<JSONObject> cbSuccess = null)
    {
        interAd.ShowInterAd();
        interCallBack = cbSuccess;   
    }

    public void ShowRewardAd(Action<JSONObject> cbComplete = null, Action<String> cbFail = null)
    {
        rewardAd.showRewardAd(cbComplete, cbFail);
        // The callbacks go to rewardAd and are also kept here for CloseAd to use.
        this.rewardSuccessCallBack = cbComplete;
        this.rewardFailCallBack = cbFail;
    }


    public void ShowFlowAd(int posVirtical = 0)
    {
        // When no flow ad is ready, this call only starts a load and shows nothing, so the caller
        // has to call it again later.
        if(flowAd.AdvPlaIsRead())
        {
            flowAd.ShowFlowAd(posVirtical);
            GameMain.GetInstance().ShowFlowCloseBtn();
        }
        else
        {
            flowAd.LoadFlowAd();
        }
    }

    public void CloseFlowAd()
    {
        // The flow ad and its close button are removed together, matching ShowFlowAd, which shows
        // both.
        flowAd.DestroyFlowAd();
        GameMain.GetInstance().HideFlowCloseBtn();
    }

    public void ShowFullScreenAd(Action<JSONObject> cbSuccess = null)
    {
        this.fullScreenCallBack = cbSuccess;
        fullScreenAd.ShowFullScreenAd();
    }

    public FlowAd flowAd;
    public FullScreenAd fullScreenAd;
    public RewardAd rewardAd;
    public InterAd interAd;

    public EnumClass.AdvPlatfrom GetAdvPlatfrom(int enumIndex)
    {
        // The cast does no range check, so an out-of-range int gives an enum value with no name.
        return (EnumClass.AdvPlatfrom)enumIndex;
    }
}
