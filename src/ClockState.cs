/// <summary>
/// 弹幕条目的阶段(ClockInName.clockInStage)。BarrageItem 按打卡人数权重取 1 + 下标,
/// 所以打卡成功为 1,未打卡(淘汰)为 2。
/// </summary>
public enum ClockState
{
    Enroll = 0,     //报名成功
    SClockIn = 1,   //打卡成功
    eliminate = 2,  //未打卡,已淘汰
}
