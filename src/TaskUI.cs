/*
 * Shows the task list as TaskItem rows and handles their go and claim buttons through
 * IOnClickTaskItemBtn. While enabled it listens for LOAD_TASK_DATA_SUCCESS and rebuilds the rows
 * from the cached data or from a refresh request. Button actions either play a video, open another
 * view or call the reward endpoint, then emit REFRESH_ALL_UI so that task data reloads and this
 * list follows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务界面:用 TaskDataManager 的任务列表(task/list 的 data.list)生成 TaskItem 行,行上的按钮回到这里:
/// 去完成(看视频任务看一个激励视频,专属任务打开专属任务弹窗,其它任务回首页去做),领取(reward,成功后刷新红包数)。
/// 看完视频或领取成功后发 REFRESH_ALL_UI,任务数据重新加载后列表跟着刷新。
/// </summary>
public class TaskUI : MonoBehaviour, IOnClickTaskItemBtn
{
    public Button btnBack;

    public GameObject objTaskList;

    public GameObject prefabTaskItem;

    void Start()
    {
        btnBack.onClick.AddListener(OnClickBackBtn);
    }

    private void OnEnable()
    {
        // 先注册再请求,第一次打开时没有数据就加载
        EventBus.GetInstance().AddListener(EventDef.LOAD_TASK_DATA_SUCCESS, OnLoadTaskDataSuccess);
        // Cached data is shown at once, and the listener registered above receives the result of a
        // requested load.
        var jo = TaskDataManager.GetInstance().GetTaskData();
        if (jo == null)
        {
            EventBus.GetInstance().Emit(EventDef.REFRESH_TASK_DATA, null);
        }
        else
        {
            OnLoadTaskDataSuccess(jo);
        }
    }

    private void OnDisable()
    {
        // Removing the listener keeps a hidden view from rebuilding its rows on later loads.
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_TASK_DATA_SUCCESS, OnLoadTaskDataSuccess);
    }

    /// <summary>
    /// 行数和任务数一致:多了删掉,少了补上,第 i 行显示第 i 个任务。
    /// </summary>
    private void OnLoadTaskDataSuccess(object param)
    {
        JSONObject list = ((JSONObject)param)["list"];
        // A positive value adds rows and a negative value removes rows. Five tasks over three rows
        // add two, and two tasks over five rows remove three from the front.
        int missingRows = list.Count - objTaskList.transform.childCount;
        for (int i = 0; i < missingRows; i++)
        {
            Object.Instantiate(prefabTaskItem, objTaskList.transform);
        }
        for (int i = 0; i < -missingRows; i++)
        {
            // DestroyImmediate detaches the child at once, so GetChild(0) finds the next row and
            // the binding loop below sees the reduced child count.
            Object.DestroyImmediate(objTaskList.transform.GetChild(0).gameObject);
        }
        for (int i = 0; i < list.Count; i++)
        {
            objTaskList.transform.GetChild(i).GetComponent<TaskItem>().Init(list[i], this);
        }
    }

    //去完成
    public void ToRun(JSONObject itemData)
    {
        JSONObject config = itemData["config"];
        // Video tasks go first, then any task whose config has action_type opens the special view,
        // and everything else returns home.
        if (config["action"].str == "watch_ad")
        {
            // 看完视频后 ADVideo 已上报 condition/update,刷新任务进度
            MySentManager.GetInstance().ADVideo(new JSONObject(), res =>
            {
                EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI, null);
            }, err =>
            {
                GameCtrl.GetInstance().OpenToastUI(err, "");
            });
        }
        else if (config.HasField("action_type"))
        {
            GameCtrl.GetInstance().OpenTaskSpecialUI(itemData);
        }
        else
        {
            OnClickBackBtn();
        }
    }

    //领取
    public void ToReceive(JSONObject itemData)
    {
        JSONObject data = new JSONObject();
        data.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        // The task id from the row is the only task field sent with the player token.
        data.AddField("id", itemData["id"]);
        RequestUtils.Request(Constant.REWARD, data, res =>
        {
            GameCtrl.GetInstance().OpenToastUI("领取成功", "");
            // The user packet is re-sent before the global refresh after a successful claim.
            GameMain.GetInstance().SentUserPacket();
            EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI, null);
        }, (errorCode, err) =>
        {
            GameCtrl.GetInstance().OpenToastUI("领取失败：" + err, "");
        });
    }

    private void OnClickBackBtn()
    {
        // The task view is closed before home is opened.
        GameCtrl.GetInstance().CloseTaskUI();
        GameCtrl.GetInstance().OpenHomeUI();
    }
}
