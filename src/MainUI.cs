/*
 * Drives the main game screen: Start wires each button to a GameCtrl screen opener or a local
 * handler, and several one-second countdowns run through InvokeRepeating for the manual-accelerate
 * cooldown, the online-reward cooldown, the bubble timers and the guide hand. Two tap-to-fill
 * sliders share one press counter, AccelerateManager.manual_add_energy_value, which is saved to
 * PlayerPrefs on every press. A round pays out when the count hits manual_random_value or fills
 * eight steps. OnEnable and OnDisable add and remove EventBus listeners that refresh the lay-egg
 * state and reset the bubbles. When GameMain.isApprove is set, the cash and reward entry points
 * are hidden and the money icon changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    public Button homePageBtn;
    public Button taskBtn;
    public Button cashOutBtn;

    public Button stealEggBtn;
    public Button highRewardBtn;
    public Button onLineRewardBtn;

    public Button accelerateBtn;//手动加速
    public Button receiveBtn;


    public Button signInBtn;
    public Button turnTableBtn;
    public Button clockInBtn;

    public Button withdrawBtn;
    public Button piggyBankBtn;
    public Button henHouseBtn;
    public Button settingBtn;
    public Button howToPlayBtn;
    public Button protectionGuidelinesBtn;

    public Text redpacketText;

    /// <summary>
    /// Size is manual_add_energy_value / 8, so each press adds one eighth; the bar hides itself
    /// five seconds after the latest press or refresh.
    /// </summary>
    public Scrollbar manualaccelerateslider;//手动加速进度条
    /// <summary>
    /// Same counting as the manual bar but driven by OnClickReceiveBtn: the third press gives 3 / 8
    /// = 0.375.
    /// </summary>
    public Scrollbar receiveSlider;//领取进度条
    public GameObject energyFlyObj;
    public GameObject randomRewardBtn;

    /// <summary>
    /// fillAmount runs from 1 toward 0 as accelerateIntervalTime counts down against
    /// manual_add_energy_interval_time.
    /// </summary>
    public Image accelerateIntervalMask;//自动加速间隔
    public Text accelerateIntervalText;

    public Image onlineRewardIntervalMask;//在线奖励间隔
    public Text onlineRewardIntervalText;
    public Image moneyIcon;
    private Canvas canvas;
    private RectTransform rectTransform;

    public GameObject lowBar;
    private GameData gameData;
    /// <summary>
    /// Seconds left on the manual-accelerate cooldown; SetAccelerateCountDownText lowers it once a
    /// second and writes it to PlayerPrefs.
    /// </summary>
    private int accelerateIntervalTime;
    /// <summary>
    /// Seconds left on the online-reward cooldown, set to online_config.interval after each claimed
    /// reward.
    /// </summary>
    private int onLineRewardIntervalTime;

    public GameObject accelerateEnergyPos;//加速球球移动到的目标点
    private Vector3 energyFlyObjPos;
    /// <summary>
    /// Bubble slots; each GameData.Bubble in bubbleList stores the index of its slot here.
    /// </summary>
    public RandomRewardBtn[] bubbleArr;
    public GameObject hand;
    public GameObject accelerateObj;//手动加速上面的手
    public GameObject receiveObj;//领取奖励上面的手
    /// <summary>
    /// Holds one entry per bubble still due today, each with its slot index and remaining seconds;
    /// SetBubble rebuilds it and RefreshBubbleTime ticks it.
    /// </summary>
    List<GameData.Bubble>bubbleList=new List<GameData.Bubble>();
    /// <summary>
    /// SetMoneyImg reads index 0 and index 1, so at least two sprites are needed.
    /// </summary>
    public Sprite[] moneySps;
    /// <summary>
    /// Seconds before the guide hand comes back; SetTimeDown sets it to 60 after a receive press
    /// and StartTimeDown counts it down.
    /// </summary>
    private int downtime;
    /// <summary>
    /// Seconds of growth removed by the latest completed manual acceleration; SliderRun and
    /// LaySliderRun turn it into a fraction of egg_grow_time.
    /// </summary>
    private int accelerateTime;
    void Start()
    {
        rectTransform = transform as RectTransform;
        canvas = GameMain.GetInstance().mainCanvas;
        energyFlyObj.SetActive(false);
        energyFlyObjPos = new Vector3(370.5f, -536.8f, 0);
        gameData = GameMain.GetInstance().GetGameData();

        homePageBtn.onClick.AddListener(() => { OnClickHomePageBtn(); });
        taskBtn.onClick.AddListener(() => { OnClickTaskBtn(); });
        cashOutBtn.onClick.AddListener(() => { OnClickCashOutBtn(); });
        // The withdraw button and the cash-out button lead to the same withdraw screen and guide
        // step.
        withdrawBtn.onClick.AddListener(() => { OnClickCashOutBtn(); });

        highRewardBtn.onClick.AddListener(()=>{ OnClickHighRewardBtn();});
        onLineRewardBtn.onClick.AddListener(()=>{ OnClickOnlineRewardBtn();});
        stealEggBtn.onClick.AddListener(()=>{ OnClickStealEggBtn();});

        accelerateBtn.onClick.AddListener(() => { OnClickAccelerateBtn(); });
        receiveBtn.onClick.AddListener(()=> { OnClickReceiveBtn(); });

        signInBtn.onClick.AddListener(() => { OnClickSignInBtn(); });
        turnTableBtn.onClick.AddListener(() => { OnClickTurntableBtn(); });
        clockInBtn.onClick.AddListener(() => { OnClickClockInBtn(); });
        // These two buttons may be left unassigned in the scene; the other buttons are used
        // without a null check, so they must be set.
        if (henHouseBtn != null)
        {
            henHouseBtn.onClick.AddListener(() => { OnClickHenHouseBtn(); });
        }
        if (piggyBankBtn!=null)
        {
            piggyBankBtn.onClick.AddListener(() => { OnClickPiggyBankUI(); });
        }
        settingBtn.onClick.AddListener(() => { GameCtrl.GetInstance().OpenSettingUI(); });
        howToPlayBtn.onClick.AddListener(() => { GameCtrl.GetInstance().OpenHowToPlayUI(); });
        protectionGuidelinesBtn.onClick.AddListener(() => { GameCtrl.GetInstance().OpenProtectionGuidelinesUI(); });
       
        
        HorseRaceLamp.GetInstance().HideHaloImg();
        // Starts a sway on a random bubble every 2.5 seconds for as long as the game runs.
        BubblePlayAnimation();
        
        PlayFingerAnimation();
        SetMoneyImg();
    }

    /// <summary>
    /// 设置左下角的货币icon
    /// </summary>
    private void SetMoneyImg()
    {
        // isApprove picks sprite index 1, otherwise index 0; SetNativeSize then resizes the image
        // to the chosen sprite.
        if (GameMain.GetInstance().isApprove)
        {
            moneyIcon.sprite = moneySps[1];
            
        }
        else
        {
            moneyIcon.sprite = moneySps[0];
        }
        moneyIcon.SetNativeSize();
    }

    private void StartTimeDown()
    {
        // Runs once a second after ShowOrHideReceiveBtn starts it. The hand is hidden while
        // completed rounds exceed the finger_tap count or fewer than 3 eggs exist. Otherwise
        // downtime drops each tick and the hand shows once it reaches 0, so after a press resets
        // it to 60 the hand comes back about a minute later.
        if (GameMain.GetInstance().GetGameData().config!=null&&GameMain.GetInstance().GetGameData().gameConfig.finger_tap!=null&&GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count>0)
        {
            if (GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times>GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count || GameMain.GetInstance().eggCount<3)
            {
                hand.SetActive(false);
            }
            else
            {
                downtime--;
                if (downtime<=0)
                { 
                    hand.SetActive(true);
                }
            }
        }
    }

    public void ShowOrHideReceiveBtn()
    {
        if (GameMain.GetInstance().GetGameData().gameConfig.finger_tap != null&& GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count>0)
        {
            // With finger_tap entries the hand timer ticks from now on; with none, the receive
            // hand is hidden and no timer starts.
            InvokeRepeating("StartTimeDown", 0f, 1f);
        }
        else
        {
            receiveObj.SetActive(false);
        }
        
    }
    private void SetTimeDown()
    {
        // Gives 60 ticks of StartTimeDown before the hand shows again.
        downtime = 60;
        hand.SetActive(false);
    }
    void OnEnable()
    {
        // Paired with the RemoveListener calls in OnDisable, so these handlers run only while this
        // screen is enabled.
        EventBus.GetInstance().AddListener("--refresh-lay-egg-state--", RefreshLayEggState);
        EventBus.GetInstance().AddListener("--reset-redpacket-time--", SetBubble);
        // On the first enable OnEnable runs before Start, so gameData is still null and the
        // red-packet text is not set here.
        if (gameData != null)
        {
            redpacketText.text = gameData.config.total_packet.ToString();
        }
        if (GameMain.GetInstance()!=null)
        { 
            GameMain.GetInstance().GuideWithDrawBtn();
        }
    }

    public void SetHighAndOnlinePos()
    {
    }
    void OnDisable()
    {
        if (IsInvoking("ShowBubbleRedPacket"))
        {
            CancelInvoke("ShowBubbleRedPacket");
        }
        EventBus.GetInstance().RemoveListener("--refresh-lay-egg-state--", RefreshLayEggState);
        EventBus.GetInstance().RemoveListener("--reset-redpacket-time--", SetBubble);
        GameMain.GetInstance().HideGuideHand();
    }

    /// <summary>
    /// Takes and ignores one object argument, the same shape as the EventBus handlers registered in
    /// OnEnable.
    /// </summary>
    public void RefreshRedpacketText(object obj)
    {
        redpacketText.text =gameData.config.total_packet.ToString();
    }

   void RefreshLayEggState(object obj)
    {
        // The manual bar shows only while no egg is laid, and its size is restored from the stored
        // press count.
        manualaccelerateslider.gameObject.SetActive(!gameData.config.is_layed);
        // With a configured cooldown of 0 there is nothing to count down, so the mask is hidden.
        if (!gameData.config.is_layed && AccelerateManager.GetInstance().manual_add_energy_interval_time==0)
        {
            accelerateIntervalMask.gameObject.SetActive(false);
        }

        if (!gameData.config.is_layed)
        {
            manualaccelerateslider.size = AccelerateManager.GetInstance().manual_add_energy_value / 8f;
        }
        
        // Cancelling first keeps a single pending hide, five seconds after this refresh.
        LeanTween.cancel(manualaccelerateslider.gameObject);
        LeanTween.delayedCall(manualaccelerateslider.gameObject, 5, () => { manualaccelerateslider.gameObject.SetActive(false); });
        StartRefreshAccelerateTime(gameData.config.is_layed);
        receiveSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only hides and moves items in approval mode; nothing is shown again when isApprove is false.
    /// </summary>
    public void SetActiveObjByApprove()
    {
        if (GameMain.GetInstance().isApprove)
        {
            cashOutBtn.gameObject.SetActive(false);  
            highRewardBtn.gameObject.SetActive(false);  
            turnTableBtn.gameObject.SetActive(false);  
            withdrawBtn.gameObject.SetActive(false); 
            randomRewardBtn.SetActive(false);  
            signInBtn.gameObject.SetActive(false);  
            clockInBtn.gameObject.SetActive(false);  
            onLineRewardBtn.gameObject.SetActive(false);
            
            receiveObj.gameObject.SetActive(false); 
            // Either button may be left unassigned, as in Start.
            if (piggyBankBtn != null)
                piggyBankBtn.gameObject.SetActive(false);  
            if (henHouseBtn != null)
                henHouseBtn.gameObject.SetActive(false);  
            taskBtn.gameObject.SetActive(false);  
            lowBar.SetActive(false);
            // With the other bottom items hidden, the home and steal-egg buttons are placed at
            // fixed spots on either side.
            homePageBtn.transform.localPosition=new Vector3(-240,66,0);
            stealEggBtn.transform.localPosition=new Vector3(240,66,0);
        }
    }
    void StartRefreshAccelerateTime(bool isLayed)
    {
        // Once an egg is laid, the cooldown mask is hidden and no countdown starts.
        if (isLayed)
        {
            accelerateIntervalMask.gameObject.SetActive(false);
            return;
        }
    

        if (AccelerateManager.GetInstance() != null && AccelerateManager.GetInstance().CurEggConfigInfo != null)
        {
            accelerateIntervalMask.gameObject.SetActive(true);
            // Resumes from manual_add_energy_interval_now_time, the name under which each
            // countdown tick saves the remaining time to PlayerPrefs.
            accelerateIntervalTime =AccelerateManager.GetInstance().manual_add_energy_interval_now_time;
            // A countdown still running is replaced, so one tick a second stays.
            CancelInvoke("SetAccelerateCountDownText");
            InvokeRepeating("SetAccelerateCountDownText", 0, 1);
        }
    }

     void SetAccelerateCountDownText()
    {
        // Decrements before displaying: with an interval of 60 and 30 seconds left, the first tick
        // shows 29 and a fill of 29 / 60, about 0.48; at 0 the timer stops and the mask hides.
        accelerateIntervalTime--;
        PlayerPrefs.SetInt("manual_add_energy_interval_now_time", accelerateIntervalTime);
        accelerateIntervalText.text = Constant.FormatTime(accelerateIntervalTime);
        accelerateIntervalMask.fillAmount = accelerateIntervalTime/(float)AccelerateManager.GetInstance().manual_add_energy_interval_time;

        if (accelerateIntervalTime <= 0)
        {
            CancelInvoke("SetAccelerateCountDownText");
            accelerateIntervalMask.gameObject.SetActive(false);
        }
    }

    void OnClickHomePageBtn()
    {
        GameCtrl.GetInstance().OpenHomeUI();
    }

    void OnClickTaskBtn()
    {
        GameCtrl.GetInstance().OpenTaskUI();
    }

    void OnClickCashOutBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawUI();
        // Opens the withdraw screen, then moves the guide on to its next step.
        GameMain.GetInstance().GuideWithDrawMain();
        
    }

    void OnClickHighRewardBtn()
    {
        // The log event is sent only while the stored flag is 0; after the first tap the flag is 1
        // and is saved to PlayerPrefs.
        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeHighReward))
        {
            TDManager.GetInstance().isParttakeHighReward = 1;
            PlayerPrefs.SetInt("isParttakeHighReward", TDManager.GetInstance().isParttakeHighReward);
            MySentManager.GetInstance().reportAppLog("parttake_highReward");
        }
        // The callback resends the user packet and emits REFRESH_CASH_DATA without reading res.
        MySentManager.GetInstance().ShowMgxq((res) =>{
            GameMain.GetInstance().SentUserPacket();
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA);

        });
    }

    void OnClickOnlineRewardBtn()
    {
        // Daily cap: once used_times reaches day_times, a toast shows and no ad plays.
        if (gameData.gameConfig.online_config.used_times>=gameData.gameConfig.online_config.day_times)
        {
            GameCtrl.GetInstance().OpenToastUI("在线奖励今日已领取完毕！", "");
            return;
        }
        // The ad is tagged "onlinereward"; a finished video goes to OnLineRewardVideoSuccess, and
        // an unfinished one is only logged.
        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", "onlinereward");
        MySentManager.GetInstance().ADVideo(adParams, OnLineRewardVideoSuccess, (str) => {
            
            Debug.Log("在线奖励广告播放未完成");
        });
    }

    void OnLineRewardVideoSuccess(JSONObject adResult)
    {
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jsonObj.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        // Asks for one reward of packet type 4; "cost" is sent only when the ad result carries a
        // "reward" field.
        jsonObj.AddField("packet_type",4);
        jsonObj.AddField("reward_times",1);
        if (adResult.HasField("reward"))
        {
            jsonObj.AddField("cost", adResult["reward"]);
        }
        MySentManager.GetInstance().PostRequest("game/packet/reward", jsonObj, (res) => {
            // On code 0 the price is shown and the cooldown starts at online_config.interval.
            // used_times is raised locally, so the daily cap in OnClickOnlineRewardBtn applies
            // without reloading the config. Any other code or a request error shows the generic
            // toast.
            if (res != null && res["code"].ToInt() == 0)
            {
                
                GameCtrl.GetInstance().OpenReceiveCompleteUI(res["data"]["price"].ToString(),false);
                onlineRewardIntervalMask.gameObject.SetActive(true);
                onLineRewardIntervalTime = gameData.gameConfig.online_config.interval;
                InvokeRepeating("RefreshOnLineIntervalTime", 0, 1);
                gameData.gameConfig.online_config.used_times++;
            }
            else
            {
                GameMain.GetInstance().OpenToast();
            }
           
        }, (error) => {         
            GameMain.GetInstance().OpenToast();
        });
    }
    void RefreshOnLineIntervalTime()
    {
        onLineRewardIntervalTime--;
        // With an interval of 300, the first tick gives 299 and a fill of about 0.997; at 0 the
        // mask hides and the timer stops.
        onlineRewardIntervalMask.fillAmount = onLineRewardIntervalTime / (float)gameData.gameConfig.online_config.interval;
        onlineRewardIntervalText.text = Constant.FormatTime(onLineRewardIntervalTime);
        if (onLineRewardIntervalTime <= 0)
        {
            onlineRewardIntervalMask.gameObject.SetActive(false);
            CancelInvoke("RefreshOnLineIntervalTime");
        }


    }

    void OnClickStealEggBtn()
    {
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jsonObj.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        // On code 0 the whole reply goes to FriendManager before the friend screen opens; any
        // other outcome shows the generic toast.
        MySentManager.GetInstance().PostRequest("game/egg/friends", jsonObj, (res) => {
            if (res!=null&&res["code"].ToInt()==0)
            {
                FriendManager.GetInstance().InitFriend(res);
                GameCtrl.GetInstance().OpenFriendUI();
            }
            else
            {
                GameMain.GetInstance().OpenToast();
            }
            
       }, (error) => {
           GameMain.GetInstance().OpenToast();
       });
    }

    void OnClickReceiveBtn()
    {
        // Counts presses like OnClickAccelerateBtn, but on receiveSlider, and what it pays depends
        // on CurPopup.acc_tips_state.
        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeManualAcc))
        {
            TDManager.GetInstance().isParttakeManualAcc = 1;
            PlayerPrefs.SetInt("isParttakeManualAcc", TDManager.GetInstance().isParttakeManualAcc);

            MySentManager.GetInstance().reportAppLog("parttake_manualAcc");
        }
        Vector3 pos= accelerateEnergyPos.GetComponent<Transform>().position;
        EffectsManager.GetInstance().PlayEnergyReleaseAni(pos);
        receiveSlider.gameObject.SetActive(true);

        // Cancelling the pending hide keeps the bar up for five seconds after the latest press.
        LeanTween.cancel(receiveSlider.gameObject);//取消任务
        LeanTween.delayedCall(receiveSlider.gameObject, 5, () => { receiveSlider.gameObject.SetActive(false); });//5秒后执行 执行方法				

        // A short pop: up to 1.2 times in 0.05 seconds, then back to normal size in 0.1 seconds.
        LeanTween.scale(receiveBtn.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(receiveBtn.gameObject, Vector3.one, 0.1f).setOnComplete(() =>
            {

            });
        });

        // The count is saved to PlayerPrefs on every press.
        AccelerateManager.GetInstance().manual_add_energy_value += 1;
        PlayerPrefs.SetInt("manual_add_energy_value", AccelerateManager.GetInstance().manual_add_energy_value);
        receiveSlider.size = AccelerateManager.GetInstance().manual_add_energy_value / 8f;

        // At the random press count, state 3 shows an interstitial ad and returns, which skips the
        // full-bar check and SetTimeDown for this press. State 2 pays CurPopupReward.reward at
        // once, but only on the player's own home. Any other state opens the tips screen.
        if (AccelerateManager.GetInstance().manual_add_energy_value == AccelerateManager.GetInstance().manual_random_value)
        {
            int state = 0;
            if (AccelerateManager.GetInstance().CurPopup != null)
                state = AccelerateManager.GetInstance().CurPopup.acc_tips_state;

            if (state == 3)
            {
                MySentManager.GetInstance().ShowInsterAd("");
                return;
            }
            else if(state == 2)
            {
                if(GameMain.GetInstance().isSelfHome)
                {
                    int reward = AccelerateManager.GetInstance().CurPopupReward.reward;
                    EffectsManager.GetInstance().PlayFlyEggOrCoin(energyFlyObj.transform.position, true, () =>
                    {
                        GameMain.GetInstance().PlayCoinNumTextJumpAnimation(reward, () =>
                        {
                        });
                        EffectsManager.GetInstance().PlayAddCoinTextEffect(reward, null);
                    });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(receiveSlider.gameObject.transform, AccelerateManager.GetInstance().CurPopupReward.reward, null);
                    // Only the local total_packet changes; redpacketText is not refreshed here.
                    GameMain.GetInstance().GetGameData().config.total_packet += reward;
                }
            }
            else
            {
                GameCtrl.GetInstance().OpenAccelerateTipsUI(AccelerateManager.GetInstance().CurPopupReward);
            }
        }


        // The eighth press gives 8 / 8 = 1, so the round closes and the count restarts at 0.
        // Unless acc_tips_state is 1, SentMsg runs and all UI refreshes. The reward is paid here
        // only when the state is neither 1 nor 2, since state 2 already paid at the random count.
        // When CurPopup is null, neither step runs.
        if (receiveSlider.size == 1f)
        {
            receiveSlider.size = 0;
            AccelerateManager.GetInstance().manual_add_energy_value = 0;
            if (AccelerateManager.GetInstance().CurPopup != null && AccelerateManager.GetInstance().CurPopup.acc_tips_state != 1)
            {
                AccelerateManager.GetInstance().SentMsg();
                GameMain.GetInstance().RefreshAllUI();
            }
            if (AccelerateManager.GetInstance().CurPopup != null && AccelerateManager.GetInstance().CurPopup.acc_tips_state != 1 && AccelerateManager.GetInstance().CurPopup.acc_tips_state != 2 && GameMain.GetInstance().isSelfHome)
            {
                int reward = AccelerateManager.GetInstance().CurPopupReward.reward;
                EffectsManager.GetInstance().PlayFlyEggOrCoin(energyFlyObj.transform.position, true, () =>
                {
                    GameMain.GetInstance().PlayCoinNumTextJumpAnimation(reward, () =>
                    {
                    });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(reward, null);
                });
                EffectsManager.GetInstance().PlayAddCoinTextEffect(receiveSlider.gameObject.transform, AccelerateManager.GetInstance().CurPopupReward.reward, null);
                GameMain.GetInstance().GetGameData().config.total_packet += reward;
            }
            // Completed rounds feed StartTimeDown, which hides the hand once they exceed the
            // finger_tap count.
            GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times++;
            AccelerateManager.GetInstance().InitPopupReward(false);
            MySentManager.GetInstance().reportAppLog("complete_manualAcc");
        }
        // Every press that gets this far hides the hand and restarts its 60-second wait.
        SetTimeDown();
    }
    void OnClickAccelerateBtn()
    {
        // Accelerating is refused while an egg is laid.
        if (gameData.config.is_layed)
        {
            GameCtrl.GetInstance().OpenToastUI("清理完所有格子才能下蛋!!!", "");
            return;
        }



        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeManualAcc))
        {
            TDManager.GetInstance().isParttakeManualAcc = 1;
            PlayerPrefs.SetInt("isParttakeManualAcc", TDManager.GetInstance().isParttakeManualAcc);
            MySentManager.GetInstance().reportAppLog("parttake_manualAcc");
        }

        Vector3 pos = accelerateEnergyPos.GetComponent<Transform>().position;
        EffectsManager.GetInstance().PlayEnergyReleaseAni(pos);
        manualaccelerateslider.gameObject.SetActive(true);

        LeanTween.cancel(manualaccelerateslider.gameObject);//取消任务
        LeanTween.delayedCall(manualaccelerateslider.gameObject, 5, () => { manualaccelerateslider.gameObject.SetActive(false); });//5秒后执行 执行方法				

        LeanTween.scale(accelerateBtn.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(accelerateBtn.gameObject, Vector3.one, 0.1f).setOnComplete(() =>
            {

            });
        });

        AccelerateManager.GetInstance().manual_add_energy_value += 1;
        PlayerPrefs.SetInt("manual_add_energy_value", AccelerateManager.GetInstance().manual_add_energy_value);
        manualaccelerateslider.size = AccelerateManager.GetInstance().manual_add_energy_value / 8f;

        // At the random press count the tips screen opens with CurEggAccelerateRewards; unlike the
        // receive path, counting carries on in the same press.
        if (AccelerateManager.GetInstance().manual_add_energy_value == AccelerateManager.GetInstance().manual_random_value)
        {
            GameCtrl.GetInstance().OpenAccelerateTipsUI(AccelerateManager.GetInstance().CurEggAccelerateRewards);
        }
        if (manualaccelerateslider.size == 1f)
        {
            manualaccelerateslider.size = 0;
            AccelerateManager.GetInstance().manual_add_energy_value = 0;
            // The integer Random.Range excludes its upper bound, so the next tip count is 2 to 7,
            // always before the bar fills; it is saved to PlayerPrefs.
            AccelerateManager.GetInstance().manual_random_value = UnityEngine.Random.Range(2, 8);
            PlayerPrefs.SetInt("manual_random_value", AccelerateManager.GetInstance().manual_random_value);
            if (AccelerateManager.GetInstance().CurEggAccelerateRewards.acc_tips_state != 2)
            {
                // The growth cut is egg_grow_time / manual_add_energy_total_value, rounded: 3600 /
                // 8 gives 450 seconds off the current egg.
                accelerateTime = Mathf.RoundToInt(gameData.config.egg_grow_time / AccelerateManager.GetInstance().manual_add_energy_total_value);
                gameData.config.egg_now_grow_time -= accelerateTime;
                AccelerateManager.GetInstance().SentMsg(accelerateTime);
                GameCtrl.GetInstance().accelerateUI.RefreshGrowTime();
                // The energy flight plays only while growth time remains.
                if (gameData.config.egg_now_grow_time != 0)
                    MoveEnergySlider();
            }
            else
            {
                // In state 2 no time is cut; the cooldown countdown starts instead, resumed from
                // the saved remaining time.
                accelerateIntervalMask.gameObject.SetActive(true);
                accelerateIntervalTime = AccelerateManager.GetInstance().manual_add_energy_interval_now_time;
                InvokeRepeating("SetAccelerateCountDownText", 0, 1);
            }
            GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times++;
            MySentManager.GetInstance().reportAppLog("complete_manualAcc");
        }
    }

    void MoveEnergySlider()
    {
        // Each flight starts from the same fixed local point.
        energyFlyObj.transform.localPosition = new Vector3(370.5f, -536.8f, 0);
        Vector3 posStart = energyFlyObj.transform.position;
        Vector3 scaleStart= energyFlyObj.transform.localScale;
      
        EffectsManager.GetInstance().MoveToAccelerateSlider(scaleStart,posStart,() => { });
        
        // A pending SliderRun is cancelled, and LaySliderRun applies the move at once with
        // duration 0 using the current accelerateTime, before a new SliderRun is scheduled 1.5
        // seconds out.
        if (IsInvoking("SliderRun"))
        {
            CancelInvoke("SliderRun");
            LaySliderRun();
        }
        Invoke("SliderRun", 1.5f);
    }

    /// <summary>
    /// The caller supplies the seconds removed; this overload schedules SliderRun after 1 second
    /// without checking for a pending one.
    /// </summary>
    public void MoveEnergySlider(int acceleTime)
    {
        accelerateTime = acceleTime;
        energyFlyObj.transform.localPosition = new Vector3(370.5f, -536.8f, 0);
        Vector3 posStart = energyFlyObj.transform.position;
        Vector3 scaleStart = energyFlyObj.transform.localScale;

        EffectsManager.GetInstance().MoveToAccelerateSlider(scaleStart, posStart, () => { });
        Invoke("SliderRun", 1f);
    }
    void SliderRun()
    {
        energyFlyObj.SetActive(false);
        // Moves the bar by the share of total growth removed: 450 of 3600 seconds gives 0.125,
        // animated over 1 second.
        GameMain.GetInstance().EnergySliderRun((1f / GameMain.GetInstance().GetGameData().config.egg_grow_time) * accelerateTime, 1f);
        // Also clears any other SliderRun still pending.
        CancelInvoke("SliderRun");
    }
    void LaySliderRun()
    {
        energyFlyObj.SetActive(false);
        GameMain.GetInstance().EnergySliderRun((1f / GameMain.GetInstance().GetGameData().config.egg_grow_time) * accelerateTime, 0);
    }

    void OnClickSignInBtn()
    {
        GameCtrl.GetInstance().OpenSignInUI();
    }

    void OnClickTurntableBtn()
    {
        GameCtrl.GetInstance().OpenLuckyTurntableUI();
    }

    void OnClickClockInBtn()
    {
        // Only the token is sent; on failure a toast shows.
        JSONObject jsonObj = new JSONObject();
        jsonObj.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        // RequestUtils hands on the data node of a code-0 reply; anything else is a failure.
        RequestUtils.Request("game/carve/info", jsonObj, (data) => {
            // The data node is parsed with JsonUtility into ClockInData, and InitData runs before
            // the clock-in screen opens.
            ClockInManager.GetInstance().clockInData = JsonUtility.FromJson<ClockInData>(data.ToString());
            ClockInManager.GetInstance().InitData();
            GameCtrl.GetInstance().OpenClockInUI();
        }, (errorCode, err) => { GameCtrl.GetInstance().OpenToastUI("获取打卡信息失败!!!", ""); });
        
    }

    /// <summary>
    /// Loops forever through its own completion callbacks: each cycle grows to 1.2 times over 1
    /// second and shrinks back over 1 second. The cancel first stops an older loop.
    /// </summary>
    void PlayFingerAnimation()
    {
        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayFingerAnimation();
            });
        });
    }

    void OnClickHenHouseBtn()
    {
        GameCtrl.GetInstance().OpenHenHouseUI();
    }

    void OnClickPiggyBankUI()
    {
        GameCtrl.GetInstance().OpenPiggyBankUI();
    }
    /// <summary>
    /// 设置气泡时间
    /// </summary>
    /// <param name="obj"></param>
    void SetBubble(object obj=null)
    {
        // A later reset replaces the bubbles and the timer of an earlier one.
        bubbleList.Clear();
        CancelInvoke("RefreshBubbleTime");
        int bubbleCount = 0;
        // The bubble count is the smaller of the slot count and today's remaining bubbles. With 3
        // slots, day_times 10 and used_times 2, it is 3; with used_times 9, it is 1. With none
        // remaining, the loop does not run.
        if (gameData.gameConfig.bubble_config.day_times>gameData.gameConfig.bubble_config.used_times+ bubbleArr.Length)
        {
            bubbleCount = bubbleArr.Length;
        }
        else
        {
            bubbleCount = gameData.gameConfig.bubble_config.day_times-gameData.gameConfig.bubble_config.used_times;
        }
        for (int i = 0; i < bubbleCount; i++)
        {
            if (gameData.gameConfig.bubble_config.used_times >= gameData.gameConfig.bubble_config.day_times)
                break;
            GameData.Bubble bubble=new GameData.Bubble();
            bubble.index = i;
            // Each start time comes from list[used_times + i], so the list must reach at least
            // used_times + bubbleCount - 1.
            bubble.downtime = gameData.gameConfig.bubble_config.list[gameData.gameConfig.bubble_config.used_times + i];
            bubbleList.Add(bubble);
        }


        // A one-second tick that RefreshBubbleTime uses to count down every entry in bubbleList.
        InvokeRepeating("RefreshBubbleTime", 0,1);
    }

    /// <summary>
    /// Called when a bubble is claimed. Each bubble keeps the index of its slot in bubbleArr, so a
    /// bubble removed near the daily cap leaves the other slots' countdowns where they are.
    /// </summary>
    public void SetBubbleTime(RandomRewardBtn clickedBubble)
    {
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (clickedBubble== bubbleArr[i])
            {
                // With 3 slots, day_times 10 and used_times 4, 10 >= 7 holds, so the clicked slot
                // restarts from list[6]. Otherwise its entry is removed and the finger is hidden.
                if (gameData.gameConfig.bubble_config.day_times>=gameData.gameConfig.bubble_config.used_times+ bubbleArr.Length)
                {
                    // bubbleList[i] is read by slot number, so this assumes the list still holds
                    // every slot in order, as SetBubble builds it when all slots are due.
                    bubbleList[i].downtime = gameData.gameConfig.bubble_config.list[gameData.gameConfig.bubble_config.used_times + 2];
                }
                else
                {
                    bubbleList.RemoveAll(b => b.index == i);
                    GameMain.GetInstance().FingerShowOrHide(false);
                }
            }
        }
    }
    /// <summary>
    /// 更新气泡倒计时
    /// </summary>
    void RefreshBubbleTime()
    {
        // Ticks are skipped only while every slot is visible. A bubble shows once its time reaches
        // 0, unless isApprove is set, and its time keeps falling after that.
        if (!IsAllShowBubble())
        {
            if (gameData.gameConfig.bubble_config.day_times >= gameData.gameConfig.bubble_config.used_times)
            {
                for (int i = 0; i < bubbleList.Count; i++)
                {
                    bubbleList[i].downtime--;
                    if (bubbleList[i].downtime <= 0&&!GameMain.GetInstance().isApprove)
                    {
                        bubbleArr[bubbleList[i].index].gameObject.SetActive(true);
                    }
                }
            }
          
        }
    }

    /// <summary>
    /// 气泡播放摇摆动画
    /// </summary>
    void BubblePlayAnimation()
    {
        LeanTween.delayedCall(2.5f, () => {
                // The integer Random.Range excludes its upper bound, so any slot can be picked; an
                // empty array plays nothing.
                if (bubbleArr.Length > 0)
                {
                        Constant.StartSwayAnimation(bubbleArr[UnityEngine.Random.Range(0, bubbleArr.Length)].gameObject);
                    
                }
                    
        }).setRepeat(-1);
    }
    /// <summary>
    /// 返回显示的气泡
    /// </summary>
    public int GetShowBubbleRedPacketIndex()
    {
        // Returns the first visible slot, or bubbleArr.Length when none is visible: 3 for three
        // hidden slots.
        int index = bubbleArr.Length;
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (bubbleArr[i].gameObject.activeSelf)
            {
                index = i;
                break;
            }
        }
        return index;
    }
    bool IsAllShowBubble()
    {
        // An empty bubbleArr counts as all shown, so RefreshBubbleTime then does nothing.
        bool isAllShow = true;
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (!bubbleArr[i].gameObject.activeSelf)
            {
                isAllShow = false;
                break;
            }
        }
        return isAllShow;
    }
}
