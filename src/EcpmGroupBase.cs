/*
 * Chooses the ad request group for one ad type from a tiered JSON config. The config is parsed
 * lazily from EcpmDataMgr. A user level is mapped to a tier index, and each tier supplies its own
 * group list, start group, step-down count, upward ecpm layers and time thresholds. Per-day state
 * is kept in SharedPreUtils under keys suffixed with the ad type. isFirstForDay resets the daily
 * request counter, and updateRequestNum increments it. The next* methods return the group to use
 * after a failed load, a successful load or a long gap, with -1 or 0 meaning no group or no
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告流量分组（瀑布流分层）策略，一种广告类型一个。
/// 策略来自 EcpmDataMgr 下载的分级配置（apk/reward.json、instl.json、flow.json），
/// 按用户等级取一档：levels[i].level 以上的用户用第 i 档的 groups、start_ecpm[i]、up_layers[i]、down_layer[i]、step_times[i]。
/// 没有配置时各方法返回 -1（没有分组）。
/// </summary>
public class EcpmGroupBase
{
    private string adType;
    private EcpmGroupBean ecpmGroupBean;

    public EcpmGroupBase(string adType)
    {
        this.adType = adType;
    }

    private string getLocalDayKey()
    {
        return "ecpm_group_day_" + adType;
    }

    private string getLocalRequestNumKey()
    {
        return "ecpm_group_request_num_" + adType;
    }

    //分级配置是异步下载的，下载到以后才解析
    private EcpmGroupBean getEcpmGroupBean()
    {
        // Parsing happens only once the matching JSON is present, and the result is cached. Until
        // then, or for an ad type that matches none of the three, every call returns null and
        // tries again.
        if (ecpmGroupBean == null && EcpmDataMgr.instance != null)
        {
            string json = null;
            if (adType.Equals(EnumClass.AdType.reward.ToString()))
            {
                json = EcpmDataMgr.instance.rewardJson;
            }
            else if (adType.Equals(EnumClass.AdType.instl.ToString()))
            {
                json = EcpmDataMgr.instance.instlJson;
            }
            else if (adType.Equals(EnumClass.AdType.flow.ToString()))
            {
                json = EcpmDataMgr.instance.flowJson;
            }

            if (!Constant.IsNullStr(json))
            {
                ecpmGroupBean = JsonUtility.FromJson<EcpmGroupBean>(json);
            }
        }
        return ecpmGroupBean;
    }

    //用户等级对应的档位
    private int getLevelIndex(EcpmGroupBean bean, int level)
    {
        // Returns the last tier whose level is at or below the user's level. Levels 0, 10 and 20
        // with user 15 give index 1. When no tier qualifies, the index stays 0.
        int index = 0;
        if (bean.levels != null)
        {
            for (int i = 0; i < bean.levels.Count; i++)
            {
                if (bean.levels[i].level <= level)
                {
                    index = i;
                }
            }
        }
        return index;
    }

    private List<int> getGroups(EcpmGroupBean bean, int index)
    {
        // Returns null for a missing, out-of-range or empty group list so callers can fall back to
        // the start group.
        if (bean.levels == null || index >= bean.levels.Count || bean.levels[index].groups == null || bean.levels[index].groups.Count == 0)
        {
            return null;
        }
        return bean.levels[index].groups;
    }

    //从分组 groupName 往ecpm低的方向移 step 个分组，最低到第一个分组
    private int stepDown(List<int> groups, int groupName, int step)
    {
        int pos = groups.IndexOf(groupName);
        if (pos < 0)
        {
            return -1;
        }
        // Moving down is clamped at the first entry. For groups 10, 20, 30, 40, stepping 2 from 40
        // gives 20 and stepping 5 from 20 gives 10. A group that is not in the list gives -1.
        return groups[Math.Max(0, pos - step)];
    }

    /// <summary>
    /// 今天还没有请求过（每天第一次加载前重置分组）
    /// </summary>
    public bool isFirstForDay()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // On a new day this stores the date and zeroes the counter, so the first call of the day
        // both resets the count and returns true.
        if (!today.Equals(SharedPreUtils.GetInstance().getstring(getLocalDayKey())))
        {
            SharedPreUtils.GetInstance().putstring(getLocalDayKey(), today);
            SharedPreUtils.GetInstance().putInt(getLocalRequestNumKey(), 0);
        }
        return SharedPreUtils.GetInstance().getInt(getLocalRequestNumKey(), 0) == 0;
    }

    /// <summary>
    /// 每天开始时的分组
    /// </summary>
    public int getStartEcpmGroupName(int level)
    {
        EcpmGroupBean bean = getEcpmGroupBean();
        if (bean == null)
        {
            return -1;
        }
        int index = getLevelIndex(bean, level);
        // An explicit start_ecpm entry for the tier wins, then the tier's first group, and -1 when
        // neither exists.
        if (bean.start_ecpm != null && index < bean.start_ecpm.Count)
        {
            return bean.start_ecpm[index];
        }
        List<int> groups = getGroups(bean, index);
        return groups != null ? groups[0] : -1;
    }

    /// <summary>
    /// 上一次加载失败：从上一次的分组往下降 down_layer 个分组
    /// </summary>
    public int nextDownEcpmGroupName(int level, double lastEcpmGroupName)
    {
        EcpmGroupBean bean = getEcpmGroupBean();
        if (bean == null)
        {
            return -1;
        }
        int index = getLevelIndex(bean, level);
        List<int> groups = getGroups(bean, index);
        // A non-positive previous group means no earlier request to step down from.
        if (groups == null || lastEcpmGroupName <= 0)
        {
            return getStartEcpmGroupName(level);
        }
        // One layer down is the default when the tier has no down_layer value.
        int step = bean.down_layer != null && index < bean.down_layer.Count ? bean.down_layer[index] : 1;
        int groupName = stepDown(groups, (int)lastEcpmGroupName, step);
        // A previous group that is not in the list gives -1 from stepDown, which falls back to the
        // start group.
        return groupName > 0 ? groupName : getStartEcpmGroupName(level);
    }

    /// <summary>
    /// 上一次加载成功：按上一次展示的真实ecpm取 up_layer 中达到的最高一层的分组
    /// </summary>
    public int nextUpEcpmGroupName(int level, double realEcpm)
    {
        EcpmGroupBean bean = getEcpmGroupBean();
        if (bean == null)
        {
            return -1;
        }
        int index = getLevelIndex(bean, level);
        if (realEcpm <= 0 || bean.up_layers == null || index >= bean.up_layers.Count || bean.up_layers[index].up_layer == null)
        {
            //还没有展示过，没有真实ecpm
            return getStartEcpmGroupName(level);
        }
        int groupName = -1;
        float reached = float.MinValue;
        foreach (Layer layer in bean.up_layers[index].up_layer)
        {
            // Picks the highest threshold not above realEcpm, with a later layer winning a tie.
            // Layers 5→g1, 10→g2 and 20→g3 with realEcpm 12 give g2.
            if (realEcpm >= layer.ecpm && layer.ecpm >= reached)
            {
                reached = layer.ecpm;
                groupName = layer.group;
            }
        }
        return groupName > 0 ? groupName : getStartEcpmGroupName(level);
    }

    /// <summary>
    /// 每次请求广告时计数
    /// </summary>
    public void updateRequestNum()
    {
        // Paired with isFirstForDay, which reads this counter as 0 until the first request of the
        // day is counted.
        int requestNum = SharedPreUtils.GetInstance().getInt(getLocalRequestNumKey(), 0);
        SharedPreUtils.GetInstance().putInt(getLocalRequestNumKey(), requestNum + 1);
    }

    /// <summary>
    /// 时间窗口：距上一次请求超过 step_time 中的第几个时间（秒），就从上一次的分组往下降几个分组；
    /// 没超过第一个时间返回 0（不改分组）
    /// </summary>
    public int nextEcpmGroupNameForTime(int level, long lastRequestTime, int lastEcpmGroupName)
    {
        EcpmGroupBean bean = getEcpmGroupBean();
        if (bean == null || lastEcpmGroupName <= 0)
        {
            return 0;
        }
        int index = getLevelIndex(bean, level);
        List<int> groups = getGroups(bean, index);
        if (groups == null || bean.step_times == null || index >= bean.step_times.Count || bean.step_times[index].step_time == null)
        {
            return 0;
        }
        // Elapsed time uses the same unit as Constant.GetTimeStamp(true), so lastRequestTime must
        // come from that call.
        long passTime = Constant.GetTimeStamp(true) - lastRequestTime;
        int step = 0;
        foreach (int stepTime in bean.step_times[index].step_time)
        {
            // Each threshold reached adds one step. Thresholds 60, 300 and 900 with 400 elapsed
            // give step 2.
            if (passTime >= stepTime)
            {
                step++;
            }
        }
        if (step == 0)
        {
            return 0;
        }
        int groupName = stepDown(groups, lastEcpmGroupName, step);
        return groupName > 0 ? groupName : 0;
    }
}
