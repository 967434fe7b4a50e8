/*
 * Shows the player's coins, money balance and coin-to-yuan rate on the withdrawal page, updated
 * only by event-bus broadcasts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现页的用户信息:金币、红包余额和兑换比例,ContentCashLow 刷新时广播给它。
/// </summary>
public class PadUserInfo : MonoBehaviour
{
    public Text textCoin;
    public Text textMoney;
    public Text textExchangeRate;

    private void OnEnable()
    {
        // Listeners exist only while the object is enabled and are removed with the same method
        // delegates in OnDisable, so a hidden panel misses broadcasts and keeps its old text until
        // the next one.
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_COIN, OnUpdateUserCoin);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_MONEY, OnUpdateUserMoney);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_MONEY_EXCHANGE_RATE, OnUpdateMoneyExchangeRate);
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_COIN, OnUpdateUserCoin);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_MONEY, OnUpdateUserMoney);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_MONEY_EXCHANGE_RATE, OnUpdateMoneyExchangeRate);
    }

    private void OnUpdateUserCoin(object obj)
    {
        textCoin.text = obj.ToString();
    }

    private void OnUpdateUserMoney(object obj)
    {
        textMoney.text = obj + "元";
    }

    private void OnUpdateMoneyExchangeRate(object obj)
    {
        // A rate of 100 shows 100金币=1元.
        textExchangeRate.text = obj + "金币=1元";
    }
}
