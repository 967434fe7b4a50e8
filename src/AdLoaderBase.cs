/*
 * Chooses the eCPM traffic group sent with each ad request and remembers the previous outcome
 * between sessions. Last request time, last group, last load success and last real eCPM are kept
 * in SharedPreUtils under keys suffixed with getAdType(), so each subclass type keeps separate
 * state, with fields acting as in-memory caches. getLocalParams is the entry point. It asks
 * getGroupName for a group, which resets on the first load of the day, steps down after a failure
 * and steps up after a success. A positive time-window group overrides that result, and the
 * outcome is returned as a "level<N>" parameter and persisted. EcpmGroupBean, UpLayer and StepTime
 * are the serializable shapes of the group configuration.
 */
using Api.Utils;
using LitJson;
using System.Collections.Generic;
using System.Security.Policy;
using TaTaSdk;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EcpmGroupBean
{
    public List<Level> levels;
    public List<int> start_ecpm;
    public List<UpLayer> up_layers;
    public List<int> down_layer;
    public List<StepTime> step_times;
}

[System.Serializable]
public class UpLayer
{
    public List<Layer> up_layer;
}

[System.Serializable]
public class StepTime
{
    public List<int> step_time;
}

public class AdLoaderBase
{
    /// <summary>
    /// Zero or false in these caches means not loaded, so the matching getter re-reads storage.
    /// </summary>
    private double lastRealEcpm = 0;
    private int lastEcpmGroupName = 0;
    private bool isLoadSuccess = false;
    private long lastRequestTime = 0;

    protected void setLastRequestTime()
    {
        lastRequestTime = Constant.GetTimeStamp(true);
        SharedPreUtils.GetInstance().putstring(getLocalLastRequestTimeKey(), lastRequestTime.ToString());
    }

    private string getLocalLastRequestTimeKey()
    {
        return "last_request_time_key_"+getAdType();
    }

    private string getLocalLastEcpmGroupNameKey()
    {
        return "ad_loader_last_group_" + getAdType();
    }

    private string getLocalAdLoaderLoadSuccessKey()
    {
        return "ad_loader_load_success_" + getAdType();
    }

    private string getLocalAdLoaderLastRealEcpmKey()
    {
        return "ad_loader_load_real_ecpm_" + getAdType();
    }

    protected long getLastRequestTime()
    {
        // Always re-reads storage rather than the cached field. A parsed value of 0 is replaced by
        // the current timestamp, which is returned but not stored.
        lastRequestTime = System.Convert.ToInt64(SharedPreUtils.GetInstance().getstring(getLocalLastRequestTimeKey()));
        if (lastRequestTime == 0)
        {
            lastRequestTime = Constant.GetTimeStamp(true);
        }
        return lastRequestTime;
    }

    protected void setLastEcpmGroupName(int groupName)
    {
        this.lastEcpmGroupName = groupName;
        SharedPreUtils.GetInstance().putInt(getLocalLastEcpmGroupNameKey(), groupName);
    }

    protected int getLastEcpmGroupName()
    {
        // Only a positive cached group is trusted; 0 or below falls back to storage with default
        // 0.
        if (lastEcpmGroupName <= 0)
        {
            lastEcpmGroupName = SharedPreUtils.GetInstance().getInt(getLocalLastEcpmGroupNameKey(), 0);
        }
        return lastEcpmGroupName;
    }

    protected void setLoadSuccess(bool isLoadSuccess)
    {
        this.isLoadSuccess = isLoadSuccess;
        // Recording an outcome also stamps the request time that the time-window rule reads later.
        setLastRequestTime();
        SharedPreUtils.GetInstance().putInt(getLocalAdLoaderLoadSuccessKey(), System.Convert.ToInt32(isLoadSuccess));
    }

    protected bool isLastLoadSuccess()
    {
        // A cached true is kept for the object's life; a cached false re-reads storage each call.
        if (!isLoadSuccess)
        {
            isLoadSuccess = SharedPreUtils.GetInstance().getBool(getLocalAdLoaderLoadSuccessKey(), false);
        }
            
        return isLoadSuccess;
    }

