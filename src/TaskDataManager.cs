/*
 * Singleton that caches the task list. On REFRESH_TASK_DATA or WX_LOGIN_SUCCESS it requests
 * task/list, stores the reply and emits LOAD_TASK_DATA_SUCCESS with it.
 */
using UnityEngine;

public class TaskDataManager
{
    private static TaskDataManager _instance;

    /// <summary>
    /// Null until the first successful load, and set back to null when a load fails.
    /// </summary>
    private JSONObject _taskData;

    private TaskDataManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_TASK_DATA, OnRefreshTaskData);
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, OnRefreshTaskData);
    }


    /// <summary>
    /// The instance is created lazily, and its event listeners exist only once GetInstance has run.
    /// </summary>
    public static TaskDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TaskDataManager();
        }
        return _instance;
    }

    public JSONObject GetTaskData()
    {
        return _taskData;
    }


    void OnRefreshTaskData(object param)
    {
        RequestUtils.Request("task/list", null, res =>
        {
            _taskData = res;
            EventBus.GetInstance().Emit(EventDef.LOAD_TASK_DATA_SUCCESS, _taskData);
        }, (errorCode,err) =>
        {
            Debug.Log("加载任务数据失败：" + err);
            _taskData = null;
        });
    }
}
