/// <summary>
/// 一个提现档位,由提现面板从 pay/info 的列表项填入。
/// </summary>
[System.Serializable]
public class CashItemInfo
{
    public int id;              //档位id,提现时发给 pay/start
    public string cashMode;     //提现方式 mode
    public float money;         //金额(元)
    public int clockIndays;     //需要打卡天数 pay_sign
    public int weigh;           //排序权重
    public string cashDesc;     //档位说明
    public int coin;            //消耗金币

    public override string ToString()
    {
        // Braces are doubled because string.Format treats single braces as placeholders. Output
        // looks like {id:3, cashMode:..., money:1.5, ...}.
        return string.Format("{{id:{0}, cashMode:{1}, money:{2}, clockIndays:{3}, weigh:{4}, coin:{5}, cashDesc:{6}}}",
            id, cashMode, money, clockIndays, weigh, coin, cashDesc);
    }
}