    protected void setLastRealEcpm(double lastRealEcpm)
    {
        // Stored as float, so a value reloaded from storage can differ slightly from the double
        // passed in.
        SharedPreUtils.GetInstance().putFloat(getLocalAdLoaderLastRealEcpmKey(), (float)lastRealEcpm);
        this.lastRealEcpm = lastRealEcpm;
    }

    protected double getLastRealEcpm()
    {
        if (lastRealEcpm <= 0)
        {
            lastRealEcpm = SharedPreUtils.GetInstance().getFloat(getLocalAdLoaderLastRealEcpmKey(), 0);
        }
        return lastRealEcpm;
    }

    /// <summary>
    /// Both storage and the caches must be cleared, because the getters fall back to storage
    /// whenever a cache holds zero or false.
    /// </summary>
    protected void resetLocalState()
    {
        SharedPreUtils.GetInstance().remove(getLocalAdLoaderLastRealEcpmKey());
        SharedPreUtils.GetInstance().remove(getLocalAdLoaderLoadSuccessKey());
        SharedPreUtils.GetInstance().remove(getLocalLastEcpmGroupNameKey());
        SharedPreUtils.GetInstance().remove(getLocalLastRequestTimeKey());
        lastRealEcpm = 0;
        lastEcpmGroupName = 0;
        isLoadSuccess = false;
        lastRequestTime = 0;
    }

    /// <summary>
    /// Subclasses override this to give each ad type its own storage keys; the base uses the reward
    /// type.
    /// </summary>
    protected virtual string getAdType()
    {
        return EnumClass.AdType.reward.ToString();
    }

    protected int getGroupName(EcpmGroupBase groupBase)
    {
        int groupName = -1;
        int level = GameMain.GetInstance().GetGameData().playerInfo.level;
        // On the day's first load the previous state is wiped and the start group for the player's
        // level is used.
        if (groupBase.isFirstForDay())
        {
            Debug.Log("每天第一次加载前重置");
            resetLocalState();
            groupName = groupBase.getStartEcpmGroupName(level);
            return groupName;
        }
        double realEcpm = getLastRealEcpm();
        if (!isLastLoadSuccess())
        {
            //上一次加载失败，向下取key 
            double lastEcpmGroupName = getLastEcpmGroupName();

            // The stored group is passed as a double to the down-step lookup.
            groupName = groupBase.nextDownEcpmGroupName(level, lastEcpmGroupName);
        }
        else
        {
            //上一次加载成功，向上取key
            groupName = groupBase.nextUpEcpmGroupName(GameMain.GetInstance().GetGameData().playerInfo.level, realEcpm);
        }

        return groupName;
    }

    protected void updateRequestNum(EcpmGroupBase groupBase)
    {
        groupBase.updateRequestNum();
    }

    protected Dictionary<string, string> getLocalParams(EcpmGroupBase groupBase)
    {
        // getGroupName runs first, so a first-of-day reset has already cleared the stored request
        // time and group before the time-window lookup reads them.
        int groupName = getGroupName(groupBase);
        int timeWindowGroupName = groupBase.nextEcpmGroupNameForTime(GameMain.GetInstance().GetGameData().playerInfo.level, getLastRequestTime(), getLastEcpmGroupName());
        if (timeWindowGroupName > 0)
        {
            groupName = timeWindowGroupName;
        }

        Dictionary<string, string> dictParams = new Dictionary<string, string>();
        // Only a positive group is sent and persisted. Example: level 3, group 5 gives {"level3":
        // "5"}; otherwise the dictionary is returned empty.
        if (groupName > 0)
        {
            int level = getEcpmLevel();

            dictParams.Add(string.Format("level{0}", level), groupName + "");
            setLastEcpmGroupName(groupName);
            Debug.Log("本次流量分组：level=" + level+"类型="+getAdType()+",groupName=" + groupName + ",isLoadSuccess="+isLastLoadSuccess());
        }
        else
        {
            Debug.Log("没有流量分组信息");
        }

        return dictParams;
    }

    private int getEcpmLevel()
    {
        return GameMain.GetInstance().GetGameData().playerInfo.level;
    }
}
