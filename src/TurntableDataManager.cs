/*
 * A lazily created singleton that caches the wheel info from the server. Its constructor
 * subscribes to the refresh and login events, so it only reacts to them after GetInstance has been
 * called once. Each event triggers a fetch whose result is cached and broadcast as
 * LOAD_TURNTABLE_DATA_SUCCESS.
 */
using UnityEngine;

public class TurntableDataManager
{
    private static TurntableDataManager _instance;

    private JSONObject _turntableData;

    private TurntableDataManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_TURNTABLE_DATA, OnRefreshTurntableData);
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, OnRefreshTurntableData);
    }

    public static TurntableDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TurntableDataManager();
        }

        return _instance;
    }

    public JSONObject GetTurntableData()
    {
        return _turntableData;
    }

    private void OnRefreshTurntableData(object param)
    {
        RequestUtils.Request("game/turntable/info", null, delegate(JSONObject res)
        {
            _turntableData = res;
            EventBus.GetInstance().Emit(EventDef.LOAD_TURNTABLE_DATA_SUCCESS, _turntableData);
        }, delegate(int errorCode, string err)
        {
            Debug.Log("加载转盘数据失败：" + err);
            // A failed load clears the cache, so GetTurntableData returns null until a later fetch
            // succeeds.
            _turntableData = null;
        });
    }
}
