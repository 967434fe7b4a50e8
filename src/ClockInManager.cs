/*
 * Holds one shared clock-in round: its data, a generated barrage name list and checks against the
 * round's clock-in window. Callers fill clockInData, then call InitData to rebuild nameList, and
 * may append the player with AddClockInName. Every date check and formatted stage time is based on
 * GetStageDate, which reads clockInData.date and falls back to today.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 打卡活动管理(单例):保存本期数据(MainUI 用 game/carve/info 的 data 填入),生成弹幕名单,
/// 判断打卡时段。每期的 date 是打卡当天,打卡时段为当天 5:00 到 9:00,9:01 起未打卡的记为淘汰
/// (BarrageItem 显示 "9:01 未打卡")。
/// </summary>
public class ClockInManager
{
    private static ClockInManager _instance;

    //本期打卡数据
    public ClockInData clockInData = new ClockInData();

    //弹幕名单
    public List<ClockInName> nameList = new List<ClockInName>();

    //打卡时段开始、结束的小时
    private const int SECTION_START_HOUR = 5;
    private const int SECTION_END_HOUR = 9;
    //弹幕名单最多条数
    private const int MAX_NAME_COUNT = 30;

    private static readonly string[] SURNAMES = new string[]
    {
        "王", "李", "张", "刘", "陈", "杨", "黄", "赵", "吴", "周",
        "徐", "孙", "马", "朱", "胡", "郭", "何", "高", "林", "罗",
    };

    private ClockInManager() { }

    /// <summary>
    /// Created on the first call and then reused, so every caller shares the same clockInData and
    /// nameList.
    /// </summary>
    public static ClockInManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ClockInManager();
        }
        return _instance;
    }

    /// <summary>
    /// 按本期数据重建弹幕名单:条数为报名人数,最多 MAX_NAME_COUNT 条;报名阶段为报名成功,
    /// 打卡阶段为打卡成功(BarrageItem 会再按打卡人数和未打卡人数的权重改写)。
    /// </summary>
    public void InitData()
    {
        // Clearing first means each call replaces the list instead of appending to an earlier one.
        nameList.Clear();
        if (clockInData == null)
        {
            clockInData = new ClockInData();
        }
        bool isEnroll = clockInData.status == (int)ClockInBtnType.EnrollNoSucc || clockInData.status == (int)ClockInBtnType.EnrollSucc;
        // The applicant count is clamped to 0..MAX_NAME_COUNT, so -3 gives no rows and 45 gives
        // 30.
        int count = Math.Min(Math.Max(clockInData.applicants, 0), MAX_NAME_COUNT);
        for (int i = 0; i < count; i++)
        {
            ClockInName entry = new ClockInName();
            entry.clockInname = SURNAMES[UnityEngine.Random.Range(0, SURNAMES.Length)] + "**";
            entry.clockInStage = isEnroll ? (int)ClockState.Enroll : (int)ClockState.SClockIn;
            //打卡时段内的随机时间
            entry.clockInTime = string.Format("{0}:{1}", UnityEngine.Random.Range(SECTION_START_HOUR, SECTION_END_HOUR), UnityEngine.Random.Range(0, 60));
            nameList.Add(entry);
        }
    }

    /// <summary>
    /// 当前是否还没到本期的打卡时段(打卡当天 5:00 之前,含报名当天)。
    /// </summary>
    public bool IsSectionBefore()
    {
        // With no valid date the stage date is today, so this is true only before 5:00 today.
        return DateTime.Now < GetStageDate().AddHours(SECTION_START_HOUR);
    }

    /// <summary>
    /// 是否已到本期最后一天(打卡当天),最后一天打卡需要拾取够金蛋。
    /// </summary>
    public bool IsLastDay()
    {
        // Also true on any day after the stage date, and always true when the date is missing,
        // because the fallback is today.
        return DateTime.Now.Date >= GetStageDate();
    }

    /// <summary>
    /// 把玩家自己加进弹幕名单。ClockInUI 传入的阶段是按钮状态(报名成功、打卡成功),这里换成弹幕阶段。
    /// </summary>
    public void AddClockInName(ClockInName entry)
    {
        if (entry == null)
        {
            return;
        }
        // Values other than the two success states are added unchanged.
        if (entry.clockInStage == (int)ClockInBtnType.EnrollSucc)
        {
            entry.clockInStage = (int)ClockState.Enroll;
        }
        else if (entry.clockInStage == (int)ClockInBtnType.clockInSucc)
        {
            entry.clockInStage = (int)ClockState.SClockIn;
        }
        nameList.Add(entry);
    }

    /// <summary>
    /// 今天的某个时刻,如 5/12 07:30
    /// </summary>
    public string GetCurDayTime(int hour, int minutes)
    {
        return FormatTime(DateTime.Now.Date, hour, minutes);
    }

    /// <summary>
    /// 本期打卡当天的某个时刻,如 5/12 09:01
    /// </summary>
    public string GetCurStageTime(int hour, int minutes)
    {
        return FormatTime(GetStageDate(), hour, minutes);
    }

    private string FormatTime(DateTime day, int hour, int minutes)
    {
        // Month and day are not padded and hour and minute are padded to two digits, so May 12 at
        // 7:30 gives "5/12 07:30".
        return string.Format("{0}/{1} {2:D2}:{3:D2}", day.Month, day.Day, hour, minutes);
    }

    /// <summary>
    /// 本期打卡日期(date 为 yyyyMMdd),没有或格式不对时取今天。
    /// </summary>
    private DateTime GetStageDate()
    {
        DateTime date;
        if (clockInData != null && !string.IsNullOrEmpty(clockInData.date)
            && DateTime.TryParseExact(clockInData.date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            // Parsing uses the invariant culture, so "20240512" gives that date at midnight.
            return date.Date;
        }
        return DateTime.Now.Date;
    }
}
