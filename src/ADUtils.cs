/*
 * Holds the serializable shapes of the ad configuration: per-platform app entries, slots with
 * weighted ad entries, preload and new-install reward settings. AdUtils reads the settings object
 * held by the ADManager singleton and looks up entries in it by linear scan. Each lookup returns
 * the first match, and null or an empty string when nothing matches.
 */
using LitJson;
using System;
using System.Collections.Generic;

[Serializable]
public class AdSettings
{
    /// <summary>
    /// Top-level settings object; the lookups in AdUtils read ad_app_ids and slots from it.
    /// </summary>
    public string app_id; // admobId等价
    public int request_permission_playcount = 5; //请求权限次数
    public List<AppInfo> ad_app_ids = null;
    public List<SlotInfo> slots;
    public int is_open = 1;
    public Preload pre_load;
    public RewardInstallOpen reward_install_open;
}

[Serializable]
public class RewardInstallOpen
{
    public List<AppInfo> ids;
    public string slot_id;//广告位ID
}

[Serializable]
public class AppInfo
{
    public string app_id;//支持不同平台的app id
    public string app_key;
    public string platform;
    public string pid = "";
    public int video_max_count = 10; // 影响播放时间
    /// <summary>
    /// Expressed in seconds: 6 * 60 * 60 = 21600.
    /// </summary>
    public long period_time = 6 * 60 * 60; //6小时
    public long no_ad_time_out = 600; //10分钟
    public long video_step_time; //视频广告播完后，再次播放前的暂停时间, admob
}

[Serializable]
public class AdInfo
{
    public string platform;
    public string ad_slot_id;//上层平台广告位ID
    public int weight;// 广告填充比例
    public string pid; //副媒体ID
    public string ad_type;
    public string is_video;//是否为视频广告
    public string layout_type = "1"; // 模板类型：0、模板渲染；1、自渲染
}

[Serializable]
public class XZAdSlot
{
    public string reward_slot_id; //激励广告位
    public string splash_slot_id; //开屏广告位
    public string flow_slot_id; //信息流广告位
    public string inter_slot_id; //插屏广告位
    public string full_slot_id; //全屏广告位
    public string reward_install_open = "reward_install_open"; //新安装用户激励视频
    public string reward_topon_slot_id = "reward_topon";
}


public class AdUtils
{
    // 获取广告app Id
    private static List<AppInfo> getApps()
    {
        return ADManager.GetInstance().getAdSettings().ad_app_ids;
    }

    /// <summary>
    /// Scans the configured apps in list order and returns the first whose platform string equals
    /// the argument exactly, or null when none matches.
    /// </summary>
    private static AppInfo getAppInfo(string platform)
    {
        List<AppInfo> apps = getApps();
        for (int i = 0; i < apps.Count; i++)
        {
            AppInfo app = apps[i];
            if (app.platform.Equals(platform))
            {
                return app;
            }
        }
        return null;
    }


    //根据adid查找ads中的AdInfo
    public static AdInfo getAdInfoById(string slot_id, string ad_slot_id)
    {
        SlotInfo slotInfo = GetSlotInfo(slot_id);
        if (Constant.IsNullStr(ad_slot_id))
        {
            return null;
        }
        if (slotInfo == null)
        {
            return null;
        }

        if(slotInfo.ads == null)
        {
            return null;
        }

        for(int i = 0; i < slotInfo.ads.Count; i++)
        {
            AdInfo adInfo = slotInfo.ads[i];
            if(adInfo.ad_slot_id.Equals(ad_slot_id))
            {
                return adInfo;
            }
        }

        return null;
    }


    /// <summary>
    /// Matches slot_id with case-sensitive Equals and returns the first matching slot, or null.
    /// </summary>
    public static SlotInfo GetSlotInfo(string slot_id)
    {
        List<SlotInfo> slots = ADManager.GetInstance().getAdSettings().slots;
        for (int i = 0; i < slots.Count; i++)
        {
            SlotInfo slotInfo = slots[i];
            if (slotInfo.slot_id.Equals(slot_id))
            {
                return slotInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the ad_slot_id of the first ad in the first slot whose type equals the enum name of
    /// adType. The slot with id "reward_install_open" is skipped, so an ordinary reward slot is
    /// picked even if that slot shares the type; returns "" when nothing qualifies.
    /// </summary>
    public static string GetAdSlotId(EnumClass.AdType adType)
    {
        List<SlotInfo> slots = ADManager.GetInstance().getAdSettings().slots;

        String adSlotId = "";
        for (int i = 0; i < slots.Count; i++)
        {
            // Example: slots [reward_install_open (type reward), s2 (type reward,
            // ads[0].ad_slot_id "x")] with AdType.reward skips the first and returns "x".
            if (slots[i].type.Equals(adType.ToString()) && !slots[i].slot_id.Equals("reward_install_open"))
            {
                adSlotId = slots[i].ads[0].ad_slot_id;
                break;
            }
        }
        return adSlotId;
    }
}
