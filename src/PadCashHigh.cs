/*
 * Listens for UPDATE_CASH_PAD and builds two tier lists from the cash JSON. pay.ordered fills the
 * clock-in tiles and pay.opened the normal tiles, with both titles taken from the same node. After
 * each update the first clock-in tier is selected. The tiles call back through IOnClickCashItem,
 * and the two handlers keep a single selection across both lists and show the description pad only
 * for a normal tier. GetSelectedCashItemInfo exposes that choice, and ReLayout resizes from the
 * inner lists outward, then emits RELAYOUT_CASH_SV.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PadCashHigh : MonoBehaviour, IOnClickCashItem
{
    public Text textTitleList1;
    public Text textTitleList2;
    public Text textNormalCashDesc;
    public Button btnCashRecord;

    public GameObject objClockInCashList;
    public GameObject objNormalCashList;
    public GameObject objNormalCashExtPad;

    /// <summary>
    /// Last cash payload. The normal-tier click handler reads the balance and placeholder values
    /// from it, so an update must have set it first.
    /// </summary>
    private JSONObject _cashData;
    private CashItemInfo _selectedCashInfo;
    private List<ClockInCashItem> _listClockInCashItem = new List<ClockInCashItem>();
    private List<NormalCashItemHigh> _listNormalCashItem = new List<NormalCashItemHigh>();

    public CashItemInfo GetSelectedCashItemInfo()
    {
        return _selectedCashInfo;
    }

    private void OnEnable()
    {
        // Only tiles active at this moment are gathered, since includeInactive is not passed.
        // OnDisable clears both lists, so each enable collects them afresh instead of appending
        // duplicates.
        _listClockInCashItem.AddRange(objClockInCashList.GetComponentsInChildren<ClockInCashItem>());
        _listNormalCashItem.AddRange(objNormalCashList.GetComponentsInChildren<NormalCashItemHigh>());
        EventBus.GetInstance().AddListener(EventDef.UPDATE_CASH_PAD, OnUpdateCashPad);
        btnCashRecord.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenWithdrawalsRecordUI();
        });

        ReLayout();
    }

    private void OnDisable()
    {
        _listClockInCashItem.Clear();
        _listNormalCashItem.Clear();
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_CASH_PAD, OnUpdateCashPad);
        btnCashRecord.onClick.RemoveAllListeners();

        _cashData = null;
        _selectedCashInfo = null;
    }

    private void OnUpdateCashPad(object obj)
    {
        Debug.Log("OnUpdateCashPad");

        _cashData = (JSONObject)obj;
        textTitleList1.text = _cashData["pay"]["ordered_title"].str;
        textTitleList2.text = _cashData["pay"]["opened_title"].str;

        RenderClockInCashList(_cashData["pay"]["ordered"]);
        RenderNormalCashList(_cashData["pay"]["opened"]);

        // Rendering has just reset every tile through Init, so this leaves the first clock-in tile
        // as the only highlighted one and makes it the default choice.
        _listClockInCashItem[0].MaybeSelect(_listClockInCashItem[0].GetData().id);
        _selectedCashInfo = _listClockInCashItem[0].GetComponent<ClockInCashItem>().GetData();
        objNormalCashExtPad.gameObject.SetActive(false);
        ReLayout();
    }

    private void RenderClockInCashList(JSONObject data)
    {
        // Tiles beyond the data are hidden. With four tiles and two entries, tiles 0 and 1 are
        // filled and shown, and tiles 2 and 3 are hidden.
        for (int i = 0; i < _listClockInCashItem.Count; i++) {
            if (i >= data.Count) {
                _listClockInCashItem[i].gameObject.SetActive(false);
                continue;
            }
            _listClockInCashItem[i].gameObject.SetActive(true);
            CashItemInfo info = new CashItemInfo();
            info.id = (int)data[i]["id"].i;
            info.cashMode = data[i]["mode"].str;
            info.money = data[i]["amount"].f;
            info.clockIndays = (int)data[i]["pay_sign"].i;
            info.weigh = (int)data[i]["weigh"].i;
            // Literal "\n" sequences and <br> tags both end up as real newlines.
            info.cashDesc = data[i]["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
            _listClockInCashItem[i].GetComponent<ClockInCashItem>().Init(info, this);
        }
    }

    private void RenderNormalCashList(JSONObject data)
    {
        // Same mapping as the clock-in list, but here each tile is activated after Init rather
        // than before.
        for (int i = 0; i < _listNormalCashItem.Count; i++) {
            if (i >= data.Count) {
                _listNormalCashItem[i].gameObject.SetActive(false);
                continue;
            }
            CashItemInfo info = new CashItemInfo();
            info.id = (int)data[i]["id"].i;
            info.cashMode = data[i]["mode"].str;
            info.money = data[i]["amount"].f;
            info.clockIndays = (int)data[i]["pay_sign"].i;
            info.weigh = (int)data[i]["weigh"].i;
            info.cashDesc = data[i]["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
            _listNormalCashItem[i].Init(info, this);
            _listNormalCashItem[i].gameObject.SetActive(true);
        }
    }

    // Interface
    public void OnClickClockInCashItem(CashItemInfo info)
    {
        Debug.Log("OnClickClockInCashItem, info: " + info.ToString());
        _selectedCashInfo = info;
        // Picking a clock-in tier clears every normal tile and hides the normal description pad,
        // so only one tier looks chosen.
        _listClockInCashItem.ForEach(item =>
        {
            item.MaybeSelect(info.id);
        });
        _listNormalCashItem.ForEach(item =>
        {
            item.UnSelect();
        });
        objNormalCashExtPad.gameObject.SetActive(false);
        ReLayout();
    }

    // Interface
    public void OnClickNormalCashItem(CashItemInfo info)
    {
        Debug.Log("OnClickNormalCashItem, info: " + info.ToString());
        // A normal tier that my.amount cannot cover is refused with the pay.cash_not_enough text,
        // and the previous selection stays.
        if (_cashData["my"]["amount"].f < info.money)
        {
            GameCtrl.GetInstance().OpenToastUI(_cashData["pay"]["cash_not_enough"].str, "");
            return;
        }
        _selectedCashInfo = info;
        _listClockInCashItem.ForEach(item =>
        {
            item.UnSelect();
        });
        _listNormalCashItem.ForEach(item =>
        {
            item.MaybeSelect(info.id);
        });

        // 刷新提现描述
        string desc = info.cashDesc.Replace("REPLEASEME_STAGE", _cashData["my"]["stage"].str);
        // The ad placeholder is swapped like the stage one: ad_count "4" turns "REPLEASEME_AD
        // videos" into "4 videos".
        desc = desc.Replace("REPLEASEME_AD", _cashData["my"]["ad_count"].str);
        textNormalCashDesc.text = desc;

        // The description pad is shown only for a normal tier; the clock-in handler and each
        // update hide it again.
        objNormalCashExtPad.gameObject.SetActive(true);
        ReLayout();
    }

    // 打卡重新布局
    private void ReLayout()
    {
        // Children are rebuilt before their parents so each ContentSizeFitter reads updated child
        // sizes. The lists and description text go first, then the description pad, then this pad.
        LayoutRebuilder.ForceRebuildLayoutImmediate(objClockInCashList.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashList.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textNormalCashDesc.rectTransform);

        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashExtPad.GetComponent<RectTransform>());
        objNormalCashExtPad.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        objNormalCashExtPad.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.gameObject.GetComponent<RectTransform>());
        transform.gameObject.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        transform.gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        // Emitted last so whatever holds the scroll view can resize to the pad's final height.
        EventBus.GetInstance().Emit(EventDef.RELAYOUT_CASH_SV, null);
    }
}
