/*
 * Shows the prize dialog after a wheel spin and lets the player claim the prize. Init copies the
 * reward and plate JSON into a UIParams object, sets the prize icon and count, and picks one of
 * three button layouts from the ad reward type. Each layout stores a handler that OnEnable runs to
 * reveal buttons on a timer. Claim clicks either play an ad video first or go straight to
 * DoReceive, which posts pos and reward_key and, on success, refreshes wheel data and closes the
 * dialog. OnDisable cancels timers, drops the params and handler, and strips every button
 * listener, so Init must run again before each showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableCompleteUI : MonoBehaviour
{
    public Image imgReceiveIcon;

    public Text textReceiveNum;

    public Button btnReceiveAd;

    public Image singleRate;

    public GameObject multiRate;

    public Image imgRate;

    public Button btnReceiveFree;

    public Button btnClose;

    public Sprite[] spRates;

    public Sprite spBigRedPacket;

    public Sprite spMiddleRedPacket;

    public Sprite spSmallRedPacket;

    /// <summary>
    /// Set by the layout Init picks and run by OnEnable. Init therefore has to be called before the
    /// object is activated; if the object is already active, the timed reveals wait for the next
    /// enable.
    /// </summary>
    private System.Action _enableHandler;

    /// <summary>
    /// Filled by Init and read by every click handler; OnDisable sets it back to null.
    /// </summary>
    private UIParams _uiParams;

    #region 红包类型

    public enum ReceiveType
    {
        Big,
        Middle,
        Small
    }

    #endregion

    /// <summary>
    /// Per-showing claim data. adRewardType picks the layout, adRate picks the multiplier sprite,
    /// and pos, rewardKey and uiType go into the ad and reward requests.
    /// </summary>
    public class UIParams
    {
        public int adRewardType;

        public ReceiveType receiveType;

        public long receiveNum;

        public int adRate;

        public string pos;

        public string rewardKey;

        public string uiType;
    }

    public void Init(JSONObject rewardInfo, JSONObject plateItem)
    {
        _uiParams = new UIParams();
        _uiParams.adRewardType = rewardInfo["ad"]["reward_type"].ToInt();
        _uiParams.adRate = rewardInfo["rate"].ToInt();
        _uiParams.pos = rewardInfo["pos"].str;
        _uiParams.rewardKey = rewardInfo["reward_key"].str;
        _uiParams.uiType = "turntableReceive";
        _uiParams.receiveType = GetRewardType(plateItem["image"].str);
        _uiParams.receiveNum = plateItem["count"].ToInt();
        imgReceiveIcon.sprite = GetSpriteRewardIcon(_uiParams.receiveType);
        // The icon is set to native size and then scaled by 1.5 on both axes, so a 100x80 sprite
        // ends at 150x120.
        imgReceiveIcon.SetNativeSize();
        RectTransform iconRect = imgReceiveIcon.GetComponent<RectTransform>();
        iconRect.sizeDelta = new Vector2(iconRect.sizeDelta.x * 1.5f, iconRect.sizeDelta.y * 1.5f);
        textReceiveNum.text = "x " + _uiParams.receiveNum;
        // reward_type 1 is an ad claim shown at rate 1, 2 an ad claim shown with the adRate sprite
        // plus a delayed free option, and 3 a free claim. Any other value throws before any
        // buttons or listeners are set.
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
                throw new System.Exception("ad reward_type error.");
        }
    }

    /// <summary>
    /// Ad-only layout: the rate-1 multiplier sprite, no free button, and the close button revealed
    /// 3 seconds after enable.
    /// </summary>
    private void SetBtnsAdReceive()
    {
        multiRate.gameObject.SetActive(true);
        imgRate.sprite = GetSpriteRate(1);
        imgRate.SetNativeSize();
        singleRate.gameObject.SetActive(false);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);
        _enableHandler = delegate
        {
            Invoke("ShowCloseBtn", 3f);
        };
        btnReceiveAd.onClick.AddListener(OnClickedAdSingleReceive);
    }

    /// <summary>
    /// The ad button shows the adRate sprite; the free button and the close button both appear 3
    /// seconds after enable.
    /// </summary>
    private void SetBtnsRateReceive()
    {
        multiRate.gameObject.SetActive(true);
        imgRate.sprite = GetSpriteRate(_uiParams.adRate);
        imgRate.SetNativeSize();
        singleRate.gameObject.SetActive(false);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);
        _enableHandler = delegate
        {
            Invoke("ShowReceiveFreeBtn", 3f);
            Invoke("ShowCloseBtn", 3f);
        };
        btnReceiveAd.onClick.AddListener(OnClickedAdMultiReceive);
        btnReceiveFree.onClick.AddListener(OnClickedFreeReceive);
    }

    /// <summary>
    /// The claim button starts non-interactable and becomes clickable together with the close
    /// button 1.5 seconds after enable. In this layout it claims without playing an ad.
    /// </summary>
    private void SetBtnsDirectReceive()
    {
        multiRate.gameObject.SetActive(false);
        singleRate.gameObject.SetActive(true);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);

        btnReceiveAd.interactable = false;
        _enableHandler = delegate
        {
            Invoke("EnableReceiveAdBtn", 1.5f);
            Invoke("ShowCloseBtn", 1.5f);
        };
        btnReceiveAd.onClick.AddListener(OnClickedFreeReceive);
    }

    private void ShowCloseBtn()
    {
        btnClose.gameObject.SetActive(true);
    }

    private void ShowReceiveFreeBtn()
    {
        btnReceiveFree.gameObject.SetActive(true);
    }

    private void EnableReceiveAdBtn()
    {
        btnReceiveAd.interactable = true;
    }

    private void OnEnable()
    {
        if (_enableHandler != null)
        {
            _enableHandler();
        }

        // Added on enable so it pairs with the RemoveAllListeners call in OnDisable.
        btnClose.onClick.AddListener(OnClickedClose);
    }

    private void OnDisable()
    {
        // CancelInvoke stops pending reveals from firing on a later showing. Clearing the
        // listeners keeps Init's AddListener calls from stacking across showings.
        CancelInvoke();
        _uiParams = null;
        _enableHandler = null;
        btnClose.onClick.RemoveAllListeners();
        btnReceiveAd.onClick.RemoveAllListeners();
        btnReceiveFree.onClick.RemoveAllListeners();
    }

    private Sprite GetSpriteRewardIcon(ReceiveType receiveType)
    {
        switch (receiveType)
        {
            case ReceiveType.Big:
                return spBigRedPacket;
            case ReceiveType.Middle:
                return spMiddleRedPacket;
            case ReceiveType.Small:
                return spSmallRedPacket;
            default:
                throw new System.Exception("Red packet type error");
        }
    }

    /// <summary>
    /// adRate is 1-based: with three sprites, rate 2 returns spRates[1]. Values below 1 or above
    /// the array length throw.
    /// </summary>
    private Sprite GetSpriteRate(int adRate)
    {
        if (adRate < 1 || adRate > spRates.Length)
        {
            throw new System.Exception("Unsupported ad rate.");
        }

        return spRates[adRate - 1];
    }

    private void OnClickedClose()
    {
        GameCtrl.GetInstance().CloseTurntableCompleteUI();
    }

    private void OnClickedAdMultiReceive()
    {
        Debug.Log("看广告翻倍领取: " + _uiParams);
        // When isApprove is set, the ad is skipped and the claim goes through at once. Otherwise
        // DoReceive runs only from the ad success callback, and an ad error is shown as a toast.
        if (GameMain.GetInstance().isApprove)
        {
            DoReceive(true);
            return;
        }

        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", _uiParams.pos);
        adParams.AddField("ui_type", _uiParams.uiType);
        MySentManager.GetInstance().ADVideo(adParams, delegate
        {
            DoReceive(true);
        }, delegate(string err)
        {
            GameCtrl.GetInstance().OpenToastUI(err, "");
        });
    }

    private void OnClickedAdSingleReceive()
    {
        // Same flow as the multi-rate handler; only the flag passed to DoReceive differs.
        Debug.Log("看广告单倍领取: " + _uiParams);
        if (GameMain.GetInstance().isApprove)
        {
            DoReceive(false);
            return;
        }

        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", _uiParams.pos);
        adParams.AddField("ui_type", _uiParams.uiType);
        MySentManager.GetInstance().ADVideo(adParams, delegate
        {
            DoReceive(false);
        }, delegate(string err)
        {
            GameCtrl.GetInstance().OpenToastUI(err, "");
        });
    }

    private void OnClickedFreeReceive()
    {
        Debug.Log("直接领取: " + _uiParams);
        DoReceive(false);
    }

    private void DoReceive(bool isRateReceive)
    {
        // isRateReceive only changes this log text; the request carries the same pos and
        // reward_key either way.
        Debug.Log("DoReceive:" + (isRateReceive ? "翻倍领取" : "直接领取"));
        JSONObject rewardParams = new JSONObject();
        rewardParams.AddField("pos", _uiParams.pos);
        rewardParams.AddField("reward_key", _uiParams.rewardKey);
        RequestUtils.Request("game/turntable/lottery/reward", rewardParams, delegate
        {
            Debug.Log("DoReceive 领取成功");
            GameCtrl.GetInstance().OpenToastUI("领取成功", "");
            // The refresh event makes TurntableDataManager reload the wheel info before the dialog
            // closes. On failure the dialog stays open and shows a toast.
            EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA);
            GameCtrl.GetInstance().CloseTurntableCompleteUI();
        }, delegate(int errorCode, string err)
        {
            Debug.Log("DoReceive 领取失败：" + err);
            GameCtrl.GetInstance().OpenToastUI("领取失败：" + err, "");
        });
    }

    private ReceiveType GetRewardType(string rewardName)
    {
        throw new System.Exception("Unsupported reward type.");
    }
}
