/*
 * One selectable tier tile of the high-tier pad. Init stores the tier and the click handler,
 * writes the amount and resets the look to unselected, and a click forwards the stored tier to
 * that handler. MaybeSelect and UnSelect switch between the selected and normal image sets.
 * OnDisable drops the tier and the handler, so a disabled tile ignores MaybeSelect and clicks
 * until Init is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalCashItemHigh : MonoBehaviour, ICashItem
{
    public Image imgBgSelcted;
    public Image imgFgSelected;
    public Image imgFgNormal;
    public Text textMoney;

    public Button btnCash;

    CashItemInfo _cashItemInfo;

    IOnClickCashItem _clickHandler;

    public void Init(CashItemInfo info, IOnClickCashItem clickHandler)
    {
        _cashItemInfo = info;
        _clickHandler = clickHandler;

        // The amount goes through Constant.ToFixedFloor with 2 digits and gets the yuan suffix.
        textMoney.text = Constant.ToFixedFloor(info.money, 2) + "元";

        ToNormal();
    }

    public CashItemInfo GetData()
    {
        return _cashItemInfo;
    }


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

    private void OnEnable() {
        // The lambda reads the fields at click time, so it uses whatever tier the latest Init
        // stored.
        btnCash.onClick.AddListener(() => {
            _clickHandler?.OnClickNormalCashItem(_cashItemInfo);
        });
    }

    private void OnDisable() {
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
