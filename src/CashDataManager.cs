/*
 * Lazily created singleton: on each REFRESH_CASH_DATA event it posts the player's token and uid to
 * Constant.PAYINFO, stores the reply and emits LOAD_CASH_DATA_SUCCESS with it. GetCashData returns
 * whatever reply was last stored.
 */
using UnityEngine;

/// <summary>
/// 现金数据管理(单例):收到 REFRESH_CASH_DATA 时请求提现页数据(pay/info),保存后发 LOAD_CASH_DATA_SUCCESS。
/// </summary>
public class CashDataManager
{
    private static CashDataManager _instance;

    private JSONObject _cashData;

    /// <summary>
    /// 监听只在这里注册,所以 GameMain.Awake 先调用一次 GetInstance。
    /// </summary>
    private CashDataManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_CASH_DATA, OnRefreshCashData);
    }

    public static CashDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CashDataManager();
        }
        return _instance;
    }

    /// <summary>
    /// 第一次加载前和加载失败后为 null。
    /// </summary>
    public JSONObject GetCashData()
    {
        return _cashData;
    }

    private void OnRefreshCashData(object param)
    {
        var reqData = new JSONObject();
        reqData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        reqData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        RequestUtils.Request(Constant.PAYINFO, reqData, (JSONObject res) =>
        {
            _cashData = res;
            EventBus.GetInstance().Emit(EventDef.LOAD_CASH_DATA_SUCCESS, _cashData);
        }, (int errorCode, string err) =>
        {
            Debug.Log("加载现金数据失败：" + err);
            // A failed request also clears any earlier reply, so GetCashData returns null again
            // and no success event is emitted.
            _cashData = null;
        });
    }
}
