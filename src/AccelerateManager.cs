/*
 * Picks the current manual-accelerate settings from the game config tables and keeps the
 * tap-energy counters, through one lazily created shared instance. Each table is indexed by one of
 * the player's usage counters read from GameMain's game data. On login the Init methods restore
 * tap progress from PlayerPrefs; otherwise they reset it and save it back. Both SentMsg overloads
 * post to "game/egg/accelerate" and send a reward value that an Init call must have chosen first:
 * InitEggAccelerateRewards for the first overload and InitPopupReward for the second.
 * InitPopupReward calls InitPopup itself, because InitPopup reads the reward it has just chosen.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
/// <summary>
/// 加速管理
/// </summary>
public class AccelerateManager
{
    private static AccelerateManager instance;
    private EggAccelerateRewards curEggAccelerateRewards;
    private EggConfigInfo curEggConfigInfo;
    public int manual_add_energy_value;
    ///加速条总值
    public int manual_add_energy_total_value;
    ///点击可加速的间隔
    public int manual_add_energy_interval_time;
    //点击可加速的间隔倒计时
    public int manual_add_energy_interval_now_time;
    public int manual_random_value;

    public static AccelerateManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AccelerateManager();
        }
        return instance;
    }
   
    #region egg_accelerate  主按钮加速
    public EggAccelerateRewards CurEggAccelerateRewards
    {
        get { return curEggAccelerateRewards; }
    }
    public void InitEggAccelerateRewards(bool isLogin)
    {
        if (GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times + 1 > GameMain.GetInstance().GetGameData().gameConfig.accelerate_rewards.Count)
        {
            // Once the used count reaches the table size, one of the last two entries is picked at
            // random. The integer Random.Range excludes its maximum, so with Count 5 the index is
            // 3 or 4. The table needs at least two entries for the lower bound to be a valid
            // index.
            curEggAccelerateRewards = GameMain.GetInstance().GetGameData().gameConfig.accelerate_rewards[Random.Range((GameMain.GetInstance().GetGameData().gameConfig.accelerate_rewards.Count - 2), GameMain.GetInstance().GetGameData().gameConfig.accelerate_rewards.Count)];
        }
        else
        {
            //使用的次数如果为0   那么使用的时候读取第一条 所以应该读取第0条
            curEggAccelerateRewards = GameMain.GetInstance().GetGameData().gameConfig.accelerate_rewards[GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times];
        }
        if (isLogin)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a saved random value of 0 is
            // treated as unset and rolled again.
            manual_add_energy_value = PlayerPrefs.GetInt("manual_add_energy_value");
            manual_random_value = PlayerPrefs.GetInt("manual_random_value");
            if (manual_random_value == 0)
            {
                // The integer Random.Range excludes its maximum, so this gives 2 to 7.
                manual_random_value = Random.Range(2, 8);
            }
        }
        else
        {
            // A new round clears tap progress and saves both values so a later login resumes from
            // them.
            manual_add_energy_value = 0;
            PlayerPrefs.SetInt("manual_add_energy_value", manual_add_energy_value);
            manual_random_value = Random.Range(2, 8);
            PlayerPrefs.SetInt("manual_random_value", manual_random_value);
        }
    }
    #endregion
    #region 加速中间按钮类型
    public EggConfigInfo CurEggConfigInfo
    {
        get { return curEggConfigInfo; }
    }
    public void InitEggConfigInfo(bool isLogin)
    {
        // A batch past the end of the table stays on the last entry; for example, batch 4 with 3
        // entries uses index 2.
        if (GameMain.GetInstance().GetGameData().config.accelerate_batch + 1 > GameMain.GetInstance().GetGameData().gameConfig.accelerate_config.Count)
        {
            curEggConfigInfo = GameMain.GetInstance().GetGameData().gameConfig.accelerate_config[GameMain.GetInstance().GetGameData().gameConfig.accelerate_config.Count - 1];
        }
        else
        {
            //使用的次数如果为0   那么使用的时候读取第一条 所以应该读取第0条
            curEggConfigInfo = GameMain.GetInstance().GetGameData().gameConfig.accelerate_config[GameMain.GetInstance().GetGameData().config.accelerate_batch];
        }
        // curAccelerateBatch starts at 9999, so the first call always sets the timers. Later calls
        // reset them only when the batch number changes.
        if (curAccelerateBatch != GameMain.GetInstance().GetGameData().config.accelerate_batch)
        {
            curAccelerateBatch = GameMain.GetInstance().GetGameData().config.accelerate_batch;
            if (isLogin)
            {
                // On login the cooldown is shortened by the grow time already elapsed. For
                // example, cool_time 30, egg_grow_time 100 and egg_now_grow_time 90 give 20. The
                // cast truncates, and the result goes below zero when more time has elapsed than
                // the cooldown.
                manual_add_energy_interval_now_time = curEggConfigInfo.cool_time - (int)(GameMain.GetInstance().GetGameData().config.egg_grow_time - GameMain.GetInstance().GetGameData().config.egg_now_grow_time);
            }
            else
            {
                manual_add_energy_interval_now_time = curEggConfigInfo.cool_time;
            }
            ///加速条总值
            manual_add_energy_total_value = curEggConfigInfo.energy_count;
            ///点击可加速的间隔
            manual_add_energy_interval_time = curEggConfigInfo.cool_time;
        }
    }
    #endregion
    #region 加速后发送服务器
    public void SentMsg(int  accelerateTime, System.Action action = null)
    {
        JSONObject m_params = new JSONObject();
        m_params.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        m_params.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        m_params.AddField("ip", "192.168.1.1");
        m_params.AddField("accelerate_times", accelerateTime);
        // Reads curEggAccelerateRewards, so InitEggAccelerateRewards must have run before this
        // call.
        m_params.AddField("red_packet", curEggAccelerateRewards.rewards.ToString());
        RequestUtils.Request("game/egg/accelerate", m_params, (JSONObject res) =>
        {
            // Only when growth has already finished is the whole UI refreshed from the response,
            // and this happens before the callback runs.
            if (GameMain.GetInstance().GetGameData().config.egg_now_grow_time <= 0)
            {
                //尝试使用加速   加速可以直接将蛋变成募集中   如果刷新UI   加速条直接满   手动加速点击时出现按钮进行收蛋点击的时候没有反应正在播放收蛋动画  所以再操作收蛋前把所有数据刷新到正在播放收
                GameMain.GetInstance().RefreshAllUI(res,0);
            }
            if (action != null) {
                action();
					}
            Debug.Log("手动加速成功");
        }, (int errCode, string msg) => {
            Debug.Log("手动加速失败" + errCode);
            // On failure the caller's action is not invoked; only a toast appears.
            GameMain.GetInstance().OpenToast();
        });
    }
    /// <summary>
    /// This overload claims the popup red packet: accelerate_times is 0 and the value comes from
    /// CurPopupReward. CurPopupReward is null once the used count reaches the finger_tap count.
    /// </summary>
    public void SentMsg(System.Action action = null)
    {
        JSONObject m_params = new JSONObject();
        m_params.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        m_params.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        m_params.AddField("ip", "192.168.1.1");
        m_params.AddField("accelerate_times", 0);
        m_params.AddField("red_packet", CurPopupReward.reward.ToString());
        RequestUtils.Request("game/egg/accelerate", m_params, (JSONObject res) =>
        {
            if (action != null) {
                action();
					}
            Debug.Log("获取红包成功");
        }, (int errCode, string msg) => {
            Debug.Log("获取红包失败" + errCode);
            GameMain.GetInstance().OpenToast();
        });
    }
    #endregion
    #region  手动加速可能随机出现的奖励
    public PopupReward CurPopupReward
    {
        get { return curPopupReward; }
    }
    private PopupReward curPopupReward;
    public Popup CurPopup
    {
        get { return curPopup; }
    }
    private Popup curPopup;

    public void InitPopupReward(bool isLogin)
    {
        Debug.Log("config  " + GameMain.GetInstance().GetGameData().config);
        Debug.Log("gameConfig   " + GameMain.GetInstance().GetGameData().gameConfig);
        // finger_tap is indexed directly by the used count; past its end there is no popup reward.
        if (GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times < GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count)
        {
            curPopupReward = GameMain.GetInstance().GetGameData().gameConfig.finger_tap[GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times];
        }
        else
        {
            curPopupReward = null;
        }
        InitPopup();
        if (isLogin)
        {
            manual_add_energy_value = PlayerPrefs.GetInt("manual_add_energy_value");
            manual_random_value = PlayerPrefs.GetInt("manual_random_value");
            // On login, a popup with state 2, or no popup at all, forces the value 8; otherwise
            // the saved value is kept. A saved 0 is not rolled again here.
            if (CurPopup != null)
            {
                if (CurPopup.acc_tips_state == 2)
                {
                    manual_random_value = 8;
                }
            }
            else
            {
                manual_random_value = 8;
            }
            // Clears GameMain's login flag, which AccelerateUI.OnEnable also checks.
            GameMain.GetInstance().isLogin = false;
        }
        else
        {
            manual_add_energy_value = 0;
            PlayerPrefs.SetInt("manual_add_energy_value", manual_add_energy_value);
            // Outside login, only state 2 forces 8; having no popup gives a random 2 to 7 instead.
            if (CurPopup != null)
            {
                if (CurPopup.acc_tips_state == 2)
                {
                    manual_random_value = 8;
                }
                else
                {
                    manual_random_value = Random.Range(2, 8);
                }
            }
            else
            {
                manual_random_value = Random.Range(2, 8);
            }
            PlayerPrefs.SetInt("manual_random_value", manual_random_value);
        }
    }
    public void InitPopup()
    {
        
        // The weights are added in popup order, so the index from Constant.GetIndex maps straight
        // back into popups.
        List<int> probabilities = new List<int>();
        if (CurPopupReward != null)
        {
            for (int i = 0; i < CurPopupReward.popups.Count; i++)
            {
                probabilities.Add(CurPopupReward.popups[i].probability);
            }
            int randomIndex = Constant.GetIndex(probabilities);
            curPopup = CurPopupReward.popups[randomIndex];
        }
        else
        {
            curPopup = null;
        }
    }
    #endregion
    
    /// <summary>
    /// Sentinel that makes the first InitEggConfigInfo call always set the timers.
    /// </summary>
    private int curAccelerateBatch = 9999;
}
    /// <summary>
    /// 手动加速中间档
    /// </summary>
    [System.Serializable]
public class EggConfigInfo
{
    /// <summary>
    /// 点击可加速次数
    /// </summary>
    public int energy_count;
    ///间隔
    public int cool_time;
}
    /// <summary>
    /// 手动点击可能随机出现的红包值
    /// </summary>
    [System.Serializable]
public class EggAccelerateRewards
{
    ///手动加速红包按钮状态  0不显示 1显示未领取红包 2隐藏红包
    public int acc_tips_state;
    ///值
    public int rewards;
}
/// <summary>
/// reward is the value sent as red_packet; popups are the weighted outcomes InitPopup chooses from.
/// </summary>
[System.Serializable]
public class PopupReward
{
    ///值
    public int reward;
    public List<Popup> popups;
}
/// <summary>
/// probability is the weight InitPopup uses; acc_tips_state 2 makes InitPopupReward set
/// manual_random_value to 8.
/// </summary>
[System.Serializable]
public class Popup
{
    ///手动加速红包按钮状态  0不显示 1显示未领取红包 2隐藏红包
    public int acc_tips_state;
    public int probability;
}
