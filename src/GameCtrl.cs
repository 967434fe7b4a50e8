/*
 * Finds every screen panel under the main canvas, holds a reference to each, and shows or hides
 * them on request. It also keeps a string-keyed table of callbacks. Init must run before any other
 * member: it sets the static instance that GetInstance and the nested Handlers rely on, and it
 * records most panels in a list that HasOpenSomeUI scans. The four bottom-bar tabs share
 * currentMenuStatus and the isMenuMove flag. Opening a tab sets the status, then MenuMove slides
 * the shared page group with LeanTween and clears the flag when the slide completes. Interstitial
 * and flow ad calls go through MySentManager, with at most one delayed interstitial pending at a
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
/// <summary>
/// One component is meant to drive the whole UI: GetInstance returns whichever GameCtrl last ran
/// Init.
/// </summary>
public class GameCtrl : MonoBehaviour
{

    [HideInInspector]
    public GameObject mainUIGroup, gameMenuUI, mainUI, stealUI, withdrawUI, taskUI,  eggCollectUI;
    [HideInInspector]
    public AccelerateUI accelerateUI;

   

    [HideInInspector]
    public GameObject howToPlayUI, withdrawalsRecordUI, taskSpecialUI, receiveUI, protectionGuidelinesUI, accountCancellationUI;
    [HideInInspector]
    public GameObject wXLoadingUI, userAgreementUI, privacyPolicyUI, signinUI, luckyTurntableUI, turntableCompleteUI,
    turntableRecordUI, turntableHelpUI, turntableResetUI, versionUpdateUI;
    [HideInInspector]
    public FriendUI friendUI;
    
   

    [HideInInspector]
    GameObject settingUI;
    [HideInInspector]
    public GameObject loadingUI;
    GameObject successUI, failUI;
    [HideInInspector]
    public GameObject errorInfoUI;
    [HideInInspector]
    public GameObject receiveCompleteUI, buyPropUI,inviteUI,inviteRecordUI,inviteHelpUI,shareUI;

    [HideInInspector]
    public GameObject lowBar;

    [HideInInspector]
    public RedPacketUI  redPacketUI;
    [HideInInspector]
    public AccelerateTipsUI accelerateTipsUI;
    [HideInInspector]
    public GameObject clockInUI, redpacketGratefulUI, guideMask, henHouseUI, piggyBankUI;

    [HideInInspector]
    public GameObject certificationUI;
    /// <summary>
    /// Assigned only in Init, so GetInstance returns null before then, and every static Handlers
    /// method would then throw on the dictionary access.
    /// </summary>
    static GameCtrl instance;
    /// <summary>
    /// Panels whose own active flag HasOpenSomeUI checks. It includes loadingUI and lowBar, but not
    /// gameMenuUI, friendUI or withdrawUI.
    /// </summary>
    List<GameObject> someUIList = new List<GameObject>();
    /// <summary>
    /// Keys are unique. AddStaticListener checks for an existing key first, so Dictionary.Add never
    /// sees a duplicate from that path.
    /// </summary>
    public Dictionary<String, Handlers> eventDictionary = new Dictionary<string, GameCtrl.Handlers>();
    /// <summary>
    /// Each tab button swaps between its "choose" sprite when its tab opens and its "normal" sprite
    /// when it closes. stealEggBtn is the button for the friend tab (status 2).
    /// </summary>
    public Image homePageBtn, taskBtn, withdrwaBtn, stealEggBtn;
    public Sprite homepagechoose, homepagenormal, stealeggbtnchoose, stealeggbtnnormal, taskbtnchoose, taskbtnnormal, withdrawchoose,
    withdrawnormal;


    [HideInInspector]
    public int currentMenuStatus; //0 首页菜单 1 任务菜单 2 好友菜单 3 提现菜单

    public GameObject toastUIPrf;
    /// <summary>
    /// Slide duration in seconds for MenuMove. NonSerialized keeps the inspector from overriding
    /// the value set here.
    /// </summary>
    [System.NonSerialized]
    float moveTime = 0.3f;
    [NonSerialized]
    float screenWidth = 1080f;

    public static GameCtrl GetInstance()
    {
        return instance;
    }


    /// <summary>
    /// Every Find path must exist. A missing child makes Find return null, and the following
    /// .gameObject or GetComponent call then throws, which stops the rest of Init. Button listeners
    /// are added here, so calling Init twice would register each one twice.
    /// </summary>
    public void Init()
    {

        instance = this;


        // UI
        mainUIGroup = GameMain.GetInstance().mainCanvas.transform.Find("MainUIGroup").gameObject;
        gameMenuUI = mainUIGroup.transform.Find("GameMenu").gameObject;
        friendUI = mainUIGroup.transform.Find("FriendUI").GetComponent<FriendUI>();
        withdrawUI = mainUIGroup.transform.Find("WithdrawUI").gameObject;

        loadingUI = GameMain.GetInstance().mainCanvas.transform.Find("LoadingUI").gameObject;
        someUIList.Add(loadingUI);
        lowBar = GameMain.GetInstance().mainCanvas.transform.Find("lowBar").gameObject;
        someUIList.Add(lowBar);
        mainUI = gameMenuUI.transform.Find("MainUI").gameObject;
        someUIList.Add(mainUI);
        stealUI = gameMenuUI.transform.Find("StealUI").gameObject;
        someUIList.Add(stealUI);
       eggCollectUI = GameMain.GetInstance().mainCanvas.transform.Find("EggCollectUI").gameObject;
        someUIList.Add(eggCollectUI);

        // A nested path: the component sits on "accelerateLayEgg" under "chicken" inside GameMenu.
        accelerateUI = gameMenuUI.transform.Find("chicken/accelerateLayEgg").GetComponent<AccelerateUI>();
        someUIList.Add(accelerateUI.gameObject);
        luckyTurntableUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableUI").gameObject;
        someUIList.Add(luckyTurntableUI);

        certificationUI = GameMain.GetInstance().mainCanvas.transform.Find("CertificationUI").gameObject;
        someUIList.Add(certificationUI);



        wXLoadingUI = GameMain.GetInstance().mainCanvas.transform.Find("WXLoadingUI").gameObject;
        someUIList.Add(wXLoadingUI);
        wXLoadingUI.transform.Find("wxLoginBtn").GetComponent<Button>().onClick.AddListener(() => MySentManager.GetInstance().LoginWX());

        redPacketUI = GameMain.GetInstance().mainCanvas.transform.Find("RedPacketUI").GetComponent<RedPacketUI>();
        someUIList.Add(redPacketUI.gameObject);

        redpacketGratefulUI = GameMain.GetInstance().mainCanvas.transform.Find("RedPackeGratefultUI").gameObject;
        someUIList.Add(redpacketGratefulUI.gameObject);

        versionUpdateUI = GameMain.GetInstance().mainCanvas.transform.Find("UpdateVersionUI").gameObject;
        someUIList.Add(versionUpdateUI);

        receiveCompleteUI = GameMain.GetInstance().mainCanvas.transform.Find("ReceiveCompleteUI").gameObject;
        someUIList.Add(receiveCompleteUI);

        guideMask = GameMain.GetInstance().mainCanvas.transform.Find("GuideMask").gameObject;
        someUIList.Add(guideMask);

        clockInUI = GameMain.GetInstance().mainCanvas.transform.Find("ClockInUI").gameObject;
        someUIList.Add(clockInUI);

        accelerateTipsUI = GameMain.GetInstance().mainCanvas.transform.Find("AccelerateTipsUI").GetComponent<AccelerateTipsUI>();
        someUIList.Add(accelerateTipsUI.gameObject);

        privacyPolicyUI = GameMain.GetInstance().mainCanvas.transform.Find("PrivacyPolicyUI").gameObject;
        someUIList.Add(privacyPolicyUI);

        userAgreementUI = GameMain.GetInstance().mainCanvas.transform.Find("UserAgreementUI").gameObject;
        someUIList.Add(userAgreementUI);
        userAgreementUI.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(CloseUserAgreementUI);

        henHouseUI = GameMain.GetInstance().mainCanvas.transform.Find("HenhouseUI").gameObject;
        someUIList.Add(henHouseUI);

        piggyBankUI = GameMain.GetInstance().mainCanvas.transform.Find("PiggyBankUI").gameObject;
        someUIList.Add(piggyBankUI);

        withdrawalsRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("WithdrawalsRecordUI").gameObject;
        someUIList.Add(withdrawalsRecordUI);
        withdrawalsRecordUI.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(CloseWithdrawalsRecordUI);

        signinUI = GameMain.GetInstance().mainCanvas.transform.Find("SignInUI").gameObject;
        someUIList.Add(signinUI);

        taskUI = GameMain.GetInstance().mainCanvas.transform.Find("TaskUI").gameObject;
        someUIList.Add(taskUI);

        taskSpecialUI = GameMain.GetInstance().mainCanvas.transform.Find("TaskSpecialUI").gameObject;
        someUIList.Add(taskSpecialUI);

        inviteUI = GameMain.GetInstance().mainCanvas.transform.Find("InviteUI").gameObject;
        someUIList.Add(inviteUI);

        inviteRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("InviteRecordUI").gameObject;
        someUIList.Add(inviteRecordUI);

        inviteHelpUI = GameMain.GetInstance().mainCanvas.transform.Find("InviteHelpUI").gameObject;
        someUIList.Add(inviteHelpUI);

        shareUI = GameMain.GetInstance().mainCanvas.transform.Find("ShareUI").gameObject;
        someUIList.Add(shareUI);

        settingUI = GameMain.GetInstance().mainCanvas.transform.Find("SettingUI").gameObject;
        someUIList.Add(settingUI);

        accountCancellationUI = GameMain.GetInstance().mainCanvas.transform.Find("AccountCancellationUI").gameObject;
        someUIList.Add(accountCancellationUI);

        howToPlayUI = GameMain.GetInstance().mainCanvas.transform.Find("HowToPlayUI").gameObject;
        someUIList.Add(howToPlayUI);

        protectionGuidelinesUI = GameMain.GetInstance().mainCanvas.transform.Find("ProtectionGuidelinesUI").gameObject;
        someUIList.Add(protectionGuidelinesUI);

        receiveUI = GameMain.GetInstance().mainCanvas.transform.Find("ReceiveUI").gameObject;
        someUIList.Add(receiveUI);

        turntableCompleteUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableCompleteUI").gameObject;
        someUIList.Add(turntableCompleteUI);

        turntableRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableRecordUI").gameObject;
        someUIList.Add(turntableRecordUI);

        turntableHelpUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableHelpUI").gameObject;
        someUIList.Add(turntableHelpUI);

        turntableResetUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableResetUI").gameObject;
        someUIList.Add(turntableResetUI);

        successUI = GameMain.GetInstance().mainCanvas.transform.Find("SuccessUI").gameObject;
        someUIList.Add(successUI);

        failUI = GameMain.GetInstance().mainCanvas.transform.Find("FailUI").gameObject;
        someUIList.Add(failUI);
    }

    /// <summary>
    /// Data for the pending interstitial. ShowInsterAd reads these fields when the delayed call
    /// fires, so the most recent CheckShowInsterAD call supplies them.
    /// </summary>
    string pos;
    System.Action action;

    /// <summary>
    /// Only one pending interstitial is tracked. A second call before the delay fires replaces the
    /// pending one, its pos and action. The delay comes from Constant.GetCurInsterPaltformTime().
    /// </summary>
    public void CheckShowInsterAD(string pos = null, System.Action action = null)
    {
        this.pos = pos;
        this.action = action;

        // Invoke and CancelInvoke find the method by its string name at run time. Renaming
        // ShowInsterAd without updating these strings silently stops the ad and the cancel.
        CancelInvoke("ShowInsterAd");
        Invoke("ShowInsterAd", Constant.GetCurInsterPaltformTime());
    }

    /// <summary>
    /// With an empty or null pos, the ad is requested with no callback and the stored action never
    /// runs. Otherwise the callback runs the action, then may follow up with a flow ad.
    /// </summary>
    public void ShowInsterAd()
    {
        if (String.IsNullOrEmpty(pos))
        {
            MySentManager.GetInstance().ShowInsterAd("");
        }
        else
        {
            MySentManager.GetInstance().ShowInsterAd(pos, (res) =>
            {
                if (action != null)
                    action();

                // The flow ad follows only while the egg-collect or receive-complete panel is
                // still active. Both of their Close methods hide the flow ad and cancel any
                // pending interstitial.
                if (eggCollectUI.activeSelf || receiveCompleteUI.activeSelf)
                {
                    MySentManager.GetInstance().ShowFlowAd("");
                }
            });
        }

    }

    /// <summary>
    /// Only cancels an interstitial that is still waiting on its delay. An ad already handed to
    /// MySentManager is not touched by this method.
    /// </summary>
    public void HideInsterAd()
    {
        if (IsInvoking("ShowInsterAd"))
        {
            CancelInvoke("ShowInsterAd");
        }

    }

    /// <summary>
    /// Does nothing when show_instl is present but false, and only logs when the field is missing.
    /// Each call with a true flag registers one more listener on PLAY_INSTER_AD, and none is
    /// removed here.
    /// </summary>
    public static void CheckAddListenerInsterAD(JSONObject data, string pos)
    {
        if (data.HasField("show_instl"))
        {
            if (data["show_instl"].b)
            {
                EventBus.GetInstance().AddListener(EventDef.PLAY_INSTER_AD, (res) =>
                {
                    MySentManager.GetInstance().ShowInsterAd(pos);
                });
            }
        }
        else
        {
            Debug.Log("---------------CheckAddListenerInsterAD---no show_instl ");
        }
    }

    /// <summary>
    /// Returns on the first active panel and checks activeSelf, not activeInHierarchy. For example,
    /// stealUI counts as open while its own flag is on, even if its parent gameMenuUI is hidden.
    /// Since lowBar is in the list, the result is true whenever the bottom bar is shown.
    /// </summary>
    public bool HasOpenSomeUI()
    {
        foreach (GameObject go in someUIList)
        {
            if (go.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    public void OpenMainUI()
    {
        mainUI.SetActive(true);
    }

    public void CloseMainUI()
    {
        mainUI.SetActive(false);
    }

    public void OpenLowBar()
    {
        lowBar.SetActive(true);
    }

    public void CloseLowBar()
    {
        lowBar.SetActive(false);
    }



    /// <summary>
    /// Closes the tab named by currentMenuStatus. Any value outside 0 to 3 does nothing.
    /// </summary>
    void CloseCurrentMenu()
    {
        switch (currentMenuStatus)
        {
            case 0:
                CloseHomeUI();
                break;
            case 1:
                CloseTaskUI();
                break;
            case 2:
                CloseFriendUI();
                break;
            case 3:
                CloseWithdrawUI();
                break;
        }
    }

    /// <summary>
    /// Returns early when home is already current or a slide is running. The status must be set
    /// before MenuMove, because MenuMove's delayed switch reads it to pick the target offset.
    /// </summary>
    public void OpenHomeUI()
    {
        if (currentMenuStatus == 0)
            return;

        if (isMenuMove) return;
        StartShowMenuMove();
        gameMenuUI.SetActive(true);
        mainUI.SetActive(true);
        currentMenuStatus = 0;
        homePageBtn.sprite = homepagechoose;

        MenuMove();
    }

    public void CloseHomeUI()
    {
        gameMenuUI.SetActive(false);
        mainUI.SetActive(false);
        homePageBtn.sprite = homepagenormal;
    }

    /// <summary>
    /// FriendUI.InitData runs on every open, so its data refreshes each time the tab is entered
    /// rather than once.
    /// </summary>
    public void OpenFriendUI()
    {
        if (currentMenuStatus == 2)
            return;

        if (isMenuMove) return;
        StartShowMenuMove();

        friendUI.gameObject.SetActive(true);
        friendUI.InitData();
        currentMenuStatus = 2;

        stealEggBtn.sprite = stealeggbtnchoose;
        MenuMove();
    }

    public void CloseFriendUI()
    {
        friendUI.gameObject.SetActive(false);
        stealEggBtn.sprite = stealeggbtnnormal;

    }

    bool isMenuMove; // 动画移动中
    /// <summary>
    /// Set by the tab-opening methods before MenuMove. The only places that clear it are the three
    /// tween completion handlers in MenuMove, so every other tab change is refused until a slide
    /// finishes.
    /// </summary>
    void StartShowMenuMove()
    {
        isMenuMove = true;
    }

    void StopShowMenuMove()
    {
        isMenuMove = false;
    }

    public void OpenCerificationUI()
    {
        certificationUI.SetActive(true);
    }
    public void CloseCerificationUI()
    {
        certificationUI.SetActive(false);
    }

    /// <summary>
    /// The task page, which is not in the sliding group, is closed first. All three tab panels are
    /// switched on before the slide so that the neighbouring page is visible while the group moves.
    /// Each completion handler then hides the two panels that ended up off screen. Offsets are
    /// multiples of screenWidth: home sits at 0, friends at -1080 and withdraw at -2160.
    /// </summary>
    void MenuMove()
    {
        CloseTaskUI();
        gameMenuUI.gameObject.SetActive(true);
        friendUI.gameObject.SetActive(true);
        withdrawUI.gameObject.SetActive(true);

        // The switch runs when the 0.05 s delayed call fires. It uses currentMenuStatus as it is
        // at that moment, not as it was when MenuMove was called.
        LeanTween.delayedCall(0.05f, () =>
        {
            switch (currentMenuStatus)
            {
                case 0:
                    mainUIGroup.LeanMoveLocalX(0, moveTime).setOnComplete(() =>
                    {
                        CloseFriendUI();
                        CloseWithdrawUI();
                        StopShowMenuMove();
                    }).setEaseInOutSine();
                    break;
                case 2:
                    mainUIGroup.LeanMoveLocalX(-screenWidth, moveTime).setOnComplete(() =>
                    {
                        CloseHomeUI();
                        CloseWithdrawUI();
                        StopShowMenuMove();
                    }).setEaseInOutSine();
                    break;
                case 3:
                    mainUIGroup.LeanMoveLocalX(-screenWidth * 2, moveTime).setOnComplete(() =>
                    {
                        CloseHomeUI();
                        CloseFriendUI();
                        StopShowMenuMove();
                        // Only the withdraw slide triggers this extra guide step, after both other
                        // pages are hidden and the flag is cleared.
                        GameMain.GetInstance().GuideWithDrawMain();
                    }).setEaseInOutSine();
                    break;
                // Status 1 starts no tween, so isMenuMove is not cleared on this path. The task
                // tab opens through OpenTaskUI, which does not call MenuMove.
                case 1:
                    break;
            }

        });

    }



    /// <summary>
    /// The most recent toast instance, if any. OpenToastUI destroys it before creating the next
    /// one, so at most one toast made here exists at a time.
    /// </summary>
    GameObject laseToastUI;

    /// <summary>
    /// acc_tips_state picks the outcome. The Interstitial value shows an interstitial ad and no
    /// panel, NoInterface shows nothing, and any other value shows the panel with a flow ad.
    /// </summary>
    public void OpenAccelerateTipsUI(EggAccelerateRewards info)
    {

        if(info.acc_tips_state == (int)EnumClass.ManualAccelerateTipsType.Interstitial)
        { 
            MySentManager.GetInstance().ShowInsterAd("");
            return;
        } 
        else if(info.acc_tips_state == (int)EnumClass.ManualAccelerateTipsType.NoInterface)
        {
            return;
        }
        accelerateTipsUI.gameObject.SetActive(true);

        MySentManager.GetInstance().ShowFlowAd("");
        accelerateTipsUI.InitUI(info);
    }

    /// <summary>
    /// This overload skips the state check and always shows the panel and the flow ad.
    /// </summary>
    public void OpenAccelerateTipsUI(PopupReward popupReward)
    {
        accelerateTipsUI.gameObject.SetActive(true);

        accelerateTipsUI.InitUI(popupReward);
          MySentManager.GetInstance().ShowFlowAd("");
    }

    /// <summary>
    /// Hides the flow ad started by either Open overload.
    /// </summary>
    public void CloseAccelerateTipsUI()
    {
        accelerateTipsUI.gameObject.SetActive(false);
        MySentManager.GetInstance().HideFlowAd("");
    }

    public void OpenStealEggUI(FriendInfo friendInfo)
    {
        stealUI.SetActive(true);
        stealUI.GetComponent<StealUI>().InitInfo(friendInfo);
    }

    public void CloseStealEggUI()
    {
        stealUI.SetActive(false);
    }


    public void OpenSignInUI()
    {
        signinUI.SetActive(true);
    }
    public void CloseSignInUI()
    {
        signinUI.SetActive(false);
    }

    public void OpenVersionUpdateUI()
    {
        versionUpdateUI.SetActive(true);
    }
    public void CloseVersionUpdateUI()
    {
        versionUpdateUI.SetActive(false);
    }

    public void OpenClockInUI()
    {

        clockInUI.SetActive(true);
    }

    public void CloseClockInUI()
    {
        clockInUI.SetActive(false);
    }

    /// <summary>
    /// Besides the same guards as the other tabs, this returns while GameMain.isApprove is true, so
    /// the withdraw tab never opens in that mode.
    /// </summary>
    public void OpenWithdrawUI()
    {
        if (currentMenuStatus == 3)
            return;

        if (isMenuMove) return;

        if (GameMain.GetInstance().isApprove) return;

        StartShowMenuMove();

        withdrawUI.SetActive(true);
        currentMenuStatus = 3;
        withdrwaBtn.sprite = withdrawchoose;

        MenuMove();
    }
    public void CloseWithdrawUI()
    {
        withdrawUI.SetActive(false);
        withdrwaBtn.sprite = withdrawnormal;
    }



    /// <summary>
    /// Nothing happens, and the counter is left alone, while isApprove is true. Otherwise each call
    /// adds one to curRedPacketValue. For example, with redPacketValue 3, the first two calls show
    /// the normal packet. The third call reaches 3 and, if used_times is below the limit and
    /// IsCommon_xxxxx is false, shows the grateful panel and resets the counter to 0. If either
    /// condition fails at that point, the counter is not reset here and keeps rising past
    /// redPacketValue.
    /// </summary>
    public void OpenRedPacketUI(UIParams uiParams = null, EnumClass.GrowState growState = EnumClass.GrowState.SPACE, String nickName = null)
    {
        if (!GameMain.GetInstance().isApprove)
        {
            GameMain.GetInstance().curRedPacketValue++;

            if (GameMain.GetInstance().redPacketValue == GameMain.GetInstance().curRedPacketValue
            && GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times < GameMain.GetInstance().GetGameData().gameConfig.grateful_config.limit
            && !Constant.IsCommon_xxxxx())
            {
                redpacketGratefulUI.gameObject.SetActive(true);
                redpacketGratefulUI.GetComponent<RedPackeGratefulUI>().InitData(uiParams);
                GameMain.GetInstance().curRedPacketValue = 0;
            }
            else
            {
                redPacketUI.gameObject.SetActive(true);
                redPacketUI.InitData(uiParams, nickName);
            }
        }



    }



    /// <summary>
    /// Uses the same counter as the overload above, but its grateful branch activates the panel
    /// without passing it any data.
    /// </summary>
    public void OpenRedPacketUI(int index, System.Action action = null)
    {
        if (!GameMain.GetInstance().isApprove)
        {
            GameMain.GetInstance().curRedPacketValue++;

            if (GameMain.GetInstance().redPacketValue == GameMain.GetInstance().curRedPacketValue
            && GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times < GameMain.GetInstance().GetGameData().gameConfig.grateful_config.limit
            && !Constant.IsCommon_xxxxx())
            {
                redpacketGratefulUI.gameObject.SetActive(true);
                GameMain.GetInstance().curRedPacketValue = 0;
            }
            else
            {
                redPacketUI.gameObject.SetActive(true);
                redPacketUI.InitData(index, action);
            }
        }

    }

    public void CloseRedPacketUI()
    {
        redPacketUI.gameObject.SetActive(false);
    }


    public void CloseRedPakcetGratefulUI()
    {
        redpacketGratefulUI.gameObject.SetActive(false);
    }

    public void OpenSettingUI()
    {
        settingUI.SetActive(true);
    }

    public void CloseSettingUI()
    {
        settingUI.SetActive(false);
    }

    public void OpenPiggyBankUI()
    {
        piggyBankUI.SetActive(true);
    }

    public void ClosePiggyBankUI()
    {
        piggyBankUI.SetActive(false);
    }

    /// <summary>
    /// The panel is activated before InitUI, while several other panels below receive their data
    /// before SetActive. Keep each order as it is when changing a method.
    /// </summary>
    public void OpenHenHouseUI()
    {
        henHouseUI.SetActive(true);
        henHouseUI.GetComponent<HenHouseUI>().InitUI();
    }

      public void CloseHenHouseUI()
    {
        henHouseUI.SetActive(false);
    }

    // taskUI
    public void OpenTaskUI()
    {
        if (isMenuMove) return;
        // Must run before currentMenuStatus changes, since CloseCurrentMenu uses the old status to
        // find which tab to close.
        CloseCurrentMenu();

        taskUI.SetActive(true);
        currentMenuStatus = 1;


        taskBtn.sprite = taskbtnchoose;
    }

    public void CloseTaskUI()
    {
        taskUI.SetActive(false);
        taskBtn.sprite = taskbtnnormal;
    }

    public void OpenLoadingUI()
    {
        loadingUI.SetActive(true);
    }

    public void CloseLoadingUI()
    {
        loadingUI.SetActive(false);
    }

    public void OpenSuccessUI()
    {
        successUI.SetActive(true);
    }

    public void CloseSuccessUI()
    {
        successUI.SetActive(false);
    }

    public void OpenFailUI(JSONObject data)
    {

        failUI.SetActive(true);
    }

    public void CloseFailUI()
    {
        failUI.SetActive(false);
    }



    /// <summary>
    /// Reads the first Scrollbar found among the loading panel's children. Unity keeps
    /// Scrollbar.size within 0 to 1, so progress values outside that range are clamped when set.
    /// </summary>
    public float GetLoadingProgress()
    {
        return loadingUI.transform.GetComponentInChildren<Scrollbar>().size;
    }

    public void SetLoadingProgress(float progress)
    {
        loadingUI.transform.GetComponentInChildren<Scrollbar>().size = progress;
    }

    public void OpenLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(true);
    }

    public void CloseLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(false);
    }

    public void OpenTurntableCompleteUI(JSONObject rewardInfo, JSONObject plateItem)
    {
        turntableCompleteUI.GetComponent<TurntableCompleteUI>().Init(rewardInfo, plateItem);
        turntableCompleteUI.SetActive(true);
             MySentManager.GetInstance().ShowFlowAd("");
    }

    public void CloseTurntableCompleteUI()
    {
        turntableCompleteUI.SetActive(false);
         MySentManager.GetInstance().HideFlowAd("");
    }

    public void OpenTurntableRecordUI()
    {
        turntableRecordUI.SetActive(true);
    }

    public void CloseTurntableRecordUI()
    {
        turntableRecordUI.SetActive(false);
    }

    public void OpenTurntableHelpUI()
    {
        turntableHelpUI.SetActive(true);
    }
    public void CloseTurntableHelp()
    {
        turntableHelpUI.SetActive(false);
    }

    public void OpenTurntableResetUI(bool canReset)
    {
        turntableResetUI.GetComponent<TurntableResetUI>().Init(canReset);
        turntableResetUI.SetActive(true);
    }

    public void CloseTurntableResetUI()
    {
        turntableResetUI.SetActive(false);
    }

    public void OpenInviteUI()
    {
        inviteUI.SetActive(true);
    }

    public void CloseInviteUI()
    {
        inviteUI.SetActive(false);
    }

    public void OpenInviteRecordUI()
    {
        inviteRecordUI.SetActive(true);
    }

    public void CloseInviteRecordUI()
    {
        inviteRecordUI.SetActive(false);
    }

    public void OpenInviteHelpUI(string avatarUrl,string inviteUrl)
    {
        inviteHelpUI.GetComponent<InviteHelpUI>().Init(avatarUrl, inviteUrl);
        inviteHelpUI.SetActive(true);
    }

    public void CloseInviteHelpUI()
    {
        inviteHelpUI.SetActive(false);
    }

    public void OpenShareUI(string avatarUrl, string inviteUrl)
    {
        shareUI.GetComponent<ShareUI>().Init(avatarUrl, inviteUrl);
        shareUI.SetActive(true);
    }

        public void CloseShareUI()
    {
        shareUI.SetActive(false);
    }



    // 打开专属任务

    public void OpenTaskSpecialUI(JSONObject taskInfo)
    {
        if(GameMain.GetInstance().isApprove == true)
            return;
        
        taskSpecialUI.GetComponent<TaskSpecialUI>().Init(taskInfo);
        taskSpecialUI.SetActive(true);
    }

    public void CloseTaskSpecialUI()
    {
        taskSpecialUI.SetActive(false);
    }

    /// <summary>
    /// DestroyImmediate removes the previous toast within this call, so the old and new toasts
    /// never coexist on the canvas.
    /// </summary>
    public void OpenToastUI(String msg, String title = "")
    {
        if (laseToastUI != null)
        {
            UnityEngine.GameObject.DestroyImmediate(laseToastUI);
        }

        laseToastUI = GameObject.Instantiate(toastUIPrf, GameMain.GetInstance().mainCanvas.transform);
        laseToastUI.GetComponent<ToastUI>().Init(msg, title);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame. After that, laseToastUI compares equal to null
    /// through Unity's overloaded equality, so the next OpenToastUI skips its destroy step.
    /// </summary>
    public void CloseToastUI(GameObject toast)
    {
        Destroy(toast);
    }

    public void OpenReceiveCompleteUI(string price, bool isSpecial = false)
    {
        receiveCompleteUI.GetComponent<ReceiveCompleteUI>().Init(price, isSpecial);
        receiveCompleteUI.SetActive(true);
    }

    /// <summary>
    /// Also hides the flow ad and cancels a still-pending interstitial, so neither appears after
    /// the panel has closed.
    /// </summary>
    public void CloseReceiveCompleteUI()
    {
        receiveCompleteUI.SetActive(false);
        MySentManager.GetInstance().HideFlowAd("");
        HideInsterAd();
    }

    public void OpenBuyPropUI()
    {
        buyPropUI.SetActive(true);
    }

    public void CloseBuyPropUI()
    {
        buyPropUI.SetActive(false);
    }

    // 打开错误弹窗界面
    public void OpenErrorInfoUI(string msg)
    {
        errorInfoUI.SetActive(true);
    }

    // 关闭错误弹窗界面
    public void CloseErrorInfoUI()
    {
        errorInfoUI.SetActive(false);
    }

    // 打开 用户协议
    public void OpenUserAgreementUI()
    {
        userAgreementUI.SetActive(true);
    }

    // 关闭 用户协议

    public void CloseUserAgreementUI()
    {
        userAgreementUI.SetActive(false);
    }

     // 打开隐私协议
    public void OpenPrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(true);
    }

    // 关闭隐私协议

    public void ClosePrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(false);
    }

     public void OpenProtectionGuidelinesUI()
    {
         // Stores 1 under this PlayerPrefs key every time the panel opens, before it is shown.
         PlayerPrefs.SetInt("showdProtocol", 1);
         protectionGuidelinesUI.SetActive(true);
    }

    public void CloseProtectionGuidelinesUI()
    {
        protectionGuidelinesUI.SetActive(false);
    }
    //打开微信提交界面
    
    public void OpenWXLoadingUI()
    {
        wXLoadingUI.SetActive(true);
    }

    public void CloseWXLoadingUI()
    {
        wXLoadingUI.SetActive(false);
    }

    public void OpenAccelerateUI()
    {
        accelerateUI.gameObject.SetActive(true);
    }
      public void CloseAccelerateUI()
    {
        accelerateUI.gameObject.SetActive(false);
    }

    public void OpenEggCollectUI(UIParams uiParams = null, String nickName = null)
    {

        Debug.Log("--------------OpenEggCollectUI collectNum ");
        eggCollectUI.GetComponent<EggCollectUI>().Init(uiParams, nickName);
        eggCollectUI.SetActive(true);
    }

    public void CloseEggCollectUI()
    {
        eggCollectUI.SetActive(false);
        MySentManager.GetInstance().HideFlowAd("");
        HideInsterAd();
    }
    public void OpenReceiveUI(JSONObject jo,string uiType)
    {
        receiveUI.GetComponent<ReceiveUI>().Init(jo,uiType);
        receiveUI.SetActive(true);
        MySentManager.GetInstance().ShowFlowAd("");
    }
    
    public void CloseReceiveUI()
    {
        receiveUI.SetActive(false);
        MySentManager.GetInstance().HideFlowAd("");
    }

    // 如何玩

    public void OpenHowToPlayUI()
    {
        howToPlayUI.SetActive(true);
    }

    public void  CloseHowToPlayUI()
    {
        howToPlayUI.SetActive(false);
    }

    public void OpenWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.SetActive(true);
    }

    public void CloseWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.SetActive(false);
    }

    public void OpenAccountCancellationUI()
    {
        accountCancellationUI.SetActive(true);
    }

    public void CloseAccountCancellationUI()
    {
        accountCancellationUI.SetActive(false);
    }

    /// <summary>
    /// One entry in eventDictionary: optional success and fail callbacks plus the data and type
    /// they were registered with. The private key field is set only by AddStaticListener.
    /// </summary>
    public class Handlers
    {
        private String key;
        public JSONObject data;
        public String type;
        public System.Action<String> successCallback;
        public System.Action<String> failCallback;
        /// <summary>
        /// A null successCallback is skipped, so invoking an entry registered without callbacks
        /// does nothing.
        /// </summary>
        public void Invoke(String data)
        {
            if (successCallback != null)
            {
                successCallback(data);
            }
        }

        public void ErrorInvoke(String error)
        {
            if (failCallback != null)
            {
                failCallback(error);
            }
        }

        /// <summary>
        /// The callback runs before removal. If it registers the same key again, AddStaticListener
        /// finds the entry still present and returns, and the Remove that follows then deletes it.
        /// A missing key returns false, and a null key makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public static Boolean InvokeKeyAndRemove(String key, String data = null)
        {
            GameCtrl.Handlers handlers;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out handlers))
            {
                handlers.Invoke(data);
                GameCtrl.GetInstance().eventDictionary.Remove(key);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike InvokeKeyAndRemove, the entry stays registered, so the same key can fire any
        /// number of times until RemoveListener drops it.
        /// </summary>
        public static void InvokeKey(String key, String data = null)
        {
            GameCtrl.Handlers handlers;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out handlers))
            {
                handlers.Invoke(data);
            }
        }

        public static void RemoveListener(String key)
        {
            GameCtrl.GetInstance().eventDictionary.Remove(key);
        }


        /// <summary>
        /// The first registration for a key wins. A later call with the same key is ignored,
        /// including its new callbacks and data, until the key is removed.
        /// </summary>
        public static void AddStaticListener(String key, System.Action<String> successCb, System.Action<String> failCb = null, JSONObject data = null)
        {

            GameCtrl.Handlers handlers;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out handlers))
            {
                return;
            }

            handlers = new GameCtrl.Handlers();
            if (data != null)
            {
                handlers.data = data;
                // type is copied from the data's "type" field only when that field exists;
                // otherwise it stays null.
                if (data.HasField("type"))
                {
                    handlers.type = data["type"].str;
                }
            }

            handlers.key = key;
            handlers.successCallback = successCb;
            handlers.failCallback = failCb;

            GameCtrl.GetInstance().eventDictionary.Add(key, handlers);
        }
    }
}
