/// <summary>
/// 提现档位的点击处理,由提现面板(PadCashLow、PadCashHigh)实现。
/// </summary>
public interface IOnClickCashItem
{
    //点击常规提现档位
    void OnClickNormalCashItem(CashItemInfo info);
    //点击打卡提现档位
    void OnClickClockInCashItem(CashItemInfo info);
}
