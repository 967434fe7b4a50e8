/// <summary>
/// 打卡弹幕中的一条:玩家名、所处阶段(ClockState)和时间。
/// </summary>
[System.Serializable]
public class ClockInName
{
    public string clockInname;  //玩家名
    public int clockInStage;    //阶段,ClockState 的值
    /// <summary>
    /// InitData writes it without zero-padding the minutes, for example "7:5".
    /// </summary>
    public string clockInTime;  //时间 H:m
}
