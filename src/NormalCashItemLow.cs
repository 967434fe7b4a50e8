/*
 * Tile for one tier of the low-tier pad. It shows both the cash amount and the coin cost, and
 * marks selection by swapping the amount colour as well as the foreground image. Init must run
 * before clicks or MaybeSelect have any effect, and OnDisable clears the stored tier and handler
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalCashItemLow : MonoBehaviour
{
    public Image imgFgSelected;
    public Image imgFgNormal;
    public Text textMoney;
    public Text textCoin;
    public Button btnCash;

    public Color colorSelectedMoney;
    public Color colorNormalMoney;

    CashItemInfo _cashItemInfo;

    IOnClickCashItem _clickHandler;

    public void Init(CashItemInfo info, IOnClickCashItem clickHandler)
    {
        _cashItemInfo = info;
        _clickHandler = clickHandler;

        // The float is printed as it is, so 0.3 shows as "0.3元".
        textMoney.text = info.money + "元";
        // The coin cost is shown negative: 3000 gold gives "-3000".
        textCoin.text = "-" + info.coin;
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

    private void OnEnable()
    {
        btnCash.onClick.AddListener(() =>
        {
            _clickHandler?.OnClickNormalCashItem(_cashItemInfo);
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
        textMoney.color = colorSelectedMoney;
        imgFgSelected.gameObject.SetActive(true);
        imgFgNormal.gameObject.SetActive(false);
    }

    private void ToNormal()
    {
        textMoney.color = colorNormalMoney;
        imgFgSelected.gameObject.SetActive(false);
        imgFgNormal.gameObject.SetActive(true);
    }

}
