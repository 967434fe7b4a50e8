/*
 * Holds game state as plain field-only classes: Config with daily counters and the egg slots,
 * PlayerInfo with the session identity, GameConfig with feature settings, and GuideInfo for the
 * tutorial. Field names follow the snake_case keys of the data, and the nested types carry
 * [Serializable] so Unity serialization can fill them. Other code changes these objects in place;
 * for example, Egg rewrites an egg's egg_type and egg_gain_rate_times, and RandomRewardBtn
 * increments bubble_config.used_times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    public Config config;
    public PlayerInfo playerInfo;
    public GameConfig gameConfig;
    public GuideInfo guideInfo;

    [Serializable]
    public class Config
    {
        public long total_packet;
        public bool is_layed;
        public int is_new_user;
        public int fly_box_left_time;
        public float egg_mature_day_times;
        public int egg_mature_used_times;
        public float egg_accelerate_day_times;
        public int egg_accelerate_used_times;
        public float egg_mature_interval;
        public long egg_now_grow_time;
        public float egg_grow_time;
        public List<EggItem> eggs;
        public int egg_gain_rate_times;
        public int accelerate_batch;
        public bool show_instl;
        public bool show_xianwan;
        public bool show_mgxq;
        public bool show_cpd;
        public bool is_pay_guide;
    }

    /// <summary>
    /// Egg treats pos as this item's index in Config.eggs and casts egg_type to
    /// EnumClass.GrowState, so both values must line up with those uses.
    /// </summary>
    [Serializable]
    public class EggItem
    {
        public int pos;
        public int egg_type;
    }


    [Serializable]
    public class PlayerInfo
    {
        public string avatar;
        public string invite_code;
        public bool is_bind_wechat;
        public int is_new_user = 0;
        public string nickname;
        public string status;
        public string token;
        public string uid;
        public string wxkey;
        public int is_verified;
        public int verified_age;
        public int level;
        public string platform;
        public string group;
        public string plan;
    }

    [Serializable]
    public class GameConfig
    {

        public List<EggConfigInfo> accelerate_config;
        public List<EggAccelerateRewards> accelerate_rewards;//加速蛋积分数组
        public BubbleConfig bubble_config;
        public RPConfig online_config;
        public LoginConfig login_config;
        public WheelConfig wheel_config;
        public EcpmConfig ecpm_config;
        public int raiders_value;
        public List<InsterDelay> instl_delay;
        public List<PopupReward> finger_tap;
        public SignConfig sign_config;
        public ClockinConfig clockin_config;
        public GratefulConfig grateful_config;
        public WindfallConfig windfall_config;
    }

    [Serializable]
    public class BubbleConfig
    {
        public int day_times;
        public int used_times;
        public List<int> list;
    }

    [Serializable]
    public class RPConfig
    {
        public int day_times;
        public int used_times;
        public int interval;
    }

    [Serializable]
    public class EcpmConfig
    {
        public int day_times;
        public int day_limit;
        public int used_times;
        public int interval;
    }

    [Serializable]
    public class WindfallConfig
    {
        public int interval;
    }

    [Serializable]
    public class LoginConfig
    {
        public bool login_reward;
    }
    [Serializable]
    public class WheelConfig
    {
        public int wheel_limit;
    }
    [Serializable]
    public class GuideInfo
    {
        public bool is_tutorial;
        public int tutorial_packet;
    }

    /// <summary>
    /// Unlike its sibling types, Bubble lacks [Serializable], so Unity's serializer skips fields of
    /// this type.
    /// </summary>
    public class Bubble
    {
        public int index;
        public int downtime;
    }

    [Serializable]
    public class InsterDelay
    {
        public string platform;
        public float delay_time;
    }

    [Serializable]
    public class SignConfig
    {
        public int sign_days;
        public int ad_count;
        public int is_withdraw;
        public int is_signed;
    }

    [Serializable]
    public class ClockinConfig
    {
        public int limit;
        public int gold_eggs;
    }

    [Serializable]
    public class GratefulConfig
    {
        public int interval;
        public int reward;
        public int limit;
    }

    [Serializable]
    public class WXLoginEvent
    {
        public string code;
        public string state;
        public string wxkey = "";
        public string ig_platform = "";
        public int confirm;
    }

    /// <summary>
    /// Pairs the loading and ready flags with the callback info from the AnyThinkAds API.
    /// </summary>
    [Serializable]
    public class AdStatus
    {
        public bool isLoading;
        public bool isReady;
        public AnyThinkAds.Api.ATCallbackInfo adInfo;
    }
}
