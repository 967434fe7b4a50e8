/// <summary>
/// 打卡界面按钮状态,与 game/carve/info 返回的 status 一一对应(见 ClockInUI):
/// 0未报名 1报名成功 2未打卡 3打卡成功
/// </summary>
public enum ClockInBtnType
{
    EnrollNoSucc = 0,   //未报名
    EnrollSucc = 1,     //报名成功
    clockInNoSucc = 2,  //未打卡
    clockInSucc = 3,    //打卡成功
}
