/*
 * Reward-collected dialog. Init(amount, isSpecial) stores the amount string in price and applies
 * one of two fixed layouts. The confirm button adds that amount to config.total_packet, refreshes
 * the UI, asks GameCtrl to close the dialog and starts a scale-down tween on dlg. When the tween
 * completes on the player's own home, it plays a coin fly effect, then a count-up and add-coin
 * text for the same amount. On each enable after the novice guide, an interstitial is shown if
 * ready, otherwise a flow ad 0.6 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

//领取完成界面
public class ReceiveCompleteUI : MonoBehaviour
{
    public Image imgTitle;
    public GameObject objReceiveInfo;
    public Image imgReceiveIcon;
    public Text textReceiveNum;
    public Button sureBtn;


    public GameObject extraObj;//直接领取奖励
    public GameObject goldBullionObj;
    public Text extraText;
    public Text goldBullionText;

    public Image content;
    public Image fg;
    public Sprite[] spRates;
    /// <summary>
    /// Only Init(amount, isSpecial) assigns this amount text. Every use parses it with int.Parse,
    /// so it must hold an integer string before confirm is pressed.
    /// </summary>
    private string price;

    public GameObject dlg;

    /// <summary>
    /// Index 1 is used when isApprove is set, index 0 otherwise.
    /// </summary>
    public Sprite[] moneySps;
    void Start()
    {
        sureBtn.onClick.AddListener(OnClickSureBtn);
        SetMoneyImg();
    }

    private void SetMoneyImg()
    {

        if (GameMain.GetInstance().isApprove)
        {
            imgReceiveIcon.sprite = moneySps[1];
            imgReceiveIcon.SetNativeSize();
        }
        else
        {
            imgReceiveIcon.sprite = moneySps[0];
            // Sprite 0 is shown at 1.5 times its rect size, so a 40×60 sprite becomes 60×90.
            imgReceiveIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(moneySps[0].rect.width * 1.5f, moneySps[0].rect.height * 1.5f);
        }
    }

    private void OnEnable()
    {
        if (GameMain.GetInstance().isCompleteNoviceGuide)
        {
            if (MySentManager.GetInstance().isReadyToShow("instl"))
            {
                GameCtrl.GetInstance().CheckShowInsterAD("receive");
            }
            else
            {
                LeanTween.delayedCall(0.6f, () =>
                {
                    MySentManager.GetInstance().ShowFlowAd("");
                });
            }
        }
    }

    void OnClickSureBtn()
    {
        if (!GameMain.GetInstance().isCompleteNoviceGuide)
        {
            // Before the novice guide is finished, confirming advances the help flow to HelpOver.
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpOver);
        }
        DoClose();
        // The total is added right after DoClose starts the tween, so it updates before the fly
        // effect runs. A non-numeric price throws FormatException here.
        GameMain.GetInstance().GetGameData().config.total_packet += int.Parse(price);
        GameMain.GetInstance().RefreshAllUI();
        GameCtrl.GetInstance().CloseReceiveCompleteUI();
    }


    public void Init(string amount, bool isSpecial)
    {

        price = amount;
        SpecialSet(isSpecial);

    }



    public void Init(string amount)
    {
        Debug.Log(2222);
        // Shows the fixed counts 50 and 60. This overload leaves price unset.
        textReceiveNum.text = 50.ToString();
        goldBullionText.text = 60.ToString();
        SetContextSize();
    }

    void DoClose()
    {
        LeanTween.scale(transform.Find("dlg").gameObject, Vector3.zero, 0.3f).setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseReceiveCompleteUI();
            // The fly effect and both amount effects happen only if isSelfHome is true when the
            // tween completes.
            if (GameMain.GetInstance().isSelfHome)
                EffectsManager.GetInstance().PlayFlyEggOrCoin(this.transform.position, true, () =>
                {
                    GameMain.GetInstance().PlayCoinNumTextJumpAnimation(int.Parse(price), (() =>
                    {

                    }));
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(int.Parse(price), null);
                });
        });
    }

    /// <summary>
    /// Places dlg half a screen height down when isOpen and a quarter down otherwise, so a
    /// 1920-pixel-tall screen gives y = -960 or -480.
    /// </summary>
    public void MovePos(bool isOpen)
    {

        if (isOpen)
        {
            dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(Screen.height / 2f));
        }
        else
        {
            dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(Screen.height / 4f));
        }


    }



    void SpecialSet(bool isSpecial)
    {

        goldBullionObj.SetActive(false);
        // Both variants hide the bullion row. The special variant shows the extra row and uses a
        // taller layout.
        if (isSpecial)
        {
            extraObj.SetActive(true);
            dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -660);
            content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 676);
            fg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 370.4f);
            objReceiveInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 103);
            extraObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -45);
            sureBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -227);

            extraText.text = GameMain.GetInstance().GetGameData().gameConfig.grateful_config.reward.ToString();
            // The extra row shows grateful_config.reward and the main count shows the remainder,
            // so price "150" with reward 50 gives "x 100".
            textReceiveNum.text = "x " + (int.Parse(price) - GameMain.GetInstance().GetGameData().gameConfig.grateful_config.reward);

        }
        else
        { 
            extraObj.SetActive(false);
            dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -539);
            content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 624);
            fg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 266.9f);
            objReceiveInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 47);
            sureBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -183);
            textReceiveNum.text = "x " + price;

        }
    }

    /// <summary>
    /// This is the layout used by Init(string): the extra row is hidden, content is 686 high and fg
    /// 372, and objReceiveInfo keeps its position.
    /// </summary>
    void SetContextSize()
    {
        extraObj.SetActive(false);
        dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -539);
        content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 686);
        fg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 372);
        sureBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -234);

    }

  
}
