/// <summary>
/// TaskItem 按钮的点击处理,由持有任务列表的界面实现:status 0 去完成,status 1 领取奖励。
/// </summary>
public interface IOnClickTaskItemBtn
{
    //去完成
    void ToRun(JSONObject itemData);
    //领取
    void ToReceive(JSONObject itemData);
}
