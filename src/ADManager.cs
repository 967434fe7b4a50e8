/*
 * Holds the game's ad configuration as a lazily created singleton. SetAdSetting stores the
 * AdSettings, initialises the ATSDKAPI SDK, maps the configured slots into an XZAdSlot by type,
 * and then has AdController preload reward, interstitial, flow and full-screen ads. SDK start-up
 * and preloading both happen only when GameMain reports isApprove as false. Callers set the
 * request uuid and slot id fields separately.
 */
using UnityEngine;
using AnyThinkAds.Api;
using LitJson;
using System.Collections.Generic;
using System;
using Api.Utils;
using Api;
using TaTaSdk;

public class ADManager
{
    /// <summary>
    /// Created on the first GetInstance call and then reused for every later call.
    /// </summary>
    private static ADManager instance;

    /// <summary>
    /// Stays null until initAdSlots runs with settings that are present and open.
    /// </summary>
    public XZAdSlot adSlot = null;
    public int level = 0; //广告填充请求的ad level
    public string trans_uuid; //请求uuid
    public string slot_id; //广告位ID

    private AdSettings adSettings;

    public EcpmGroupBean ecpmGroupBean;

    public static ADManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ADManager();
        }

        return instance;
    }

    private void InitSDK()
    {
        if (!GameMain.GetInstance().isApprove)
        {
            // Only the first ad_app_ids entry is read, so that collection needs at least one
            // entry. adSettings must already be set, because this method does not check for null.
            ATSDKAPI.initSDK(adSettings.ad_app_ids[0].app_id, adSettings.ad_app_ids[0].app_key, new SDKResult());
            if (Constant.IsBug())
            {
                ATSDKAPI.setLogDebug(true);
            }
            else
            {
                ATSDKAPI.setLogDebug(false);
            }
        }
    }

    public void SetAdSetting(AdSettings adSettings)
    {
        this.adSettings = adSettings;
        // The SDK is started before slots are mapped and before any ad is loaded.
        InitSDK();
        initAdSlots();
        if (!GameMain.GetInstance().isApprove)
        {
            AdController.GetInstance().rewardAd.loadRewardAd();
            AdController.GetInstance().interAd.LoadInterAd();
            AdController.GetInstance().flowAd.LoadFlowAd();
            AdController.GetInstance().fullScreenAd.LoadFullScreenAd();
        }
    }

    public AdSettings getAdSettings()
    {
        return this.adSettings;
    }

    public bool isSdkValid()
    {
        AdSettings adSettings = getAdSettings();
        // Only is_open equal to 1 counts as open. Null settings or any other value turn off slot
        // mapping.
        return adSettings != null && adSettings.is_open == 1;
    }

    private void initAdSlots()
    {
        if (isSdkValid())
        {
            List<SlotInfo> slots = adSettings.slots;
            // A new XZAdSlot is built on each call, so slot ids from an earlier configuration do
            // not carry over.
            adSlot = new XZAdSlot();
            for (int i = 0; i < slots.Count; i++)
            {
                SlotInfo slotInfo = slots[i];
                string slotId = slotInfo.slot_id;

                // Types are compared with enum member names as strings. When several slots share a
                // type, the last one in the list wins, and the reward slot "reward_install_open"
                // is skipped.
                if (slotInfo.type.Equals(EnumClass.AdType.reward.ToString()) && !slotInfo.slot_id.Equals("reward_install_open"))
                {
                    adSlot.reward_slot_id = slotId;
                }
                if (slotInfo.type.Equals(EnumClass.AdType.splash.ToString()))
                {
                    adSlot.splash_slot_id = slotId;
                }
                if (slotInfo.type.Equals(EnumClass.AdType.flow.ToString()))
                {
                    adSlot.flow_slot_id = slotId;
                }
                if(slotInfo.type.Equals(EnumClass.AdType.fullvideo.ToString()))
                {
                    adSlot.full_slot_id = slotId;
                }

                if(slotInfo.type.Equals(EnumClass.AdType.instl.ToString()))
                {
                    adSlot.inter_slot_id = slotId;
                }
            }
        }
    }

    public void SetTransUUID(string uuid)
    {
        // Example: if trans_uuid is "a", SetTransUUID("a") stores a new id from
        // Constant.GetTransId, while SetTransUUID("b") stores "b".
        if (trans_uuid == uuid)
        {
            //两次点击同一个uuid无效
            trans_uuid = Constant.GetTransId();
        }
        else
        {
            trans_uuid = uuid;
        }
    }

    public void SetSoltId(string id)
    {
        slot_id = id;
    }


}
