/*
 * A confirmation dialog for resetting the wheel cycle. Init, called before the dialog is enabled,
 * sets the tip text and the OK button's sprite and interactivity from canReset. OnEnable then
 * hooks OK to the reset request only when a reset is allowed; close and cancel both just close the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableResetUI : MonoBehaviour
{
    public Text textTips;

    public Button btnClose;

    public Button btnCancel;

    public Button btnOk;

    public Sprite spOkBtnDisable;

    public Sprite spOkBtnEnabled;

    /// <summary>
    /// Read in OnEnable, so a later Init call does not add or remove the OK listener until the next
    /// enable.
    /// </summary>
    private bool _canReset;

    /// <summary>
    /// This tip warns that collected prize fragments will be cleared and a new 7-day cycle will
    /// start today; the other tip says a draw already happened today.
    /// </summary>
    private static readonly string strCanResetTips = "提示：\n您所积累的奖品碎片将会被重置清零，新的7日活动周期将从今日重新开始计时。";

    private static readonly string strCantResetTips = "提示：\n今日已进行抽奖，无法重置，请明日再试！";

    public void Init(bool canReset)
    {
        _canReset = canReset;
        if (canReset)
        {
            textTips.text = strCanResetTips;
            btnOk.GetComponent<Image>().sprite = spOkBtnEnabled;
            btnOk.interactable = true;
        }
        else
        {
            textTips.text = strCantResetTips;
            btnOk.GetComponent<Image>().sprite = spOkBtnDisable;
            btnOk.interactable = false;
        }
    }

    private void OnEnable()
    {
        btnClose.onClick.AddListener(DoClose);
        btnCancel.onClick.AddListener(DoClose);
        if (_canReset)
        {
            btnOk.onClick.AddListener(ResetTurntable);
        }
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveAllListeners();
        btnCancel.onClick.RemoveAllListeners();
        btnOk.onClick.RemoveAllListeners();
    }

    private void DoClose()
    {
        GameCtrl.GetInstance().CloseTurntableResetUI();
    }

    private void ResetTurntable()
    {
        // A failed reset is told to the player, and the dialog stays open.
        RequestUtils.Request("game/turntable/reset", null, delegate
        {
            GameCtrl.GetInstance().OpenToastUI("已为您重置抽奖周期，请记得按时来抽奖哦");
            // The refresh event reloads the wheel info through TurntableDataManager before the
            // dialog closes.
            EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA);
            GameCtrl.GetInstance().CloseTurntableResetUI();
        }, delegate (int errorCode, string err)
        {
            GameCtrl.GetInstance().OpenToastUI("重置失败：" + err, "");
        });
    }
}
