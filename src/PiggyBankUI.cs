/*
 * Piggy-bank dialog controller. Start binds the record, cash-out and close buttons, and the record
 * and close buttons forward to GameCtrl, which opens the withdrawal record screen or closes this
 * one.
 */
using UnityEngine;
using UnityEngine.UI;


public class PiggyBankUI : MonoBehaviour
{
    //当前储蓄罐金币数量
    public Text surplusText;

    //兑换金额一
    public Text curCashOutMoneyText;

    //兑换对应金额金币一
    public Text curCashOutSurplusText;

    //点击提示按钮 弹出提现记录界面
    public Button recordBtn;

    //点击提现按钮执行提现操作
    public Button cashOutBtn;

    //点击叉号 关闭界面
    public Button closeBtn;

    //界面中下方说明文本
    public Text ruleText;

    //提现到账可选选项
    public CashOutItem[] cashOutItems;

    void Start()
    {
        // These listeners are bound in Start, so they are added once per component instance and
        // not again on each re-enable.
        recordBtn.onClick.AddListener(OnClickRecordBtn);
        cashOutBtn.onClick.AddListener(OnClickCashOutBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().ClosePiggyBankUI();
    }

    void OnClickRecordBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawalsRecordUI();
    }

    void OnClickCashOutBtn()
    {
        Debug.Log("提现");
    }

    //初始化界面的信息
    public void InitUI()
    {
        // Resets all four display texts to empty and leaves cashOutItems untouched.
        surplusText.text = "";
        curCashOutMoneyText.text = "";
        curCashOutSurplusText.text = "";
        ruleText.text = "";
    }
}
