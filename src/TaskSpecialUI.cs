/*
 * Shows one special task's name, reward and progress, and sends the player to the task's target on
 * a tap.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 专属任务弹窗:GameCtrl.OpenTaskSpecialUI 传入任务列表(task/list)中的一项。显示任务名、奖励和进度;
/// 去完成按钮按任务配置的 action_type / action 跳转(MySentManager.TaskJump),然后关闭弹窗。
/// </summary>
public class TaskSpecialUI : MonoBehaviour
{
    public Text textTitle;
    public Text textReward;
    public Text textProgress;
    public Button btnToRun;
    public Button btnClose;

    private JSONObject _taskInfo;

    void Start()
    {
        btnToRun.onClick.AddListener(OnClickToRun);
        btnClose.onClick.AddListener(OnClickClose);
    }

    public void Init(JSONObject taskInfo)
    {
        _taskInfo = taskInfo;

        textTitle.text = taskInfo["name"].str;
        // 和 TaskItem 一样取第一个不是 pay_sign 的奖励,如 {"gold":50} 显示 x50
        textReward.text = "x" + (int)taskInfo["reward"][TaskItem.GetRewardName(taskInfo["reward"])].i;
        // Shows the done count over the target, e.g. 3/5 with count 3 and config count 5.
        textProgress.text = taskInfo["count"].i + "/" + taskInfo["config"]["count"].i;
    }

    private void OnClickToRun()
    {
        JSONObject config = _taskInfo["config"];
        // ToString gives JSON text, so quotes are stripped to turn "\"video\"" into video, while
        // numbers keep their digits; a missing action becomes an empty string.
        string actionType = config["action_type"].ToString().Replace("\"", "");
        string action = config.HasField("action") ? config["action"].ToString().Replace("\"", "") : "";
        MySentManager.GetInstance().TaskJump(actionType, action, Constant.ConditionType.special);
        GameCtrl.GetInstance().CloseTaskSpecialUI();
    }

    private void OnClickClose()
    {
        GameCtrl.GetInstance().CloseTaskSpecialUI();
    }
}
