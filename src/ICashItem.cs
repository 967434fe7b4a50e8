/// <summary>
/// 提现档位格子(NormalCashItemHigh、ClockInCashItem):填入档位、取回档位、按 id 选中或取消选中。
/// </summary>
public interface ICashItem
{
    void Init(CashItemInfo info, IOnClickCashItem clickHandler);
    CashItemInfo GetData();
    void MaybeSelect(int id);
    void UnSelect();
}
