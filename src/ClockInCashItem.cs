/*
 * Shows one clock-in withdrawal tier in the high tier list and passes taps to the panel that
 * filled it. The panel calls Init with a tier and itself as the click handler. The button listener
 * added in OnEnable forwards the tier to OnClickClockInCashItem. The panel then drives the
 * highlight through MaybeSelect or UnSelect. OnDisable drops the listener, the tier and the
 * handler, so a re-enabled item needs Init again before taps do anything.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打卡提现档位格子(高档位列表),和 NormalCashItemHigh 同样的选中样式,另显示需要打卡的天数;
/// 点击交给 OnClickClockInCashItem。
/// </summary>
public class ClockInCashItem : MonoBehaviour, ICashItem
{
    public Image imgBgSelcted;
    public Image imgFgSelected;
    public Image imgFgNormal;
    public Text textMoney;
    public Text textClockInDays;

    public Button btnCash;

    CashItemInfo _cashItemInfo;

    IOnClickCashItem _clickHandler;

    /// <summary>
    /// Every call resets the highlight to normal, so a freshly filled item looks unselected until
    /// MaybeSelect gets its id.
    /// </summary>
    public void Init(CashItemInfo info, IOnClickCashItem clickHandler)
    {
        _cashItemInfo = info;
        _clickHandler = clickHandler;

        textMoney.text = Constant.ToFixedFloor(info.money, 2) + "元";
        textClockInDays.text = string.Format("打卡{0}天", info.clockIndays);

        ToNormal();
    }

    public CashItemInfo GetData()
    {
        return _cashItemInfo;
    }

    /// <summary>
    /// id 相同时选中,否则取消;没有数据的格子不变。
    /// </summary>
    public void MaybeSelect(int id)
    {
        if (_cashItemInfo == null)
        {
            return;
        }

        if (_cashItemInfo.id == id)
        {
            ToSelected();
        }
        else
        {
            ToNormal();
        }
    }

    public void UnSelect()
    {
        ToNormal();
    }

    private void OnEnable()
    {
        // The lambda reads the handler and the tier when tapped, not when added, so it uses the
        // latest Init; before Init, or after OnDisable, the null-conditional call makes a tap do
        // nothing.
        btnCash.onClick.AddListener(() =>
        {
            _clickHandler?.OnClickClockInCashItem(_cashItemInfo);
        });
    }

    private void OnDisable()
    {
        btnCash.onClick.RemoveAllListeners();
        _clickHandler = null;
        _cashItemInfo = null;
    }

    private void ToSelected()
    {
        imgBgSelcted.gameObject.SetActive(true);
        imgFgSelected.gameObject.SetActive(true);
        imgFgNormal.gameObject.SetActive(false);
    }

    private void ToNormal()
    {
        imgBgSelcted.gameObject.SetActive(false);
        imgFgSelected.gameObject.SetActive(false);
        imgFgNormal.gameObject.SetActive(true);
    }
}
