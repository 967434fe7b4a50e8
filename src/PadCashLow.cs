/*
 * Low-tier pad. On UPDATE_CASH_PAD it fills its tiles from the list array of the cash JSON (id,
 * amount, gold, desc) and selects the first one. ContentCashLow reads that choice through
 * GetSelectedCashItemInfo when the withdraw button is pressed. The pad also owns a sign-in block,
 * shown only under the common mode, after a withdrawal, once total_packet reaches 30000. Pressing
 * it posts user/pay/sign and, on success, updates the local sign_config so the withdraw gates see
 * the sign-in at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PadCashLow : MonoBehaviour, IOnClickCashItem
{
    public Text textTitleList1;
    public Text signInText;
    public Button btnCashRecord;
    public Button btnSignIn;
    public GameObject objNormalCashList;

    private JSONObject _cashData;
    private CashItemInfo _selectedCashInfo;
    private readonly List<NormalCashItemLow> _listCashItem = new List<NormalCashItemLow>();

    public CashItemInfo GetSelectedCashItemInfo()
    {
        return _selectedCashInfo;
    }
    public GameObject signInObj;
    public Sprite[] signInSp;

    private void OnEnable()
    {
        // As in the high-tier pad, only active tiles are collected, and OnDisable clears the list
        // before the next enable.
        _listCashItem.AddRange(objNormalCashList.GetComponentsInChildren<NormalCashItemLow>());        
        EventBus.GetInstance().AddListener(EventDef.UPDATE_CASH_PAD, OnUpdateCashPad);
        btnCashRecord.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenWithdrawalsRecordUI();
        });
        btnSignIn.onClick.AddListener(() =>
        {
            OnClickBtnSignIn();
        });
        ReLayout();

        // The sign-in state is drawn from the local game config on every enable, without waiting
        // for cash data.
        ShowOrHideSigninObj();
    }    

    private void OnClickBtnSignIn() {
        // Under the common mode, a sign_config.ad_count below five blocks the request: with
        // ad_count 4 only the toast appears.
        if(GameMain.GetInstance().GetGameData().gameConfig.sign_config.ad_count  < 5 && Constant.IsCommon_xxx())
        {
            GameCtrl.GetInstance().OpenToastUI("看完5次视频才可签到!!!", "");
        }
        else
        {
            var _reqData = new JSONObject();
            _reqData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            _reqData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            MySentManager.GetInstance().PostRequest("user/pay/sign", _reqData, (JSONObject jo) => {

                // Sprite index 1 goes with a disabled button and index 0 with an enabled one, here
                // and in ShowOrHideSigninObj.
                btnSignIn.GetComponent<Image>().sprite = signInSp[1];
                btnSignIn.interactable = false;
                // The counters are advanced locally, so after a sign-in from 2 days the text reads
                // 3 / 5 without reloading the config.
                GameMain.GetInstance().GetGameData().gameConfig.sign_config.sign_days++;
                GameMain.GetInstance().GetGameData().gameConfig.sign_config.is_signed = 1;
                signInText.text = string.Format("提现3元，需要连续签到5天 当前签到：{0} / 5", GameMain.GetInstance().GetGameData().gameConfig.sign_config.sign_days);
            }, (string error) =>
            {
                GameCtrl.GetInstance().OpenToastUI("签到未成功!!!", "");
            });
        }
    }

    private void OnDisable()
    {
        _listCashItem.Clear();
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_CASH_PAD, OnUpdateCashPad);
        btnCashRecord.onClick.RemoveAllListeners();
        btnSignIn.onClick.RemoveAllListeners();
        _cashData = null;
        _selectedCashInfo = null;
    }
    private void ShowOrHideSigninObj() {

        // All three conditions are needed. Otherwise the block is hidden, but the day-counter text
        // below is still rewritten.
        if(Constant.IsCommon_xxx() && GameMain.GetInstance().GetGameData().config.total_packet >= 30000 && Constant.IsWithDraw())
        {
            signInObj.SetActive(true);
            if(Constant.IsSignIn())
            {
                btnSignIn.GetComponent<Image>().sprite = signInSp[1];
                btnSignIn.interactable = false;
            }
            else
            {
                btnSignIn.GetComponent<Image>().sprite = signInSp[0];
                btnSignIn.interactable = true;    
            }
        }
        else
        {
            signInObj.SetActive(false);
        }
        
        signInText.text = string.Format("提现3元，需要连续签到5天 当前签到：{0} / 5", GameMain.GetInstance().GetGameData().gameConfig.sign_config.sign_days);    
    }

    private void OnUpdateCashPad(object obj)
    {
        _cashData = (JSONObject)obj;
        textTitleList1.text = "常规提现";

        RenderNormalCashList(_cashData["list"]);

        // Init has reset every tile, so only the first tile ends up highlighted and becomes the
        // default choice.
        _listCashItem[0].MaybeSelect(_listCashItem[0].GetData().id);
        _selectedCashInfo = _listCashItem[0].GetData();

        ReLayout();
    }

    private void RenderNormalCashList(JSONObject data)
    {
        for (int i = 0; i < _listCashItem.Count; i++) {
            // Tiles past the end of the list are hidden: three tiles and two entries hide the
            // third.
            if (i >= data.Count) {
                _listCashItem[i].gameObject.SetActive(false);
                continue;
            }
            CashItemInfo info = new CashItemInfo();
            JSONObject itemData = data[i];
            info.id = (int)itemData["id"].i;
            info.money = itemData["amount"].f;
            info.coin = (int)itemData["gold"].i;
            info.cashDesc = itemData["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
            _listCashItem[i].Init(info, this);
            _listCashItem[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Required by IOnClickCashItem. This pad holds no clock-in tiles, so such clicks are ignored.
    /// </summary>
    public void OnClickClockInCashItem(CashItemInfo info)
    {
        // do nothing.
    }

    /// <summary>
    /// No balance check happens here. ContentCashLow compares the amount when the withdraw button
    /// is pressed.
    /// </summary>
    public void OnClickNormalCashItem(CashItemInfo info)
    {
        _selectedCashInfo = info;
        _listCashItem.ForEach(item =>
        {
            item.MaybeSelect(info.id);
        });
        ReLayout();
    }

    private void ReLayout()
    {
        // The list is rebuilt before this pad so its ContentSizeFitter measures the new list size;
        // afterwards the scroll view is told to relayout.
        LayoutRebuilder.ForceRebuildLayoutImmediate(objNormalCashList.GetComponent<RectTransform>());
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.gameObject.GetComponent<RectTransform>());
        transform.gameObject.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        transform.gameObject.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        EventBus.GetInstance().Emit(EventDef.RELAYOUT_CASH_SV, null);
    }
}
