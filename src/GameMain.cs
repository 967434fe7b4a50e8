/*
 * Drives the main egg scene. Start posts a user visit, and its reply leads either to a
 * verification screen or to ad settings plus a client version check, then an optional Wx bind, the
 * loading screen and parallel requests for game config and tutorial status. Egg data, from the
 * server or from a bundled asset while the tutorial is unfinished, lands in gameData.config, and
 * RefreshGameData redraws the eggs or the accelerate view. A once-a-second TimeDown counts toward
 * a pointing finger, and an Invoke timer opens windfall red packets. EventBus listeners added in
 * Awake are removed in OnDestroy, and ReloadGame restarts the scene on several network errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 该控制会读取 json 数据，并根据数据生成对应等级的蛋
/// </summary>
public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Filled from Application.version in Awake; only code in this assembly can set it.
    /// </summary>
    public string Version
    {
        get;
        internal set;
    }

    public struct RedPacket
    {
        public int next_stage;
        public int type;
        public int reward_count;
        public int reward_times;
    }

    /// <summary>
    /// Horizontal anchored x positions for one row of items; lineN holds N positions, and
    /// GetLineArr maps a grid value of N+1 to lineN.
    /// </summary>
    float[] line1 = new float[] { -5.1f };
    float[] line2 = new float[] { -91.6f, 77.8f };
    float[] line3 = new float[] { -131, -5.1f, 121.5f };
    float[] line4 = new float[] { -158, -56, 47f, 148f };
    float[] line5 = new float[] { -173, -91f, -5.1f, 79.4f, 164f };
    float[] line6 = new float[] { -184.8f, -114.9f, -42.4f, 31.7f, 104f, 174.6f };

    /// <summary>
    /// Set in Awake, so GetInstance returns null before any Awake has run, and each later Awake
    /// overwrites it with the newest GameMain.
    /// </summary>
    private static GameMain instance;//唯一实例
    private Camera mainCamera;//场景主摄像头
    [HideInInspector]
    public Canvas mainCanvas;//主画布
    /// <summary>
    /// Shared state for the whole flow: playerInfo comes from the visit or bind reply, gameConfig
    /// from game/relateconfig, guideInfo from the tutorial status, and config from egg data.
    /// </summary>
    private GameData gameData = new GameData();
    private List<TaskInfo> itemList = new List<TaskInfo>();
    [HideInInspector]
    public GameObject gameMenu;
    public Text redPacketText;//拍照和自己点击奖励的数量
    public RectTransform[] lines;//苹果行的数组
    public Egg[] eggArray;//鸡蛋数组
    public GameObject eggArrObj;//鸡蛋父物体
    public Slider energySlider;//进度条

    public Text layProgressText;

    public GameObject accelerateLayEggObj;//加速产蛋按钮
    [HideInInspector]
    private List<Egg> ripeEggList = new List<Egg>();
    public GameObject hand;//新手引导点击手指
    public GameObject guideHand;//新手提现引导点击手指
    public Transform energyTrans;//果实动画的目标位置

    public GameObject chickenText;
    public GameObject effectsPool;//特效动画的目录
    public int eggCount;

    private MySentManager SentManager;

    [HideInInspector]
    public bool isCompleteNoviceGuide = false;//是否完成新手引导

    [HideInInspector]
    public bool isApprove = false;//是否是审核用户
    [HideInInspector]
    public int laytime;//剩余的下蛋时间

    private int refreshUINum;//刷新ui个数
    [HideInInspector]
    public bool isLogin;//是否登录
    [HideInInspector]
    public bool isGuideCallWith;//是否引导过提现 
    public GameObject accelerateVideoGuideBtn;//观看视频加速引导按钮
    public GameObject multipleGetRewardGuideBtn;//双倍领取奖励引导按钮
    public GameObject redPacketSureGuideBtn;//领取按钮引导按钮
    public GameObject randomStealEggBtns;//随机偷蛋按钮
    public GameObject btnCash;

    public bool isSafeUser;//安全认证

    public Animator animator;

    [HideInInspector]
    public bool isSelfHome = true;

    public Button flowCloseBtn;

    /// <summary>
    /// Set to the grateful_config interval whenever game config loads, and curRedPacketValue is
    /// reset to 0 at the same moment.
    /// </summary>
    public int redPacketValue;
    public int curRedPacketValue;

    public bool notiveIsPlay = false;//气泡计时器是否再跑

    /// <summary>
    /// Seconds left before the pointing finger shows; RefreshNoticePlay resets it to 5, TimeDown
    /// decrements it, and it only acts when it reaches exactly 0.
    /// </summary>
    private int noticeTime = 5;

    /// <summary>
    /// Seconds until the next windfall red packet, copied from gameConfig.windfall_config.interval
    /// each time the timer is armed.
    /// </summary>
    private int windFallTimeInterval = 0;
    [HideInInspector]
    public bool isClickVideo = false;
    /// <summary>
    /// Starts equal to ON_QUIT_TIME so that the first Escape press only shows the hint instead of
    /// quitting; see Update.
    /// </summary>
    private float quitTime = 2;
    private float ON_QUIT_TIME = 2;

    [HideInInspector]
    public int downTime;

    public GameObject chick;
    public Transform chickParent;

    public GameData GetGameData()
    {
        return gameData;
    }

    public static GameMain GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Order matters here: GameCtrl.Init runs before mainUI and stealUI are toggled through
    /// GameCtrl.GetInstance, and MySentManager.Init runs in Awake, before Start posts the first
    /// request.
    /// </summary>
    void Awake()
    {
        instance = this;
        mainCamera = Camera.main;
        mainCanvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
        gameMenu = mainCanvas.transform.Find("MainUIGroup/GameMenu").gameObject;
        // isApprove is forced on here. While it stays true, UserVisit sends a bare body,
        // RequsetAdConf sends version_code 1, uid and token are saved right after the visit, and
        // the windfall timer stays off.
        isApprove = true;
        Version = Application.version;
        mainCanvas.transform.Find("MainUIGroup/GameMenu/eggArray");
        isLogin = true;
        GetComponent<GameCtrl>().Init(); //控制器实例化
        AccelerateManager.GetInstance();//单例加速动画管理器
        CashDataManager.GetInstance();//单例现金管理器;
        TaskDataManager.GetInstance();//单例任务数据管理器
        TurntableDataManager.GetInstance();//单例转盘数据管理器
        AdController.GetInstance();//单例广告控制器
        SentManager = GameObject.Find("MySentManager").GetComponent<MySentManager>();
        SentManager.Init();
        GameCtrl.GetInstance().mainUI.SetActive(true);
        GameCtrl.GetInstance().stealUI.SetActive(false);
        // Each listener added here has a matching RemoveListener in OnDestroy; keep the two lists
        // in step when adding events.
        EventBus.GetInstance().AddListener(EventDef.LOAD_TASK_DATA_SUCCESS, OnLoadTaskDataSuccess); //任务数据刷新
        EventBus.GetInstance().AddListener(EventDef.REFRESH_ALL_UI, OnRefreshAllUI); //进入界面持续性刷新
        EventBus.GetInstance().AddListener("--refresh-lay-egg-state--", RefreshLayEggState);
        EventBus.GetInstance().AddListener("--reset-redpacket-time--", SetWindFallTimeInterval);
        EventBus.GetInstance().AddListener("--notice-is-play--", RefreshNoticePlay);
        flowCloseBtn.onClick.AddListener(OnClickFlowCloseBtn);
        animator.GetComponent<Button>().onClick.AddListener(OnClickChick);
        // Unity logging is on only when Constant.IsBug returns true; otherwise Debug.Log output
        // from this class is silenced.
        if (Constant.IsBug())
        {
            Debug.unityLogger.logEnabled = true;
        }
        else
        {
            Debug.unityLogger.logEnabled = false;
        }
    }

    public void ShowFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(true);
        // Places the button at a fixed canvas-local offset each time it is shown.
        flowCloseBtn.transform.localPosition = new Vector3(515, -235);
    }

    public void HideFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(false);
    }

    void OnClickFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(false);
        AdController.GetInstance().flowAd.DestroyFlowAd();
    }

    /// <summary>
    /// Shows how much of egg_grow_time has passed: 1 minus remaining over total, times 100, with
    /// the {0:0} format dropping decimals. A remaining time of zero or less shows 100% and skips
    /// the division.
    /// </summary>
    public void RefreshLayProgress()
    {
        if (gameData.config.egg_now_grow_time <= 0)
        {
            layProgressText.text = 100 + "%";
        }
        else
        {
            layProgressText.text = string.Format("{0:0}", ((1 - gameData.config.egg_now_grow_time / gameData.config.egg_grow_time) * 100)) + "%";
        }
    }

    /// <summary>
    /// Handler for the --refresh-lay-egg-state-- event, which HideLoadingUI emits; the argument is
    /// ignored and the two views are toggled from is_layed.
    /// </summary>
    void RefreshLayEggState(object obj)
    {
        if (gameData.config.is_layed)
        {
            accelerateLayEggObj.SetActive(false);
            eggArrObj.SetActive(true);
        }
        else
        {
            accelerateLayEggObj.SetActive(true);
            eggArrObj.SetActive(false);
        }
    }

    void Start()
    {
        // Time.timeScale is a global setting that carries across scene loads, including the reload
        // done by ReloadGame, so it is set back to 1 here.
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        // Shows the accelerate view and hides the eggs until egg data arrives and RefreshGameData
        // picks the real state.
        ShowOrHideChickenText(true);
        HelpUI.GetInstance();
        UserVisit();
        // The AudioCtrl prefab is instantiated only when no object tagged AudioCtrl is found.
        if (GameObject.FindGameObjectWithTag("AudioCtrl") == null) { Instantiate(Resources.Load<GameObject>("Prefabs/Audio/AudioCtrl")); }
        if (animator != null)
        {
            animator.Play("chick_eat");
        }
    }

    /// <summary>
    /// 用户访问鸭子树
    /// </summary>
    public void UserVisit()
    {
        JSONObject postData;
        // When isApprove is false the body starts from the shared base bean; otherwise it starts
        // empty and carries only the fields added below.
        if (!isApprove)
        {
            postData = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());
        }
        else
        {
            postData = new JSONObject();
        }
        postData.AddField("channel", "common");
        postData.AddField("app_id", "common");
        postData.AddField("td_device_id", Constant.GetDeviceId());
        postData.AddField("uid", PlayerPrefs.GetString("uid", ""));
        postData.AddField("token", PlayerPrefs.GetString("token", ""));
        // PlayerPrefs.GetInt returns 0 for a missing key, so a device that never bound Wx sends
        // the nogroup, noplan and noplatform placeholders.
        if (PlayerPrefs.GetInt("IsBindWx") == 0)
        {
            postData.AddField("group", "nogroup");
            postData.AddField("plan", "noplan");
            postData.AddField("platform", "noplatform");
        }
        else
        {
            postData.AddField("group", PlayerPrefs.GetString("group"));
            postData.AddField("plan", PlayerPrefs.GetString("plan"));
            postData.AddField("platform", PlayerPrefs.GetString("platform"));
        }

        MySentManager.GetInstance().PostRequest("user/visit", postData,
            OnCallBackVisitSuccess, (string error) =>
            {
                GameCtrl.GetInstance().OpenToastUI("网络链接不好，请重新进入", "");
                ReloadGame();
            });
    }

    public void OnClickChick()
    {
        if (animator != null)
        {
            animator.Play("chick_small");
        }
    }

    /// <summary>
    /// Appends one TaskInfo per element of a JSON array, reading name and reward.pay_ticket and
    /// starting each with taskState 0. Existing entries in itemList are kept, so parsing the same
    /// array twice duplicates them.
    /// </summary>
    public void ParseItemJson(string itemsJson)
    {
        JSONObject itemArray = new JSONObject(itemsJson);

        foreach (JSONObject itemInfo in itemArray.list)
        {
            TaskInfo tmpTaskInfo = new TaskInfo();
            tmpTaskInfo.taskTitle = itemInfo["name"].ToString();
            tmpTaskInfo.reward = itemInfo["reward"]["pay_ticket"].ToInt();
            tmpTaskInfo.taskState = 0;
            itemList.Add(tmpTaskInfo);
        }
    }

    /// <summary>
    /// A code of 0 stores playerInfo from data and continues; a missing or nonzero code reloads the
    /// scene. Players with is_verified 0 stop at the certification UI; otherwise the ad settings
    /// request and the version check go out together and finish independently.
    /// </summary>
    private void OnCallBackVisitSuccess(JSONObject reply)
    {
        if (reply.HasField("code") && reply["code"].ToInt() == 0)
        {
            gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(reply["data"].ToString());
            EventBus.GetInstance().Emit("--refresh-age-img--", null);
            TDManager.GetInstance();
            // With isApprove set, uid and token are saved at once, so the next UserVisit, which
            // reads them from PlayerPrefs, sends this session's values.
            if (isApprove)
            {
                PlayerPrefs.SetString("uid", GetGameData().playerInfo.uid);
                PlayerPrefs.SetString("token", GetGameData().playerInfo.token);
            }

            // Registered once however many visits succeed, and removed in OnDestroy.
            EventBus.GetInstance().AddOnceListener(EventDef.WX_LOGIN_SUCCESS, OnWXLoginSuccess);//微信登录成功回调
            FriendManager.GetInstance();
            if (gameData.playerInfo.is_verified == 0)//未完成人脸认证
            {
                GameCtrl.GetInstance().OpenCerificationUI();
            }
            else
            {
                RequsetAdConf();//请求获取广告开关
                ClientVersionCheck(); //客户端版本检查
            }
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("网络链接不好，请重新进入", "");
            ReloadGame();
        }
    }

    /// <summary>
    /// The device is marked as bound before the bind request returns, so the next UserVisit sends
    /// the saved group, plan and platform instead of the placeholders.
    /// </summary>
    private void OnWXLoginSuccess(object loginEvent)
    {
        PlayerPrefs.SetInt("IsBindWx", 1);
        if (GameCtrl.GetInstance().wXLoadingUI.gameObject.activeSelf)
        {
            GameCtrl.GetInstance().CloseWXLoadingUI();
        }
        // The event payload must be a JSONObject; the cast throws otherwise.
        BindWx((JSONObject)loginEvent);
    }

    /// <summary>
    /// 绑定微信
    /// </summary>
    /// <param name="json"></param>
    public void BindWx(JSONObject json)
    {
        Debug.Log("bindWx");
        GameData.WXLoginEvent data = JsonUtility.FromJson<GameData.WXLoginEvent>(json.ToString());
        //填充数据
        //填充 建立连接需要的内容数据
        JSONObject postData = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());

        postData.AddField("token", GetInstance().GetGameData().playerInfo.token);
        // uid is stored as a string but sent here as a number; int.Parse throws if it is not a
        // plain integer.
        postData.AddField("uid", int.Parse(GetGameData().playerInfo.uid));
        postData.AddField("code", data.code);
        postData.AddField("confirm", data.confirm);
        postData.AddField("wxkey", data.wxkey);
        // The base bean's ts field is dropped from this request.
        postData.RemoveField("ts");

        MySentManager.GetInstance().PostRequest("user/wx/bind", postData, AdConf, BindWxFail);
    }

    private void BindWxFail(string error)
    {
        GameCtrl.GetInstance().OpenToastUI("微信登录失败!!!", "");
    }

    /// <summary>
    /// 客户端版本检查
    /// </summary>
    public void ClientVersionCheck()
    {
        JSONObject postData = new JSONObject();
        postData.AddField("channel", "common");
        postData.AddField("token", GetGameData().playerInfo.token);

        MySentManager.GetInstance().PostRequest("client/version",
            postData, OnClientVersionCallBack,
            error =>
            {
                GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
            });
    }

    /// <summary>
    /// There are three outcomes. A newer version opens the forced update UI with the download URL.
    /// A device already bound to Wx goes straight to AdConf. Otherwise the Wx loading UI opens, and
    /// the flow waits for WX_LOGIN_SUCCESS, which OnWXLoginSuccess handles.
    /// </summary>
    private void OnClientVersionCallBack(JSONObject reply)
    {
        if (Constant.IsUpdate(reply["data"]["version_name"].ToString(), reply["data"]["app_version_code"].ToString()))
        {
            // ToString on a JSON string value keeps its surrounding double quotes, which the
            // Replace strips before the URL is stored.
            CoerceUpdate.DownLoadApkUrl = reply["data"]["download_url"].ToString().Replace("\"", "");
            GameCtrl.GetInstance().OpenVersionUpdateUI();
        }
        else
        {
            if (PlayerPrefs.GetInt("IsBindWx") == 1)
            {
                if (GameCtrl.GetInstance().wXLoadingUI.gameObject.activeSelf)
                {
                    GameCtrl.GetInstance().CloseWXLoadingUI();
                }
                AdConf();
            }
            else
            {
                GameCtrl.GetInstance().OpenWXLoadingUI();
            }
        }
    }

    /// <summary>
    /// Reached with the bind reply or with no argument from the version check. A reply with code 0
    /// replaces playerInfo; otherwise the playerInfo from the visit is kept. It then opens the
    /// loading screen, saves the session fields and starts loading game data.
    /// </summary>
    public void AdConf(JSONObject reply = null)
    {
        if (reply != null && reply.HasField("code") && reply["code"].ToInt() == 0)
        {
            gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(reply["data"].ToString());
        }
        GameCtrl.GetInstance().OpenLoadingUI();
        // The loading bar creeps from 0 to 1 over 5 seconds. SetAndroidConfig later cancels this
        // tween and runs the bar from its current value to 1 in 0.4 s, for example from 0.6 to 1.
        LeanTween.value(GameCtrl.GetInstance().loadingUI, 0f, 1f, 5f).setOnUpdate((float val) => { GameCtrl.GetInstance().SetLoadingProgress(val); });
        // UserVisit reads these keys back on the next start, including group, plan and platform
        // once IsBindWx is 1.
        PlayerPrefs.SetString("uid", GetGameData().playerInfo.uid);
        PlayerPrefs.SetString("token", GetGameData().playerInfo.token);
        PlayerPrefs.SetString("group", GetGameData().playerInfo.group);
        PlayerPrefs.SetString("plan", GetGameData().playerInfo.plan);
        PlayerPrefs.SetString("platform", GetGameData().playerInfo.platform);
        EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA, null);
        GetGuideAndConfig(null);//获取新手引导和蛋的数据
    }

    /// <summary>
    /// 请求获取广告开关
    /// </summary>
    public void RequsetAdConf()
    {
        JSONObject postData = new JSONObject();
        postData.AddField("token", GetGameData().playerInfo.token);
        postData.AddField("channel", "common");
        // version_code is the literal 1 while isApprove is set; otherwise it is copied from the
        // base bean as a string.
        if (isApprove)
        {
            postData.AddField("version_code", 1);
        }
        else
        {
            JSONObject reqbase = new JSONObject(MySentManager.GetInstance().GetReqBaseBean());
            postData.AddField("version_code", reqbase["version_code"].ToString());
        }

        MySentManager.GetInstance().PostRequest("ad/conf",
            postData,
            OnAdConfSuccess,
            error =>
            {
                GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
            });
    }

    private void OnAdConfSuccess(JSONObject reply)
    {
        AdSettings tmpSetting =
            JsonUtility.FromJson<AdSettings>(reply["data"].ToString());
        ADManager.GetInstance().SetAdSetting(tmpSetting);
    }

    /// <summary>
    /// 获取新手引导的信息
    /// </summary>
    /// <param name="obj"></param>
    public void GetGuideAndConfig(JSONObject obj)
    {
        JSONObject postData = new JSONObject();
        postData.AddField("token", GetGameData().playerInfo.token);
        postData.AddField("uid", GetGameData().playerInfo.uid);

        MySentManager.GetInstance().PostRequest("game/relateconfig",
            postData,
            LoadEggsConfigSuccessCallBack,
            error =>
            {
                GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
            });

        // Only this request reloads the scene on a network failure; the config request above just
        // shows a toast.
        MySentManager.GetInstance().PostRequest("user/tutorial/status",
            postData,
            LoadGuideConfigSuccess,
            error =>
            {
                GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
                ReloadGame();
            });
    }

    /// <summary>
    /// On code 0 it stores gameConfig, resets the grateful red packet counter, updates the receive
    /// button and emits --reset-redpacket-time--, so SetWindFallTimeInterval rearms with the
    /// fetched windfall interval.
    /// </summary>
    private void LoadEggsConfigSuccessCallBack(JSONObject reply)
    {
        if (reply.HasField("code") && reply["code"].ToInt() == 0)
        {
            gameData.gameConfig = JsonUtility.FromJson<GameData.GameConfig>(reply["data"].ToString());
            redPacketValue = gameData.gameConfig.grateful_config.interval;
            curRedPacketValue = 0;
            GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().ShowOrHideReceiveBtn();
            EventBus.GetInstance().Emit("--reset-redpacket-time--", null);
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
            ReloadGame();
        }
    }

    /// <summary>
    /// A finished tutorial fetches live egg data from game/egg. An unfinished one starts help step
    /// 1, shows the accelerate view and loads config from the bundled Data/eggData1 text asset,
    /// which must wrap the config in a data field like a server reply.
    /// </summary>
    private void LoadGuideConfigSuccess(JSONObject reply)
    {
        if (reply.HasField("code") && reply["code"].ToInt() == 0)
        {
            gameData.guideInfo = JsonUtility.FromJson<GameData.GuideInfo>(reply["data"].ToString());
            isCompleteNoviceGuide = GetGameData().guideInfo.is_tutorial;
            if (isCompleteNoviceGuide)
            {
                //已经完成新手引导
                SentEggInfo();
            }
            else
            {
                //设置快速领取奖励按钮
                HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1);
                accelerateLayEggObj.SetActive(true);
                eggArrObj.SetActive(false);
                //获取一套内置的蛋数据
                JSONObject bundledEggData = new JSONObject(Resources.Load<TextAsset>("Data/eggData1").text);
                gameData.config = JsonUtility.FromJson<GameData.Config>(bundledEggData["data"].ToString());
                RefreshGameData();
            }
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
            ReloadGame();
        }
    }

    /// <summary>
    /// 向服务器端获取扭蛋数据
    /// </summary>
    public void SentEggInfo(System.Action action = null)
    {
        JSONObject postData = new JSONObject();
        postData.AddField("token", GetGameData().playerInfo.token);
        postData.AddField("uid", GetGameData().playerInfo.uid);
        postData.AddField("ip", "192.168.1.1");
        MySentManager.GetInstance().PostRequest("game/egg",
            postData,
            LoadEggsDataSuccessCallBack,
            error =>
            {
                OpenToast();
            });
    }

    /// <summary>
    /// Feeds an externally obtained reply through the same parsing path, then runs action once
    /// LoadEggsDataSuccessCallBack returns, including when the reply was ignored.
    /// </summary>
    public void CallBackMature(JSONObject jo, System.Action action)
    {
        LoadEggsDataSuccessCallBack(jo);
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 获取蛋数据成功回调
    /// </summary>
    /// <param name="jo"></param>
    private void LoadEggsDataSuccessCallBack(JSONObject jo)
    {
        Debug.Log("----------------- LoadEggsDataSuccessCallBack " + jo);
        // A reply with a code field is read from data, and a nonzero code is still parsed; when it
        // cannot be, the server's message is shown. A reply with no code but a game field is read
        // from there; otherwise it is ignored.
        if (jo.HasField("code"))
        {
            int code = jo["code"].ToInt();
            if (code == 0)
            {
                gameData.config =
                    JsonUtility.FromJson<GameData.Config>(
                        jo["data"].ToString());
                // Only a code-0 reply updates isGuideCallWith and, when logged in, the red packet
                // total text; the fallback paths below only refresh the eggs.
                isGuideCallWith = gameData.config.is_pay_guide;
                if (isLogin)
                {
                    redPacketText.text = gameData.config.total_packet.ToString();
                }
                RefreshGameData();
            }
            else
            {
                try
                {
                    gameData.config =
                    JsonUtility.FromJson<GameData.Config>(
                        jo["data"].ToString());
                    RefreshGameData();
                }
                catch (Exception)
                {
                    GameCtrl.GetInstance().OpenToastUI(jo["msg"].str, "");
                }
            }
        }
        else
        {
            if (jo.HasField("game"))
            {
                gameData.config =
                    JsonUtility.FromJson<GameData.Config>(
                        jo["game"].ToString());
                RefreshGameData();
            }
        }
    }

    /// <summary>
    /// 向服务器端获取当前用户红包总数
    /// </summary>
    public void SentUserPacket()
    {
        JSONObject postData = new JSONObject();
        postData.AddField("token", GetGameData().playerInfo.token);
        postData.AddField("uid", GetGameData().playerInfo.uid);
        MySentManager.GetInstance().PostRequest("user/packet", postData,
            SentUserPacketSuccess,
            error =>
            {
                GameMain.GetInstance().OpenToast();
            });
    }

    /// <summary>
    /// Stores data.packet as the new total and shows it; a null reply takes the same retry path as
    /// a network error.
    /// </summary>
    private void SentUserPacketSuccess(JSONObject reply)
    {
        if (reply != null)
        {
            GameMain.GetInstance().GetGameData().config.total_packet = reply["data"]["packet"].ToInt() ;
            redPacketText.text = GameMain.GetInstance().GetGameData().config.total_packet.ToString();
        }
        else
        {
            GameMain.GetInstance().OpenToast();
        }
    }

    /// <summary>
    /// 刷新鸡蛋信息
    /// </summary>
    void RefreshGameData()
    {
        if (gameData.config.is_layed)
        {
            eggArrObj.SetActive(true);
            accelerateLayEggObj.SetActive(false);
            RefreshEggs(gameData.config.eggs);
        }
        else
        {
            eggArrObj.SetActive(false);
            accelerateLayEggObj.SetActive(true);
            GameCtrl.GetInstance().accelerateUI.Init(gameData.config, isLogin);
            // When not logged in, the popup reward is set up here, because HideLoadingUI only does
            // so for logged-in players who finished the tutorial.
            if (!isLogin) {
                AccelerateManager.GetInstance().InitPopupReward(false);
            }
        }
        GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().SetHighAndOnlinePos();
        //检查是否要显示提现按钮
        GuideWithDrawBtn();
        LoadClientConfig();
        RefreshNoticePlay(false);
        SetWindFallTimeInterval();
    }

    /// <summary>
    /// Used during the tutorial: after 1 second GuideChangeChickenState marks the eggs as laid in
    /// local config, redraws and advances help to step 3, without a server request.
    /// </summary>
    public void GuideShowEgg()
    {
        Invoke("GuideChangeChickenState", 1f);
    }

    private void GuideChangeChickenState()
    {
        eggArrObj.SetActive(true);
        accelerateLayEggObj.SetActive(false);
        gameData.config.is_layed = true;
        RefreshGameData();
        HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep3);
    }

    /// <summary>
    /// Clears DataManager and reloads OneScene; this GameMain is destroyed with the old scene, and
    /// OnDestroy removes its listeners and its ShowRedPacket timer.
    /// </summary>
    public void ReloadGame()
    {
        DataManager.Clear();
        SceneManager.LoadScene("OneScene");
    }

    /// <summary>
    /// 切换页面时更新鸡的状态
    /// </summary>
    public void ChangeChickenState()
    {
    }

    /// <summary>
    /// 随机播放优惠卷摇摆动画
    /// </summary>
    void ShowEggSwayAnima()
    {
        // Every 5 seconds, with no end, a random egg from ripeEggList sways; when the list is
        // empty that tick is skipped.
        LeanTween.delayedCall(5f, () =>
        {
            if (ripeEggList.Count > 0)
            {
                Constant.StartSwayAnimation(ripeEggList[UnityEngine.Random.Range(0, ripeEggList.Count)].effect1);
            }
        }).setRepeat(-1);
    }

    /// <summary>
    /// 将指定鸡蛋在成熟列表中移除
    /// </summary>
    /// <param name="tempEgg"></param>
    public void RemoveRipeEggList(Egg tempEgg)
    {
        // Cancelling tweens on effect1 stops a sway in progress before the egg leaves the list.
        if (tempEgg.effect1 != null)
            LeanTween.cancel(tempEgg.effect1);
        ripeEggList.Remove(tempEgg);
    }

    /// <summary>
    /// 将指定鸡蛋放入成熟列表
    /// </summary>
    /// <param name="tempEgg"></param>
    public void AddRipeEggList(Egg tempEgg)
    {
        ripeEggList.Add(tempEgg);
    }

    /// <summary>
    /// 领取任务奖励成功过后刷新界面
    /// </summary>
    /// <param name="obj"></param>
    private void OnLoadTaskDataSuccess(object obj)
    {
    }

    private void OnRefreshAllUI(object obj)
    {
        GetInstance().RefreshAllUI();
    }

    /// <summary>
    /// Cancels every LeanTween on this GameObject, including a pending OpenToast retry. After dTime
    /// seconds it parses treeDataJo as egg data if one was given, and asks cash, task and turntable
    /// data to refresh. When every egg slot is SPACE, egg data is fetched again one second later
    /// through StartSent.
    /// </summary>
    public void RefreshAllUI(JSONObject treeDataJo = null, float dTime = 0)
    {
        LeanTween.cancel(gameObject);
        LeanTween.delayedCall(gameObject, dTime, () =>
        {
            if (treeDataJo != null) LoadEggsDataSuccessCallBack(treeDataJo);
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA);//从服务器请求现金信息
            EventBus.GetInstance().Emit(EventDef.REFRESH_TASK_DATA, null);
            EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA, null);
            if (isAllSpace()) { StartCoroutine("StartSent"); }
        });
    }

    IEnumerator StartSent()
    {
        yield return new WaitForSeconds(1);
        SentEggInfo();
        StopCoroutine("StartSent");
    }

    /// <summary>
    /// Returns true when no egg has a type other than SPACE, which includes an empty eggs list.
    /// </summary>
    public bool isAllSpace()
    {
        bool allEmpty = true;
        for (int i = 0; i < gameData.config.eggs.Count; i++)
        {
            if (gameData.config.eggs[i].egg_type != (int)EnumClass.GrowState.SPACE)
            {
                allEmpty = false;
                break;
            }
        }
        return allEmpty;
    }

    /// <summary>
    /// 刷新鸡蛋的状态
    /// </summary>
    /// <param name="eggs"></param>
    public void RefreshEggs(List<GameData.EggItem> eggs)
    {
        // Walks eggArray, not eggs, so eggs must hold at least eggArray.Length entries, matched by
        // index.
        for (int i = 0; i < eggArray.Length; i++)
        {
            eggArray[i].InitData(eggs[i]);
        }
    }

    /// <summary>
    /// 播放红包金额滚动动画
    /// </summary>
    /// <param name="addNum"></param>
    /// <param name="onComplete"></param>
    public void PlayCoinNumTextJumpAnimation(int addNum, System.Action onComplete = null)
    {
        // The current label is parsed as an int, so the text must be a plain whole number;
        // NumTextJumpAnimation only writes such values into it.
        NumTextJumpAnimation(redPacketText, int.Parse(redPacketText.text), addNum, onComplete);
    }

    /// <summary>
    /// 数字文本跳动的数字动画
    /// </summary>
    /// <param name="tempText"></param>
    /// <param name="lastNum"></param>
    /// <param name="addNum"></param>
    /// <param name="onComplete"></param>
    public void NumTextJumpAnimation(Text tempText, decimal lastNum, decimal addNum, System.Action onComplete = null)
    {
        // The label counts from lastNum to lastNum plus addNum over jumpTime seconds while the
        // text bounces jumpNum times, with addNum capped at 10 bounces. For addNum 25 that is 10
        // bounces of 0.1 s each; for addNum 3, 3 bounces of about 0.33 s.
        decimal resultNum = addNum + lastNum;

        int jumpNum = (int)addNum;
        if (jumpNum > 10)
            jumpNum = 10;

        float jumpTime = 1;
        string unitStr = "";

        //播放加钱音效
        AudioCtrl.GetInstance().PlaySellAppleAudio();
        LeanTween.cancel(tempText.gameObject);
        LeanTween.value(tempText.gameObject, (float f) =>
        {
            tempText.text = ((int)f).ToString() + unitStr;
            // The withdraw hint is rechecked on every step of the count, and it reads total_packet
            // from config, not the shown text.
            GuideWithDrawBtn();
        }, (float)lastNum, (float)resultNum, jumpTime).setOnComplete(() =>
        {
            if (onComplete != null)
                onComplete();
        });

        Vector3 restPos = tempText.transform.localPosition;
        // The rest height is forced to 0, so each bounce rises to local y 8 and the label snaps
        // back to y 0 afterward, wherever it started.
        restPos.y = 0;
        tempText.gameObject.LeanMoveLocalY(restPos.y + 8, jumpTime / jumpNum).setRepeat(jumpNum).setOnComplete(() =>
        {
            tempText.transform.localPosition = restPos;
        });
    }

    /// <summary>
    /// 设置yslider值.
    /// </summary>
    /// <param name="value"></param>
    public void SetSliderValue(float value)
    {
    }

    public void EnergySliderRun(float addValue, float animaTime)
    {
    }

    void LoadClientConfig()
    {
        ClientConfigCallback();
    }

    /// <summary>
    /// 客户端配置回调.
    /// </summary>
    /// <param name="jo"></param>
    public void ClientConfigCallback(JSONObject jo = null)
    {
        SetAndroidConfig(jo);
    }

    /// <summary>
    /// 设置android配置.
    /// </summary>
    /// <param name="jo"></param>
    public void SetAndroidConfig(JSONObject jo = null)
    {
        // Cancels the 5 s tween from AdConf and completes the bar from its current value to 1 in
        // 0.4 s. Approval-dependent objects are set and the loading screen closes only when that
        // tween ends. RefreshGameData calls this on every egg refresh, so the tween runs again
        // each time.
        LeanTween.cancel(GameCtrl.GetInstance().loadingUI);
        LeanTween.value(GameCtrl.GetInstance().loadingUI, GameCtrl.GetInstance().GetLoadingProgress(), 1f, 0.4f).setOnUpdate((float val) =>
        {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        }).setOnComplete(() =>
        {
            GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().SetActiveObjByApprove();
            HideLoadingUI();
        });
    }

    /// <summary>
    /// 隐藏加载界面.
    /// </summary>
    private void HideLoadingUI()
    {
        // Accelerate rewards and the new-user red packet are set up only for logged-in players who
        // have finished the tutorial; the red packet opens when login_reward is false and
        // is_new_user equals 2.
        GameCtrl.GetInstance().CloseLoadingUI();
        if (isCompleteNoviceGuide && isLogin)
        {
            AccelerateManager.GetInstance().InitEggAccelerateRewards(isLogin);
            AccelerateManager.GetInstance().InitEggConfigInfo(isLogin);
            AccelerateManager.GetInstance().InitPopupReward(isLogin);
            if (!gameData.gameConfig.login_config.login_reward && gameData.config.is_new_user == 2)
            {
                GameCtrl.GetInstance().OpenRedPacketUI(RedPacketUI.RedPacketMode.New);
            }
        }
        // RefreshLayEggState receives this event and re-syncs the eggs and accelerate views with
        // is_layed.
        EventBus.GetInstance().Emit("--refresh-lay-egg-state--", null);
        EventBus.GetInstance().Emit("--refresh-money-count--", null);
        GameCtrl.GetInstance().accelerateUI.GetComponent<AccelerateUI>().ShowAccGuideBtn(isCompleteNoviceGuide);
    }

    /// <summary>
    /// 根据蛋获取小鸭生成区域
    /// </summary>
    /// <param name="grid"></param>
    /// <returns></returns>
    private float[] GetLineArr(int grid)
    {
        // Grid values 2 to 7 map to line1 to line6, which hold grid minus 1 positions; any other
        // value returns null.
        float[] result = null;
        switch (grid)
        {
            case 2:
                result = line1;
                break;
            case 3:
                result = line2;
                break;
            case 4:
                result = line3;
                break;
            case 5:
                result = line4;
                break;
            case 6:
                result = line5;
                break;
            case 7:
                result = line6;
                break;
        }
        return result;
    }

    /// <summary>
    /// 设置苹果树的左侧区域苹果行位置
    /// </summary>
    public void SetLinePos()
    {
        //隐藏所有
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].gameObject.SetActive(false);
        }

        // Always uses grid 3, so two rows show at x -91.6 and 77.8 with y 2.2 and the rest stay
        // hidden; lines needs at least as many entries as the chosen array.
        float[] lineArr = GetLineArr(3);
        for (int i = 0; i < lineArr.Length; i++)
        {
            lines[i].gameObject.SetActive(true);
            lines[i].anchoredPosition = new Vector2(lineArr[i], 2.2f);
        }
    }

    /// <summary>
    /// 气泡显示时刷新不显示小手
    /// </summary>
    public void RefreshNoticePlay(object obj)
    {
        // Acts only after the tutorial. Convert.ToBoolean turns a null argument into false, so
        // emitting --notice-is-play-- with null behaves like false: on the main menu the countdown
        // goes back to 5, and at home the finger hides. A true argument leaves noticeTime alone.
        // Either way the one-second TimeDown repeat is restarted rather than stacked.
        if (isCompleteNoviceGuide)
        {
            if (!Convert.ToBoolean(obj))
            {
                if (GameCtrl.GetInstance().currentMenuStatus == 0 && GameCtrl.GetInstance().mainUI.activeSelf)
                {
                    noticeTime = 5;
                }
                if (isSelfHome)
                {
                    FingerShowOrHide(false);
                }
            }
            if (IsInvoking("TimeDown"))
            {
                CancelInvoke("TimeDown");
            }
            InvokeRepeating("TimeDown", 1, 1);
        }
    }

    /// <summary>
    /// Runs once per second via InvokeRepeating. While eggs are laid and none is a candidate for
    /// the finger (GetIndex gives -1), the countdown stops for that tick.
    /// </summary>
    private void TimeDown()
    {
        if (gameData.config.is_layed && GetIndex() == -1) {
            return;
        }
        noticeTime--;
        notiveIsPlay = false;
        // The finger appears only when the count hits exactly 0; after that the count goes
        // negative and stays silent until RefreshNoticePlay resets it to 5.
        if (noticeTime == 0)
        {
            NoticeFinger();
        }
    }

    private void NoticeFinger()
    {
        if (GameCtrl.GetInstance().currentMenuStatus == 0 && GameCtrl.GetInstance().mainUI.activeSelf && gameData.config != null)
        {
            if (gameData.config.is_layed)
            {
                // TimeDown already returned on this tick if no egg qualified, so GetIndex finds a
                // candidate here and the index is not -1; the egg's pos is used as an index into
                // eggArray.
                int index = GetIndex();
                hand.transform.position = eggArray[index].transform.position;
                FingerShowOrHide(true);
                PlayFingerAnimation();
            }
            else
            {
                LayShowFinger();
            }
        }
    }

    public void StealShowFinger()
    {
        hand.transform.position = randomStealEggBtns.transform.position;
        FingerShowOrHide(true);
        PlayFingerAnimation();
    }

    private void LayShowFinger()
    {
        MainUI mainUI = GameCtrl.GetInstance().mainUI.GetComponent<MainUI>();
        // An index equal to bubbleArr.Length is treated as no bubble, and the countdown is
        // restarted instead of pointing.
        int index = mainUI.GetShowBubbleRedPacketIndex();
        if (mainUI.bubbleArr.Length != index)
        {
            hand.transform.position = mainUI.bubbleArr[index].transform.position;
            FingerShowOrHide(true);
            PlayFingerAnimation();
        }
        else
        {
            RefreshNoticePlay(false);
        }
    }

    /// <summary>
    /// 获取位置索引
    /// </summary>
    /// <returns></returns>
    private int GetIndex()
    {
        // Picks a random egg of type NormalEggs or RipeChicken and returns its pos, or -1 when
        // there is none; each call can return a different pos.
        int index = -1;
        List<GameData.EggItem> curEggList = new List<GameData.EggItem>();
        for (int i = 0; i < gameData.config.eggs.Count; i++)
        {
            if (gameData.config.eggs[i].egg_type == (int)Egg.EggType.NormalEggs ||
                gameData.config.eggs[i].egg_type == (int)Egg.EggType.RipeChicken)
            {
                curEggList.Add(gameData.config.eggs[i]);
            }
        }
        if (curEggList.Count != 0)
        {
            index = curEggList[UnityEngine.Random.Range(0, curEggList.Count)].pos;
        }
        return index;
    }

    /// <summary>
    /// 小手显示或隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void FingerShowOrHide(bool isShow)
    {
        if (isShow)
        {
            LeanTween.scale(hand, Vector3.one, 0.2f);
        }
        else
        {
            // Hiding tweens the scale to zero. After 0.2 s it cancels every tween on hand, which
            // also ends the PlayFingerAnimation loop, and pins the scale at zero; the null check
            // covers hand being destroyed in the meantime.
            LeanTween.scale(hand, Vector3.zero, 0.2f);
            LeanTween.delayedCall(0.2f, () =>
            {
                if (hand != null)
                {
                    LeanTween.cancel(hand);
                    hand.transform.localScale = Vector3.zero;
                }
            });
        }
    }

    /// <summary>
    /// 播放小手点击动画
    /// </summary>
    private void PlayFingerAnimation()
    {
        // Pulses from 1 to 1.2 and back in 1 s steps and restarts itself on completion, so it runs
        // until LeanTween.cancel is called on hand; the cancel at the start keeps repeated calls
        // from running two loops.
        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayFingerAnimation();
            });
        });
    }

    public void SetWindFallTimeInterval(object obj = null)
    {
        // Armed only after the tutorial and while isApprove is false; any pending ShowRedPacket is
        // cancelled first, so at most one is scheduled.
        if (isCompleteNoviceGuide && !isApprove)
        {
            windFallTimeInterval = GetGameData().gameConfig.windfall_config.interval;
            if (IsInvoking("ShowRedPacket"))
            {
                CancelInvoke("ShowRedPacket");
            }
            Invoke("ShowRedPacket", windFallTimeInterval);
        }
    }

    /// <summary>
    /// When a blocking popup is open, the timer is rearmed for another full interval instead of
    /// queuing the red packet; after the packet opens, nothing here rearms it.
    /// </summary>
    private void ShowRedPacket()
    {
        if (isCanShow())
        {
            GameCtrl.GetInstance().OpenRedPacketUI(RedPacketUI.RedPacketMode.WindFall);
        }
        else
        {
            SetWindFallTimeInterval();
        }
    }

    /// <summary>
    /// Returns false while any listed popup is active or HorseRaceLamp reports isOnClickPlaying.
    /// </summary>
    private bool isCanShow()
    {
        bool canShow = true;
        if (GameCtrl.GetInstance().eggCollectUI.activeSelf || GameCtrl.GetInstance().luckyTurntableUI.activeSelf
            || GameCtrl.GetInstance().receiveCompleteUI.activeSelf || GameCtrl.GetInstance().redPacketUI.gameObject.activeSelf
            || HorseRaceLamp.GetInstance().isOnClickPlaying || GameCtrl.GetInstance().friendUI.gameObject.activeSelf
            || GameCtrl.GetInstance().withdrawUI.activeSelf || GameCtrl.GetInstance().accelerateTipsUI.gameObject.activeSelf
            || GameCtrl.GetInstance().clockInUI.activeSelf || GameCtrl.GetInstance().piggyBankUI.activeSelf
            || GameCtrl.GetInstance().henHouseUI.activeSelf || GameCtrl.GetInstance().redpacketGratefulUI.activeSelf)
        {
            canShow = false;
        }
        return canShow;
    }

    /// <summary>
    /// 设置大小蛋显示或隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowOrHideChickenText(bool isShow)
    {
        // true shows the accelerate view and hides the eggs; false does the opposite.
        eggArrObj.SetActive(!isShow);
        accelerateLayEggObj.SetActive(isShow);
    }

    /// <summary>
    /// Cancels the windfall timer and the finger tweens, and removes every listener that Awake and
    /// OnCallBackVisitSuccess added, so no handler still points at this destroyed instance.
    /// </summary>
    void OnDestroy()
    {
        if (IsInvoking("ShowRedPacket"))
        {
            CancelInvoke("ShowRedPacket");
        }
        if (hand != null)
        {
            LeanTween.cancel(hand);
        }
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_TASK_DATA_SUCCESS, OnLoadTaskDataSuccess); //任务数据刷新
        EventBus.GetInstance().RemoveListener(EventDef.REFRESH_ALL_UI, OnRefreshAllUI); //进入界面持续性刷新
        EventBus.GetInstance().RemoveListener(EventDef.WX_LOGIN_SUCCESS, OnWXLoginSuccess);
        EventBus.GetInstance().RemoveListener("--refresh-lay-egg-state--", RefreshLayEggState);
        EventBus.GetInstance().RemoveListener("--reset-redpacket-time--", SetWindFallTimeInterval);
        EventBus.GetInstance().RemoveListener("--notice-is-play--", RefreshNoticePlay);
    }

    public void SetDownTime(int interval)
    {
        downTime = interval;
    }

    public void StartDownTime()
    {
        // Ticks at once and then each second. With downTime 3 it reaches 2, 1 and 0 at 0, 1 and 2
        // seconds and stops at 0. Calling it again while running adds a second repeat.
        InvokeRepeating("DownTime", 0, 1);
    }

    void DownTime()
    {
        downTime -= 1;
        if (downTime <= 0)
        {
            CancelInvoke("DownTime");
        }
    }

    public void GuideWithDrawBtn()
    {
        // Shown only while the player has not yet been guided to withdraw (is_pay_guide from egg
        // data) and once total_packet reaches 3000; guideHand is reparented onto the withdraw
        // button.
        if (!isGuideCallWith && GetGameData().config.total_packet >= 3000)
        {
            MainUI mainUI = GameCtrl.GetInstance().mainUI.GetComponent<MainUI>();
            guideHand.transform.parent = mainUI.withdrawBtn.transform;
            guideHand.transform.position = mainUI.withdrawBtn.transform.position;
            guideHand.gameObject.SetActive(true);
        }
    }

    public void HideGuideHand()
    {
        guideHand.gameObject.SetActive(false);
    }

    public void GuideWithDrawMain()
    {
        if (!isGuideCallWith && GetGameData().config.total_packet >= 3000)
        {
            // Same threshold as GuideWithDrawBtn, but the hand is parented to btnCash and centred
            // on it.
            guideHand.transform.parent = btnCash.transform;
            guideHand.transform.localPosition = Vector3.zero;
            guideHand.gameObject.SetActive(true);
        }
    }

    private void preLoadChick()
    {
        // Fills the object pool with 10 chicks under chickParent ahead of GetChick.
        ObjectPool.instance.Preload(chick, 10, chickParent.transform);
    }

    public void GetChick(int level)
    {
        // Returns every current child of chickParent to the pool, then spawns level chicks at
        // random points inside a 480 by 98 area; a level of 0 or less spawns none.
        HideChick();//先还原上一次的鸡
        for (int i = 0; i < level; i++)
        {
            ObjectPool.instance.GetObject(chick, GetChickArea(), new Quaternion(0, 0, 0, 0), chickParent.transform, Space.Self);
        }
    }

    private Vector2 GetChickArea()
    {
        float px = UnityEngine.Random.Range(-240f, 240f);
        float py = UnityEngine.Random.Range(-49f, 49f);
        return new Vector2(px, py);
    }

    private void HideChick()
    {
        for (int i = 0; i < chickParent.childCount; i++)
        {
            GameObject pooledChick = chickParent.GetChild(i).gameObject;
            ObjectPool.instance.PutObject(pooledChick, 0);
        }
    }

    public void OpenToast()
    {
        GameCtrl.GetInstance().OpenToastUI("网络状况不好,请稍后", "");
        // Cancelling tweens on this object drops a pending RefreshAllUI call or an earlier retry,
        // so repeated failures leave a single retry 2 seconds later.
        LeanTween.cancel(gameObject);
        LeanTween.delayedCall(gameObject, 2f, () =>
        {
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA);//从服务器请求现金信息
            EventBus.GetInstance().Emit(EventDef.REFRESH_FRIEND_DATA);
            EventBus.GetInstance().Emit(EventDef.REFRESH_STEALEGG_DATA);
            SentUserPacket();
            SentEggInfo();
        });
    }

    public void ChangeAnim()
    {
        if (animator != null)
        {
            animator.Play("duck1");
        }
    }

    private void Update()
    {
        if (Input.touchCount > 1)
        {//有两个手指在触摸屏幕，则不触发家返回键
            return;
        }

        // quitTime counts seconds since the last Escape press. A second press within ON_QUIT_TIME
        // (2 s) quits; otherwise the timer restarts at 0 and a hint toast shows. For example,
        // presses at 0 s and 1.5 s quit, while presses 3 s apart only show the hint twice.
        quitTime += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quitTime < ON_QUIT_TIME)
            {
                Application.Quit();
            }
            else
            {
                quitTime = 0f;
                GameCtrl.GetInstance().OpenToastUI("再次点击后退键退出游戏!", "");
            }
        }
    }
}
