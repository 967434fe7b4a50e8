/*
 * Shows the panel for a collected egg (normal, gold or rubbish) and turns each button press into a
 * sell request to the game server, either for the player's own farm or for a friend's. Init must
 * run before any button is pressed, because every handler reads pos, growState and the close
 * callback from the stored UIParams. The endpoint depends on GameMain.isSelfHome at click time:
 * gainsell on the own farm, or stealsell with the friend's nickname otherwise. Gold-egg doubling
 * and rubbish cleaning first play a rewarded video and send the request only from its success
 * callback. Every server outcome, success or failure, ends by asking GameCtrl to close this UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EggCollectUI : MonoBehaviour
{
    public GameObject normalEggPanel;
    public GameObject goldEggPanel;
    public GameObject rubbishPanel;

    public Text normalRedpacketpriceText;
    public Button normalSellBtn;
    public GameObject normalMoneyIcon;

    public Text goldRedpacketpriceText;
    public Button goldMultipleGetBtn;
    public Button goldNormalGetBtn;
    public GameObject goldMoneyIcon;

    public Button nowCleanRubbishBtn;
    public Button closeRubbishBtn;

    /// <summary>
    /// Each click handler sets this just before building its request, where it is sent as is_ad.
    /// Only the multiple-get handler sets it true, and MultipleGetSuccess reads it later from
    /// inside the video callback.
    /// </summary>
    bool isPlayVideo = false;

    /// <summary>
    /// Init stores this; it is null until then, so a click before Init would fail on the first
    /// field read.
    /// </summary>
    private UIParams _uiParams;
    /// <summary>
    /// This is sent only as the nickname field on the stealsell path.
    /// </summary>
    private string nickName;

    /// <summary>
    /// SetMoneyImg gives each image in moneyImgs one of the first two sprites of moneySps.
    /// </summary>
    public Image[] moneyImgs;
    public Sprite[] moneySps;

    void Start()
    {
        normalSellBtn.onClick.AddListener(OnClickSell);
        goldMultipleGetBtn.onClick.AddListener(OnClickMultipleGetBtn);
        goldNormalGetBtn.onClick.AddListener(OnClickNormalGetBtn);
        nowCleanRubbishBtn.onClick.AddListener(OnClickNowCleanRubbishBtn);
        closeRubbishBtn.onClick.AddListener(OnClickCloseRubbishBtn);

        // This runs only once, in Start, so a later change of isApprove does not restyle the
        // icons.
        SetMoneyImg();
    }

    void SetMoneyImg() 
    {
        // The approve branch needs moneySps to hold at least two sprites; the other branch reads
        // only index 0.
        if (GameMain.GetInstance().isApprove)
        {
            for (int i = 0; i < moneyImgs.Length; i++)
            {
                moneyImgs[i].sprite = moneySps[1];
                // SetNativeSize keeps the sprite's own pixel size here, while the other branch
                // scales it.
                moneyImgs[i].SetNativeSize();
            }
        }
        else {
            for (int i = 0; i < moneyImgs.Length; i++)
            {
                moneyImgs[i].sprite = moneySps[0];
                // The image is sized to 1.5 times the sprite's rect; for example, a 40 x 24 sprite
                // gives a 60 x 36 image.
                moneyImgs[i].GetComponent<RectTransform>().sizeDelta = new Vector2(moneySps[0].rect.width*1.5f, moneySps[0].rect.height*1.5f);
            }
        }
    }
    /// <summary>
    /// growState GOLDEGG shows the gold egg panel, NORMALEGG the normal egg panel, and any other
    /// value the rubbish panel. nickname is only read when selling on a friend's farm.
    /// </summary>
    public void Init(UIParams param, string nickname = null)
    {
        _uiParams = param;
        nickName = nickname;

        if (_uiParams.growState == (int)EnumClass.GrowState.GOLDEGG)
        {

            goldEggPanel.SetActive(true);
            normalEggPanel.SetActive(false);
            rubbishPanel.SetActive(false);

            // The price shows as a leading space plus eggPrice; the line below replaces it while
            // the novice guide is unfinished.
            goldRedpacketpriceText.text = " " + param.eggPrice;

            if (!GameMain.GetInstance().isCompleteNoviceGuide)
            {
                // The tutorial reward is shown divided by ten, so a tutorial_packet of 50 shows as
                // 5. OnClickMultipleGetBtn writes the same value again when pressed.
                goldRedpacketpriceText.text = " " + GameMain.GetInstance().GetGameData().guideInfo.tutorial_packet / 10;
            }
            else
            {
                // The flow ad is shown only once the guide is done.
                MySentManager.GetInstance().ShowFlowAd("");
            }
            // Every Init hides the normal-get button, and the LeanTween delayed call brings it
            // back two seconds later. During that time the gold panel offers only the multiple-get
            // button.
            goldNormalGetBtn.gameObject.SetActive(false);
            LeanTween.delayedCall(2f,()=> {
                goldNormalGetBtn.gameObject.SetActive(true);
            });
        }
        else if (_uiParams.growState == (int)EnumClass.GrowState.NORMALEGG)
        {
            normalEggPanel.SetActive(true);
            goldEggPanel.SetActive(false);
            rubbishPanel.SetActive(false);

            normalRedpacketpriceText.text = "X " + param.eggPrice;
            
            
            // If an interstitial is ready, GameCtrl checks it with pos as a string and a null
            // callback; otherwise the flow ad is shown, so one of the two is tried each time.
            if (MySentManager.GetInstance().isReadyToShow("instl"))
            {
                GameCtrl.GetInstance().CheckShowInsterAD(param.pos+"",null);
            }
            else
            {
                MySentManager.GetInstance().ShowFlowAd("");
            }
        }
        else
        {
            // Any growState that is neither GOLDEGG nor NORMALEGG falls through to the rubbish
            // panel.
            normalEggPanel.SetActive(false);
            goldEggPanel.SetActive(false);
            rubbishPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Sells a normal egg without a video; cost is always 0 and is_ad is false.
    /// </summary>
    public void OnClickSell()
    {
        isPlayVideo = false;
        JSONObject json = new JSONObject();
        json.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        json.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        json.AddField("pos", _uiParams.pos);
        json.AddField("egg_type", _uiParams.growState);
        json.AddField("is_ad", isPlayVideo);
        json.AddField("cost", 0);
        // FriendItem sets isSelfHome false when it jumps to a friend's farm, which routes this
        // click to stealsell.
        if (GameMain.GetInstance().isSelfHome)
        {
            json.AddField("ip", "192.168.1.1");
            MySentManager.GetInstance().PostRequest("game/egg/gainsell", json, (JSONObject jo) =>
            {
                if (jo != null && jo["code"].ToInt() == 0)
                {
                    Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                    // The UI closes before the close handler runs, and the handler receives the
                    // response's data object.
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, jo["data"]);
                    // On the first sell, the TDManager flag is set to 1, saved to PlayerPrefs and
                    // logged once; later sells only log completion.
                    if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeNormalEgg)) {
                        TDManager.GetInstance().isParttakeNormalEgg =1;
                        PlayerPrefs.SetInt("isParttakeNormalEgg", TDManager.GetInstance().isParttakeNormalEgg);
                        MySentManager.GetInstance().reportAppLog("parttake_normalEgg");
                    }
                    MySentManager.GetInstance().reportAppLog("complete_normalEgg");
                    // After each success, on both farm paths, eggCount is raised in memory and
                    // written to PlayerPrefs.
                    GameMain.GetInstance().eggCount++;
                    PlayerPrefs.SetInt("eggCount", GameMain.GetInstance().eggCount);
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                    GameCtrl.GetInstance().CloseEggCollectUI();
                }
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
                Debug.Log("当前鸡蛋未卖出 " + error);
            });
        }
        else
        {
            json.AddField("nickname", nickName);
            MySentManager.GetInstance().PostRequest("game/egg/stealsell", json, (JSONObject jo) =>
            {
                // Unlike the own-farm branch, this branch does not null-check jo.
                if (jo["code"].ToInt() == 0)
                {
                    Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                    // UpdateFriendEggs must run before RefreshCoolTime, because RefreshCoolTime
                    // finds the friend by the nickname that UpdateFriendEggs parses out of this
                    // data.
                    FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
                    GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    // sold_packet and cool_time are read from the top level of the response, not
                    // from data.
                    GameCtrl.GetInstance().OpenReceiveCompleteUI(jo["sold_packet"].ToString(), false);
                    FriendManager.GetInstance().RefreshCoolTime(jo["cool_time"].ToInt());
                    GameMain.GetInstance().eggCount++;
                    PlayerPrefs.SetInt("eggCount", GameMain.GetInstance().eggCount);
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                    GameCtrl.GetInstance().CloseEggCollectUI();
                }
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
            });
        }
    }

    /// <summary>
    /// Takes a gold egg at normal value. It sends the same requests as OnClickSell but logs
    /// gold-egg events and also raises the clock-in gold_eggs counter.
    /// </summary>
    void OnClickNormalGetBtn()
    {
        isPlayVideo = false;
        JSONObject json = new JSONObject();
        json.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        json.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        json.AddField("pos", _uiParams.pos);
        json.AddField("egg_type", _uiParams.growState);
        json.AddField("is_ad", isPlayVideo);
        json.AddField("cost", 0);
        if (GameMain.GetInstance().isSelfHome)
        {
            json.AddField("ip", "192.168.1.1");
            MySentManager.GetInstance().PostRequest("game/egg/gainsell", json, (JSONObject jo) =>
            {
                if (jo != null && jo["code"].ToInt() == 0)
                {
                    Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, jo["data"]);
                    if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeGoldEgg))
                    {
                        TDManager.GetInstance().isParttakeGoldEgg = 1;
                        PlayerPrefs.SetInt("isParttakeGoldEgg", TDManager.GetInstance().isParttakeGoldEgg);
                        MySentManager.GetInstance().reportAppLog("parttake_goldEgg");
                    }
                    MySentManager.GetInstance().reportAppLog("complete_goldEgg");
                    GameMain.GetInstance().eggCount++;
                    // gold_eggs in the shared game config is raised locally on success; it is not
                    // saved to PlayerPrefs here.
                    GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs++;
                    PlayerPrefs.SetInt("eggCount", GameMain.GetInstance().eggCount);
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    Debug.Log("网络链接错误");
                }
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
                Debug.Log("当前鸡蛋未卖出 " + error);
            });
        }
        else
        {
            json.AddField("nickname", nickName);
            MySentManager.GetInstance().PostRequest("game/egg/stealsell", json, (JSONObject jo) =>
            {
                if (jo["code"].ToInt() == 0)
                {
                    Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                    FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
                    GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    GameCtrl.GetInstance().OpenReceiveCompleteUI(jo["sold_packet"].ToString(), false);
                    FriendManager.GetInstance().RefreshCoolTime(jo["cool_time"].ToInt());
                    GameMain.GetInstance().eggCount++;
                    GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs++;
                    PlayerPrefs.SetInt("eggCount", GameMain.GetInstance().eggCount);
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                    GameCtrl.GetInstance().CloseEggCollectUI();
                }
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
            });
        }

    }
    /// <summary>
    /// The checks run in order: unfinished novice guide, approve mode, then the remaining doubling
    /// count. The first one that matches ends the click without a video.
    /// </summary>
    void OnClickMultipleGetBtn()
    {
        // During the guide no request is sent: the tutorial reward is shown in the
        // receive-complete UI and this UI closes.
        if (!GameMain.GetInstance().isCompleteNoviceGuide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep5);
            goldRedpacketpriceText.text = " " + GameMain.GetInstance().GetGameData().guideInfo.tutorial_packet / 10;
            GameCtrl.GetInstance().OpenReceiveCompleteUI(GameMain.GetInstance().GetGameData().guideInfo.tutorial_packet.ToString(), false);
            GameCtrl.GetInstance().CloseEggCollectUI();
            return;
        }
        if (GameMain.GetInstance().isApprove)
        {
            GameCtrl.GetInstance().OpenToastUI("功能暂未开放", "");
            return;
        }
        // A count of zero or less blocks the video. The count is lowered locally only on the
        // stealsell path of MultipleGetSuccess; on the own farm, the server's new value is passed
        // on instead.
        if (GameMain.GetInstance().GetGameData().config.egg_gain_rate_times <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("翻倍领取次数已用完！！", "");
            return;
        }
        // This is set before the video so that MultipleGetSuccess sends is_ad as true.
        isPlayVideo = true;
        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", "multipleget");
        // The video's failure callback does nothing, so the panel stays open and the player can
        // press again.
        MySentManager.GetInstance().ADVideo(adParams, (res) =>
        {
            MultipleGetSuccess(res);
        }, (err) =>
        {
        });
    }

    /// <summary>
    /// Builds the sell request after a finished video. adResult is read for the reward, then gets
    /// server fields added and is passed to the close handler.
    /// </summary>
    private void MultipleGetSuccess(JSONObject adResult)
    {
        JSONObject reqData = new JSONObject();
        reqData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        reqData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        reqData.AddField("pos", _uiParams.pos);
        reqData.AddField("egg_type", _uiParams.growState);
        reqData.AddField("is_ad", isPlayVideo);
        // cost is sent only if the video result has a reward field; otherwise the request carries
        // no cost at all.
        if (adResult.HasField("reward"))
        {
            reqData.AddField("cost", adResult["reward"]);
        }
        if (GameMain.GetInstance().isSelfHome)
        {
            reqData.AddField("ip", "192.168.1.1");
            MySentManager.GetInstance().PostRequest("game/egg/gainsell", reqData, (JSONObject jo) =>
            {
                if (jo != null && jo["code"].ToInt() == 0)
                {
                    // Both fields must be present for either to be copied; if one is missing, the
                    // handler gets adResult without them.
                    if (jo["data"].HasField("sold_packet") && jo["data"].HasField("egg_gain_rate_times"))
                    {
                        adResult.AddField("sold_packet", jo["data"]["sold_packet"]);
                        adResult.AddField("egg_gain_rate_times", jo["data"]["egg_gain_rate_times"]);
                    }

                    Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    // This passes the enriched video result rather than jo["data"], unlike the
                    // other gainsell callers.
                    _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, adResult);
                    if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeGoldEgg))
                    {
                        TDManager.GetInstance().isParttakeGoldEgg = 1;
                        PlayerPrefs.SetInt("isParttakeGoldEgg", TDManager.GetInstance().isParttakeGoldEgg);
                        MySentManager.GetInstance().reportAppLog("parttake_goldEgg");
                    }
                    MySentManager.GetInstance().reportAppLog("complete_goldEgg");
                    GameMain.GetInstance().eggCount++;
                    GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs++;
                    PlayerPrefs.SetInt("eggCount", GameMain.GetInstance().eggCount);
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                    GameCtrl.GetInstance().CloseEggCollectUI();
                }
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
                Debug.Log("当前鸡蛋未卖出 " + error);
            });
        }
        else
        {
            reqData.AddField("nickname", nickName);
            MySentManager.GetInstance().PostRequest("game/egg/stealsell", reqData, (JSONObject jo) =>
            {
                if (jo["code"].ToInt() == 0)
                {
                    Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                    // Here the local doubling count drops by one; once it reaches zero,
                    // OnClickMultipleGetBtn refuses further doubling.
                    GameMain.GetInstance().GetGameData().config.egg_gain_rate_times--;
                    FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
                    GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
                    GameCtrl.GetInstance().CloseEggCollectUI();
                    GameCtrl.GetInstance().OpenReceiveCompleteUI(jo["sold_packet"].ToString(), false);
                    FriendManager.GetInstance().RefreshCoolTime(jo["cool_time"].ToInt());
                    GameMain.GetInstance().eggCount++;
                    GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs++;
                    PlayerPrefs.SetInt("eggCount", GameMain.GetInstance().eggCount);
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                    GameCtrl.GetInstance().CloseEggCollectUI();
                }
            }, (string error) =>
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
            });
        }
    }

    /// <summary>
    /// Closes the panel without any request, so the rubbish stays.
    /// </summary>
    void OnClickCloseRubbishBtn()
    {
        GameCtrl.GetInstance().CloseEggCollectUI();
    }

    void OnClickNowCleanRubbishBtn()
    {
        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", "cleanrubbish");
        // Cleaning is gated by a rewarded video. On failure, a toast shows the error text and the
        // panel stays open.
        MySentManager.GetInstance().ADVideo(adParams, (res) =>
        {
            Debug.Log("---------- OnClickedWeedingADVideo");
            CleanRubbishSuccess();
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI("清除失败：" + err, "");
        });


    }

    /// <summary>
    /// Always posts to gainsell with the ip field, whatever isSelfHome holds. It does not touch
    /// eggCount or the participation flags.
    /// </summary>
    private void CleanRubbishSuccess()
    {
        JSONObject json = new JSONObject();
        json.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        json.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        json.AddField("ip", "192.168.1.1");
        json.AddField("pos", _uiParams.pos);
        json.AddField("egg_type", _uiParams.growState);
        // Nothing on the rubbish path sets isPlayVideo, so is_ad carries whatever value it last
        // held.
        json.AddField("is_ad", isPlayVideo);
        json.AddField("cost", 0);

        MySentManager.GetInstance().PostRequest("game/egg/gainsell", json, (JSONObject jo) =>
        {
            if (jo != null && jo["code"].ToInt() == 0)
            {
                Debug.Log("---------------------egg_GAINSELL- jo " + jo);
                GameCtrl.GetInstance().CloseEggCollectUI();
                _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, jo["data"]);
            }
            else
            {
                GameMain.GetInstance().OpenToast();
                GameCtrl.GetInstance().CloseEggCollectUI();
            }
        }, (string error) =>
        {
            GameMain.GetInstance().OpenToast();
            GameCtrl.GetInstance().CloseEggCollectUI();
            Debug.Log("清理垃圾未完成 " + error);
        });
    }
}
