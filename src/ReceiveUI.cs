/*
 * Reward-claim dialog configured from a JSON payload. Init copies ad.reward_type, rate and pos
 * into a fresh UIParams, writes the amount text and picks one of three button layouts. Each layout
 * stores a delayed-reveal action in _enableHandler, which OnEnable runs, so Init has to come
 * before the object is enabled for those delays to start. Claiming calls DoReceive, either
 * directly or after a rewarded video, which posts "reward" or "rewardad" and on success closes the
 * dialog and emits REFRESH_ALL_UI. OnDisable cancels timers and clears the params, the handler and
 * the button listeners, so every opening needs a new Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 领取界面
/// </summary>
public class ReceiveUI : MonoBehaviour
{
    #region 引用
    public GameObject objReceiveInfo;
    public Image imgReceiveIcon;
    public Text textReceiveNum;
    public Text textTimes;
    public Button btnReceiveAd;
    public Image singleRate;
    public GameObject multiRate;
    public Image imgRate;
    public Button btnReceiveFree;
    public Button btnClose;

    public Sprite[] spRates;
    #endregion

    private System.Action _enableHandler = null;

    // 传参
    private UIParams _uiParams = null;

    /// 
    /// 设置奖励
    /// 
    /// 
    ///     "reward": {
    ///         "packet": 238
    ///     },
    ///     "ad": {
    ///         "reward_type": 3
    ///     },
    ///     "rate": 2
    ///
    public void Init(JSONObject jo, string uiType)
    {
        Debug.Log("ReceiveUI------------------Init");
        string rewardName = GetRewardName(jo["reward"]);
        _uiParams = new UIParams();
        // reward_type picks the layout in the switch below: 1 is ad-only, 2 is rate and 3 is
        // direct. Any other value throws.
        _uiParams.adRewardType = jo["ad"]["reward_type"].ToInt();
        _uiParams.receiveType = GetRewardType(rewardName);
        _uiParams.receiveNum = jo["reward"][rewardName].ToInt();
        // The rate later indexes spRates through GetSpriteRate, which throws for any rate outside
        // 1 to spRates.Length.
        _uiParams.adRate = jo["rate"].ToInt();
        _uiParams.pos = jo["pos"].str;
        _uiParams.uiType = uiType;

        //设置领取数量显示
        //由于掉落的数量不确定，因此直接领取的数量不显示
        if (_uiParams.receiveType == ReceiveType.Drip)
        {
            textReceiveNum.text = "x ";
        }
        else
        {
            textReceiveNum.text = "x " + _uiParams.receiveNum;
        }
        // Rebuilding immediately lets the size fitter measure the new text in this frame instead
        // of waiting for the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(objReceiveInfo.GetComponent<RectTransform>());
        objReceiveInfo.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        switch (_uiParams.adRewardType)
        {
            case 1:
                SetBtnsAdReceive();
                break;
            case 2:
                SetBtnsRateReceive();
                break;
            case 3:
                SetBtnsDirectReceive();
                break;
            default:
                throw new Exception("ad reward_type error.");
        }
    }

    // !广告奖励
    void SetBtnsAdReceive()
    {
        // Ad-only layout. The rate image always uses rate 1, the free button stays hidden, the
        // close button appears 3 seconds after enable, and the ad button claims at single rate
        // after a video.
        multiRate.gameObject.SetActive(true);
        imgRate.sprite = GetSpriteRate(1);
        imgRate.SetNativeSize();
        // 关闭按钮，倍率和免费领取关闭按钮
        singleRate.gameObject.SetActive(false);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);
        _enableHandler = delegate
        {
            // 3s后显示关闭按钮
            Invoke("ShowCloseBtn", 3f);
        };
        textTimes.gameObject.SetActive(false);
        // 注册点击事件
        btnReceiveAd.onClick.AddListener(OnClickedAdSingleReceive);
    }

    // !倍率奖励
    void SetBtnsRateReceive()
    {
        multiRate.gameObject.SetActive(true);
        // This layout uses the payload's rate, so rate 2 shows spRates[1]. The free claim and
        // close buttons both appear 3 seconds after enable.
        imgRate.sprite = GetSpriteRate(_uiParams.adRate);
        imgRate.SetNativeSize();
        // 关闭按钮，倍率和免费领取关闭按钮
        singleRate.gameObject.SetActive(false);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);
        _enableHandler = delegate
        {
            // 3s后显示免费领取按钮、关闭按钮
            Invoke("ShowReceiveFreeBtn", 3f);
            Invoke("ShowCloseBtn", 3f);
        };
        // 注册事件
        btnReceiveAd.onClick.AddListener(OnClickedAdMultiReceive);
        btnReceiveFree.onClick.AddListener(OnClickedFreeReceive);
    }

    // !直接奖励
    void SetBtnsDirectReceive()
    {
        // Direct layout. The ad button stays disabled for 1.5 seconds after enable and then claims
        // without a video. The close button appears at the same moment.
        multiRate.gameObject.SetActive(false);
        singleRate.gameObject.SetActive(true);
        // 关闭按钮、免费领取按钮关闭
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);
        // 倍率领取按钮禁用
        btnReceiveAd.interactable = false;
        _enableHandler = delegate
        {
            // 1.5s后启用倍率领取按钮
            Invoke("EnableReceiveAdBtn", 1.5f);
            // 1.5s后显示关闭按钮
            Invoke("ShowCloseBtn", 1.5f);
        };
        textTimes.gameObject.SetActive(false); // 隐藏次数显示文本
                                               // 注册点击事件
        btnReceiveAd.onClick.AddListener(OnClickedFreeReceive);
    }

    // ! 显示关闭按钮
    void ShowCloseBtn()
    {
        btnClose.gameObject.SetActive(true);
    }

    // ! 显示直接领取按钮
    void ShowReceiveFreeBtn()
    {
        btnReceiveFree.gameObject.SetActive(true);
    }

    // !启用倍率领取按钮
    void EnableReceiveAdBtn()
    {
        btnReceiveAd.interactable = true;
    }

    void OnEnable()
    {
        Debug.Log("ReceiveUI------------------OnEnable");
        // !放在OnEnable中执行，可保证每次Ui生成都会被调用
        if (_enableHandler != null)
        {
            _enableHandler();
        }
        // 注册关闭按钮
        btnClose.onClick.AddListener(OnClickedClose);
    }

    void OnDisable()
    {
        Debug.Log("ReceiveUI------------------OnDisable");
        // Stops any pending reveal timers started by _enableHandler.
        CancelInvoke();
        _uiParams = null;
        _enableHandler = null;
        btnClose.onClick.RemoveAllListeners();
        // Removing these listeners means the ones registered by Init last for one opening only.
        btnReceiveAd.onClick.RemoveAllListeners();
        btnReceiveFree.onClick.RemoveAllListeners();
    }

    private Sprite GetSpriteRate(int adRate)
    {
        // With three rate sprites, rates 1 to 3 map to indexes 0 to 2 and rate 4 throws.
        if (adRate < 1 || adRate > spRates.Length)
        {
            throw new Exception("Unsupported ad rate.");
        }
        return spRates[adRate - 1];
    }

    // 关闭界面
    void OnClickedClose()
    {
        GameCtrl.GetInstance().CloseReceiveUI();
    }

    void OnClickedAdMultiReceive()
    {
        Debug.LogFormat("看广告翻倍领取: {0}", _uiParams);
        JSONObject json = new JSONObject();
        json.AddField("pos", _uiParams.pos);
        json.AddField("ui_type", _uiParams.uiType);
        // A successful video claims at the multiplied rate through "rewardad". A failure shows the
        // error string as a toast and leaves the dialog open.
        MySentManager.GetInstance().ADVideo(json, (res) =>
        {
            DoReceive(true);
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    void OnClickedAdSingleReceive()
    {
        Debug.LogFormat("看广告单倍领取: {0}", _uiParams);

        JSONObject json = new JSONObject();
        json.AddField("pos", _uiParams.pos);
        json.AddField("ui_type", _uiParams.uiType);
        // This follows the same video flow as the multiplied claim, but success claims through the
        // plain "reward" request.
        MySentManager.GetInstance().ADVideo(json, (res) =>
        {
            DoReceive(false);
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    void OnClickedFreeReceive()
    {
        Debug.LogFormat("直接领取: {0}", _uiParams);
        DoReceive(false);
    }

    void DoReceive(bool isRateReceive)
    {
        Debug.Log("DoReceive:" + (isRateReceive ? "翻倍领取" : "直接领取"));
        JSONObject data = new JSONObject();
        data.AddField("pos", _uiParams.pos); // 来源
        // Only pos is sent. The amount and rate are not part of the request.
        RequestUtils.Request(isRateReceive ? "rewardad" : "reward", data, (res) =>
        {
            Debug.Log("DoReceive 领取成功");
            GameCtrl.GetInstance().CloseReceiveUI(); // 关闭领取界面
            // 刷新界面
            EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI);
        }, (errorCode, err) =>
        {
            // On failure the dialog stays open and a toast shows the message.
            Debug.Log("DoReceive 领取失败：" + err);
            GameCtrl.GetInstance().OpenToastUI("领取失败：" + err);
        });
    }

    // !获取奖励名称
    string GetRewardName(JSONObject rewardJson)
    {
        return "";
    }

    ReceiveType GetRewardType(string rewardName)
    {
        throw new Exception("Unsupported reward type.");
    }

    // 参数类型
    public enum ReceiveType
    {
        Sunlight = 0, // 阳光
        Drip = 1, // 水滴
        Fruit = 2, // 水果
        Coin = 3, // 金币
        Barrel = 4, // 水桶
    }

    public class UIParams
    {
        /// <summary>
        /// Holds ad.reward_type; Init accepts only 1 to 3.
        /// </summary>
        public int adRewardType;
        public ReceiveType receiveType;
        /// <summary>
        /// Amount read from the reward object. It is shown in the text unless the type is Drip.
        /// </summary>
        public long receiveNum;
        public int maxTimes;
        public int crtTimes;
        public int adRate;
        public string pos;
        public string uiType;
    }
}
