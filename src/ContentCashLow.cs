/*
 * Drives the low-tier withdraw page. On enable it renders the cash data cached in CashDataManager,
 * or, if nothing is cached yet, emits REFRESH_CASH_DATA and waits for LOAD_CASH_DATA_SUCCESS.
 * Rendering sends the cash JSON out over the event bus, so the coin, money, exchange-rate,
 * cash-pad and clock-in views all redraw from the same object. The withdraw button runs a chain of
 * gates before the pay/start request: guide report, login, the tier selected in PadCashLow,
 * balance, sign-in and tier order, with an optional full-screen video in front.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContentCashLow : MonoBehaviour
{
    public GameObject objUserInfoPad;
    public GameObject objCashPad;
    public GameObject objCashDescPad;

    public Button btnCash;
    public Text textCashDesc;

    private void OnEnable()
    {
        // The listener is registered before the cache check so the reply to the refresh emitted
        // just below reaches this component.
        EventBus.GetInstance().AddListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);

        var jo = CashDataManager.GetInstance().GetCashData();
        if (jo == null)
        {
            //第一次加载数据
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA, null);
        }
        else
        {
            OnLoadCashDataSuccess(jo);
        }
        // OnDisable removes all click listeners, so repeated enable and disable cycles do not
        // stack handlers on the button.
        btnCash.onClick.AddListener(OnClickedCash);

        OnReLayoutSV();
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);
        btnCash.onClick.RemoveAllListeners();
    }

    private void OnLoadCashDataSuccess(object param)
    {
        // The payload must be the cash JSONObject. The work runs in a coroutine so it can wait for
        // the end of the frame.
        StartCoroutine(Refresh((JSONObject)param));
    }

    IEnumerator Refresh(JSONObject jo)
    {
        // Waiting for the end of the frame lets components still being enabled in this frame
        // subscribe before the events below are emitted. An example is the cash pad, which
        // registers for UPDATE_CASH_PAD in its own OnEnable. This matters when OnEnable calls this
        // directly with cached data.
        yield return new WaitForEndOfFrame();
        // Both escaped "\n" sequences and <br> tags become real line breaks: "a\\nb<br>c" first
        // becomes "a<br>b<br>c", and then a, b and c on three lines.
        textCashDesc.text = jo["desc"].str.Replace("\\n", "<br>").Replace("<br>", "\n");
        // gold and exchange_rate are read with .i and amount with .f, so each listener receives
        // the matching numeric type.
        EventBus.GetInstance().Emit(EventDef.UPDATE_USER_COIN, jo["gold"].i);
        EventBus.GetInstance().Emit(EventDef.UPDATE_USER_MONEY, jo["amount"].f);
        EventBus.GetInstance().Emit(EventDef.UPDATE_MONEY_EXCHANGE_RATE, jo["exchange_rate"].i);
        EventBus.GetInstance().Emit(EventDef.UPDATE_CASH_PAD, jo);
        EventBus.GetInstance().Emit(EventDef.UPDATE_CLOCK_IN_INFO, jo);//打卡提现进度

        // The description text above has just changed size, so the page layout is recomputed.
        OnReLayoutSV();
    }

    private void OnReLayoutSV(object param = null)
    {
        Debug.Log("WithdrawUI: OnReLayoutSV");
        // The rebuild runs 0.1 s later, after the current updates. It then forces this
        // RectTransform's layout and the ContentSizeFitter's vertical size to be recomputed at
        // once.
        LeanTween.delayedCall(0.1f, () =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
            transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        });
    }

    private void OnClickedCash()
    {
        // The guide report is sent on each click until a success sets isGuideCallWith. It does not
        // block the gates below, which run without waiting for its reply.
        if (!GameMain.GetInstance().isGuideCallWith)
        {
            var reqData = new JSONObject();
            reqData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            reqData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            MySentManager.GetInstance().PostRequest("game/egg/payguide", reqData, (JSONObject res) =>
            {
                GameMain.GetInstance().isGuideCallWith = true;
                GameMain.GetInstance().guideHand.SetActive(false);
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
            });
        }
        // Without login the click only starts WeChat authorisation, and the player must press
        // again afterwards.
        if (!MySentManager.GetInstance().IsLogin())
        {
            //微信授权
            Debug.Log("OnClickedCash: 需要先登录.");
            MySentManager.GetInstance().LoginWX();
            return;
        }

        var info = objCashPad.GetComponent<PadCashLow>().GetSelectedCashItemInfo();
        // Before the cash data and a tier are there, the player is told and the data is asked for
        // again.
        if (info == null || CashDataManager.GetInstance().GetCashData() == null)
        {
            GameMain.GetInstance().OpenToast();
            return;
        }
        // Example: a balance of 0.25 against a 0.3 tier shows the shortage toast and sends
        // nothing.
        if(CashDataManager.GetInstance().GetCashData()["amount"].f < info.money)
        {
            GameCtrl.GetInstance().OpenToastUI("红包不足", "");
            return;
        }

        // Once is_withdraw is set under the common mode, a further withdrawal needs the sign-in
        // flag.
        if(Constant.IsWithDraw() && !Constant.IsSignIn() && Constant.IsCommon_xxx())
        {
            GameCtrl.GetInstance().OpenToastUI("签到成功才可提现!!!", "");
            return;
        }
        // Before any withdrawal is recorded under the common mode, only the tier with id 1 may be
        // taken, so id 2 is refused.
        if(info.id != 1 && !Constant.IsWithDraw() && Constant.IsCommon_xxx())
        {
            GameCtrl.GetInstance().OpenToastUI("请先提现低档位!!!", "");
            return;
        }
        // When a full-screen video is ready, the withdrawal is sent from the callback passed as
        // the second argument. Otherwise it is sent at once.
        if (MySentManager.GetInstance().isReadyToShow("fullvideo"))
        {
            MySentManager.GetInstance().ShowFullVideoAd(null, () =>
            {
                DoCash(info);
            }, null);
        }
        else 
        {
            DoCash(info);
        }
    }
    
    //提现接口
    private void DoCash(CashItemInfo info)
    {
        Debug.Log("DoCash: " + info.ToString());
                      
        // The request carries the player's token and uid plus the id of the tier chosen in the
        // pad.
        var reqData = new JSONObject();
        reqData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        reqData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);        
        reqData.AddField("id", info.id);

        RequestUtils.Request("pay/start", reqData, (JSONObject res) => {
            GameCtrl.GetInstance().OpenToastUI("提现成功", "");
            // On success the toast is shown first, then every UI is asked to refresh and
            // SentUserPacket is called.
            EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI, null);
            GameMain.GetInstance().SentUserPacket();
            if(Constant.IsCommon_xxx())
            {
                // After one second the local config is marked as withdrawn and the pad, if still
                // shown, is redrawn from the cached data, so the tier gate reflects the new state
                // without waiting for a reload; a page opened later draws it on enable.
                LeanTween.delayedCall(1f, ()=>
                {
                    GameMain.GetInstance().GetGameData().gameConfig.sign_config.is_withdraw = 1;
                    var cashData = CashDataManager.GetInstance().GetCashData();
                    if (gameObject.activeInHierarchy)
                        OnLoadCashDataSuccess(cashData);
                });
            }
        }, (int errorCode, string err) => {
            // Error code 20513 leads to WeChat login instead of a message. Any other code shows
            // the returned error text as a toast.
            if (errorCode == 20513)
            {
                //需要授权
                MySentManager.GetInstance().LoginWX();
            }
            else
            {
                Debug.Log("提现失败：" + err);
                GameCtrl.GetInstance().OpenToastUI(err, "");
            }
        });
    }
}
