/*
 * Shows the egg's remaining grow time and lets the player mature the egg at once after watching a
 * rewarded video. Init greys the video button when no ad uses remain, and it restarts the
 * per-second countdown when the laid state changes. A successful video leads to RipeNow, which
 * posts "game/egg/mature"; RipeNowSuccess then plays audio and hands the result to GameMain, which
 * closes this UI when done. The countdown decrements the shared config field directly and asks the
 * server for the egg state when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerateUI : MonoBehaviour {
    public Text matureTimeText;
	public Text waitforText;
    public Text accelerateVideoTimeText;
    public Sprite btnWhiteBGS;
    public Sprite btnGreyBGS;
    /// <summary>
    /// Starts true and is reset to true on disable, so after re-enabling, Init restarts the
    /// countdown whenever is_layed is false.
    /// </summary>
    private bool islayed = true;
    public Button accelerateVideoBtn;
    public Button accelerateVideoGuideBtn;
    private GameData gameData;
    void Start()
    {
        accelerateVideoBtn.onClick.AddListener(OnClickRipeNowBtn);
        accelerateVideoGuideBtn.onClick.AddListener(OnClickRipeNowGuideBtn);
        // Cached here, so the countdown methods depend on Start having run; Init uses only its
        // argument.
        gameData = GameMain.GetInstance().GetGameData();
		// The integer Random.Range excludes its maximum, so the count is 1000 to 99999.
		waitforText.text = string.Format("{0}个人正在收蛋", UnityEngine.Random.Range(1000, 100000));
        icon1.sprite = spriteArr[UnityEngine.Random.Range(0, spriteArr.Length)];
        icon2.sprite = spriteArr[UnityEngine.Random.Range(0, spriteArr.Length)];
        icon3.sprite = spriteArr[UnityEngine.Random.Range(0, spriteArr.Length)];
        }
    private void OnEnable()
    {
        // The choice between the video button and the guide button is made only while GameMain is
        // flagged as logging in.
        if(GameMain.GetInstance().isLogin)
        {
            ShowAccGuideBtn(GameMain.GetInstance().isCompleteNoviceGuide);
        }
    }
    private void OnDisable()
    {
        islayed = true;
    }
    public void ShowAccGuideBtn(bool isComGuide)
    {
        accelerateVideoBtn.gameObject.SetActive(isComGuide);
        accelerateVideoGuideBtn.gameObject.SetActive(!isComGuide);
    }
    private void OnClickRipeNowGuideBtn()
    {
        GameMain.GetInstance().GuideShowEgg();
    }
    private void OnClickRipeNowBtn()
    {
        // When isApprove is set, the feature is blocked with a toast before any ad plays.
        if (GameMain.GetInstance().isApprove)
        {
            GameCtrl.GetInstance().OpenToastUI("功能暂未开放", "");
            return;
        }
        // Runs before the ad request, whatever the video's outcome.
        GameMain.GetInstance().ChangeChickenState();

        Debug.Log("----------------OnClickRipeNowBtn ");
        JSONObject m_params = new JSONObject();
        m_params.AddField("pos", "ripenow");

        MySentManager.GetInstance().ADVideo(m_params, (JSONObject res) =>
        {
            RipeNow();
        }, (string error) =>
        {
            GameCtrl.GetInstance().OpenToastUI("视频观看失败，请重试。", "");
        });
    }

    private void RipeNow()
    {
        JSONObject data = new JSONObject();
        data.AddField("token", gameData.playerInfo.token);
        data.AddField("uid", gameData.playerInfo.uid);
        MySentManager.GetInstance().PostRequest("game/egg/mature", data, (JSONObject jo) =>
        {
            Debug.Log("--------------------广告加速  立即成熟-----  jo " + jo);
            RipeNowSuccess(jo);
        }, (string error) =>
        {
            GameMain.GetInstance().OpenToast();
        });
    }

    private void RipeNowSuccess(JSONObject jo)
    {
		
        // A response code of 0 means success; a null response or any other code shows the generic
        // toast.
        if (jo != null && jo["code"].ToInt() == 0)
        {
            AudioCtrl.GetInstance().PlayWinAudio();
            GameMain.GetInstance().CallBackMature(jo, () =>
            {
                GameCtrl.GetInstance().CloseAccelerateUI();
                });
           
        }
        else
        {
            GameMain.GetInstance().OpenToast();
        }
    }
 /// <summary>
 /// Does nothing if no countdown is running. A countdown still running is restarted with a 2.5
 /// second delay, then ticks every second.
 /// </summary>
 public void RefreshGrowTime()
    {
        if (gameData.config.egg_now_grow_time <= 0)
        {
            CancelInvoke("StartRefreshLayTime");
        }
        if (IsInvoking("StartRefreshLayTime"))
        {
            CancelInvoke("StartRefreshLayTime");
            InvokeRepeating("StartRefreshLayTime", 2.50f, 1f);
        }
    }
    void StartRefreshLayTime()
    {
        // Writes the shared config directly, so every other reader of egg_now_grow_time sees the
        // countdown.
        gameData.config.egg_now_grow_time--;
        matureTimeText.text = Constant.FormatTime(gameData.config.egg_now_grow_time);
        GameMain.GetInstance().RefreshLayProgress();
        // On the tick that reaches zero, the egg state is requested from the server and ticking
        // stops.
        if (gameData.config.egg_now_grow_time == 0)
        {
            //调用服务器接口 获得鸡蛋状态
            GameMain.GetInstance().SentEggInfo(null);
            CancelInvoke("StartRefreshLayTime");
        }
    }

    /// <summary>
    /// 按钮设置走灰色样式
    /// </summary>
    /// <param name="btn"></param>
    void ShowBtnGrey(Button btn)
    {
        // The click-interval component is turned off along with interactable while the button is
        // grey.
        btn.GetComponent<ButtonClickInterval>().enabled = false;
        btn.interactable = false;
        btn.GetComponent<Image>().sprite = btnGreyBGS;
    }
    /// <summary>
    /// 按钮设置走白色样式
    /// </summary>
    /// <param name="btn"></param>
    void ShowBtnWhite(Button btn)
    {
        btn.GetComponent<ButtonClickInterval>().enabled = true;
        btn.interactable = true;
        btn.GetComponent<Image>().sprite = btnWhiteBGS;
    }
    public void Init(GameData.Config config, bool isLogin)
    {
        // For example, 5 daily uses with 3 used leaves 2. Only exactly 0 greys the button.
        int adTimesLeft = (int)(config.egg_mature_day_times - config.egg_mature_used_times);
        if (adTimesLeft == 0)
        {
            ShowBtnGrey(accelerateVideoBtn);
        }
        else
        {
            ShowBtnWhite(accelerateVideoBtn);
        }
        accelerateVideoTimeText.text = string.Format("{0}", adTimesLeft);
        if (islayed != config.is_layed)
        {
			
            islayed = config.is_layed;
            if (IsInvoking("StartRefreshLayTime"))
            {
                CancelInvoke("StartRefreshLayTime");
            }
            // The previous repeat is cancelled first so only one tick runs; the new one starts at
            // once and repeats every second.
            InvokeRepeating("StartRefreshLayTime", 0, 1.00f);

        }
    }

    public Sprite[] spriteArr;
    public Image icon1;
    public Image icon2;
    public Image icon3;
}
