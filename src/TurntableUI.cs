/*
 * The main wheel screen. On enable it subscribes to the wheel-info load event and either uses the
 * data cached in TurntableDataManager or asks for a fetch; the reset button reads can_reset from
 * that data. A lottery click checks the local spin limit, plays an ad, and sends the ad result to
 * game/packet/wheel. It then spins the wheel to the slot in the reply, opens the prize dialog and
 * decrements the limit. _isRunning blocks new spins and the back button from the ad request until
 * the spin finishes or any step fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurntableUI : MonoBehaviour
{
    public Button btnBack;

    public Button startTurnBackBtn;

    public Button btnHelp;

    public Button btnRecord;

    public Button btnReset;

    public Text surplusCountText;

    public GameObject turntableitem;

    public GameObject chooseImg;

    private JSONObject _turntableData;

    private bool _isRunning;

    private void OnEnable()
    {
        EventBus.GetInstance().AddListener(EventDef.LOAD_TURNTABLE_DATA_SUCCESS, OnLoadTurntableDataSuccess);
        // GetInstance runs before the Emit below, so the manager already exists and is subscribed
        // when the refresh event fires. The listener is added first so the fetched data arrives
        // here.
        var jo = TurntableDataManager.GetInstance().GetTurntableData();
        if (jo == null)
        {
            EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA, null);
        }
        else
        {
            OnLoadTurntableDataSuccess(jo);
        }
        chooseImg.SetActive(false);
        // The count shown is the local wheel_limit from the game config, which StartRun decrements
        // after each spin.
        surplusCountText.text = GameMain.GetInstance().GetGameData().gameConfig.wheel_config.wheel_limit + "";
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_TURNTABLE_DATA_SUCCESS, OnLoadTurntableDataSuccess);
    }

    private void Start()
    {
        // These listeners are added once in Start and never removed, unlike the dialogs, which
        // rewire theirs on each enable.
        btnBack.onClick.AddListener(OnClickBackBtn);
        startTurnBackBtn.onClick.AddListener(OnClickLotteryBtn);
        btnHelp.onClick.AddListener(GameCtrl.GetInstance().OpenTurntableHelpUI);
        btnRecord.onClick.AddListener(GameCtrl.GetInstance().OpenTurntableRecordUI);
        btnReset.onClick.AddListener(OnClickResetBtn);
    }

    private void OnLoadTurntableDataSuccess(object param)
    {
        _turntableData = (JSONObject)param;
    }

    /// <summary>
    /// can_reset comes from the wheel info (game/turntable/info); before it has loaded the dialog
    /// opens with OK disabled.
    /// </summary>
    private void OnClickResetBtn()
    {
        GameCtrl.GetInstance().OpenTurntableResetUI(_turntableData != null && _turntableData["can_reset"].b);
    }

    private void OnClickBackBtn()
    {
        if (!_isRunning)
        {
            GameCtrl.GetInstance().CloseLuckyTurntableUI();
        }
    }

    private void OnClickLotteryBtn()
    {
        Constant.ButtonPlayAnimation(startTurnBackBtn.gameObject);
        if (GameMain.GetInstance().GetGameData().gameConfig.wheel_config.wheel_limit <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("转盘次数已用完！！！");
        }
        else if (!_isRunning)
        {
            // _isRunning is set before the ad starts so repeated taps cannot start a second spin;
            // the ad failure callback releases it.
            _isRunning = true;
            JSONObject adParams = new JSONObject();
            adParams.AddField("pos", "turntable");
            MySentManager.GetInstance().ADVideo(adParams, DoLottery, delegate
            {
                _isRunning = false;
            });
        }
    }

    private void DoLottery(JSONObject adResult)
    {
        JSONObject wheelParams = new JSONObject();
        wheelParams.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        wheelParams.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        // The ad result's reward, when present, is forwarded as the cost field.
        if (adResult.HasField("reward"))
        {
            wheelParams.AddField("cost", adResult["reward"]);
        }
        RequestUtils.Request("game/packet/wheel", wheelParams, delegate(JSONObject res)
        {
            // First participation is stored in PlayerPrefs and reported once; completion is
            // reported after every successful draw.
            if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeTurntable))
            {
                TDManager.GetInstance().isParttakeTurntable = 1;
                PlayerPrefs.SetInt("isParttakeTurntable", TDManager.GetInstance().isParttakeTurntable);
                MySentManager.GetInstance().reportAppLog("parttake_turntable");
            }

            MySentManager.GetInstance().reportAppLog("complete_turntable");
            StartRun(res);
        }, delegate
        {
            _isRunning = false;
            GameCtrl.GetInstance().OpenToastUI("网络状况不好,请稍后再试");
        });
    }

    public void StartRun(JSONObject res = null)
    {
        chooseImg.SetActive(false);
        int slot = res["pos"].ToInt();
        // eulerAngles.z is already in [0, 360), so angleToZero is the turn that brings the wheel
        // back to 0. For example, z 100 gives 260 and z 0 gives 0.
        float angleToZero = turntableitem.transform.localRotation.eulerAngles.z % 360f;
        angleToZero = (angleToZero > 0f) ? (360f - angleToZero) : (0f - angleToZero);
        // The net rotation is that correction, minus 2520 (seven full turns), plus 60 degrees per
        // slot, so the wheel ends at 60 x slot modulo 360. Example: z 100 and slot 2 give 260 -
        // 2520 + 120 = -2140, ending at -2040, which is 120 degrees.
        turntableitem.LeanRotateAroundLocal(Vector3.forward, angleToZero - 2520f + 60f * slot, 4f).setEaseInOutQuad().setOnComplete((Action)delegate
        {
            LeanTween.delayedCall(turntableitem, 0.2f, (Action)delegate
            {
                // After a 0.2 second pause the highlight appears and the prize dialog opens with
                // the reply's price. Only then is the spin counted and _isRunning cleared.
                chooseImg.SetActive(true);
                GameCtrl.GetInstance().OpenReceiveCompleteUI(res["price"].ToString(), false);
                GameMain.GetInstance().GetGameData().gameConfig.wheel_config.wheel_limit--;
                surplusCountText.text = GameMain.GetInstance().GetGameData().gameConfig.wheel_config.wheel_limit + "";
                _isRunning = false;
            });
        });
    }
}
