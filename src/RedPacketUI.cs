/*
 * Shows a red-packet reward dialog that works in one of two modes: an egg mode set by the InitData
 * overload taking UIParams, and an indexed mode set by the overload taking an index and a
 * callback. The last InitData call picks the mode through _uiParams. Tapping get plays a rewarded
 * video through MySentManager.ADVideo. On success, VideoRedPacketSuccess posts a reward request
 * whose endpoint depends on the mode and on whether the player is at their own home, then closes
 * the dialog through GameCtrl and shows the amount received. In egg mode, give-up posts a
 * zero-cost sell; in the other mode it only closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class RedPacketUI : MonoBehaviour
{
    public Button giveupBtn;

    public Button getBtn;
    /// <summary>
    /// Non-null selects egg mode and carries pos, growState and the _closeHandler called after an
    /// egg sell. The egg InitData sets it and the indexed InitData clears it.
    /// </summary>
    private UIParams _uiParams;

    /// <summary>
    /// Indexed mode uses element index - 1 (index 1 gives element 0) and egg mode uses element 3,
    /// so at least four sprites are needed.
    /// </summary>
    public Sprite[] titleSpriteArr;
    /// <summary>
    /// Picked by openRedPacketUICount % 3, so only the first three entries are ever shown.
    /// </summary>
    public Sprite[] raidersSpriteArr;
    public Image titleImg;
    public Image methodImage;
    /// <summary>
    /// Sent as packet_type and used to choose the analytics pos. 1 and 2 match RedPacketMode and 3
    /// is the bubble case. It stays 0 until the indexed InitData runs.
    /// </summary>
    int _index = 0;

    /// <summary>
    /// Sent as is_ad. It is set true before the video reward request and false before the give-up
    /// sell.
    /// </summary>
    bool isAd;
    /// <summary>
    /// Friend nickname, sent only with the steal-sell request when the player is not at their own
    /// home.
    /// </summary>
    string nickName=null;

    Action _action;
    /// <summary>
    /// Counts the enables on which the guide image was shown. It is incremented before use, so the
    /// first sprite shown is element 1, then 2, then 0.
    /// </summary>
    int openRedPacketUICount;

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once in Start, so hiding and re-showing the dialog does not stack
        // handlers.
        giveupBtn.onClick.AddListener(OnClickGiveUpBtn);
        getBtn.onClick.AddListener(OnClickGetBtn);
    }

    private void OnEnable()
    {
        // The get button ignores taps for 0.6 s after each show. The delayed call below turns them
        // back on.
        getBtn.GetComponent<Image>().raycastTarget = false;
        GameCtrl.GetInstance().CheckShowInsterAD();

        // The guide image appears only when raiders_value is at most ecpm_config.used_times and
        // IsSpread is true. For example, raiders_value 3 with used_times 5 shows it, while
        // used_times 2 hides it.
        if (GameMain.GetInstance().GetGameData().gameConfig.raiders_value <= GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times && MySentManager.GetInstance().IsSpread())//有攻略才显示
        {
            methodImage.gameObject.SetActive(true);
            openRedPacketUICount++;
            // Counts 1, 2, 3 and 4 select sprites 1, 2, 0 and 1.
            methodImage.sprite = raidersSpriteArr[openRedPacketUICount%3];
            methodImage.SetNativeSize();
        }
        else
        {
            methodImage.gameObject.SetActive(false);
        }
        LeanTween.delayedCall(0.6f, (res) =>
        {
            getBtn.GetComponent<Image>().raycastTarget = true;
        });
    }


    /// <summary>
    /// Only builds the analytics pos for the video call. The reward request is left to
    /// VideoRedPacketSuccess, and the empty error callback leaves the dialog open if the video
    /// fails.
    /// </summary>
    private void OnClickGetBtn()
    {
        JSONObject eventParams = new JSONObject();
        // Egg mode is checked first because the egg InitData does not reset _index. If _index is
        // none of 1 to 3, no pos field is added.
        if (_uiParams != null)
        {
            eventParams.AddField("pos", "surprise");
        }
        else if (_index == RedPacketMode.New)
        {
            eventParams.AddField("pos", "login");
        }
        else if (_index == RedPacketMode.WindFall)
        {
            eventParams.AddField("pos", "windfall");
        }
        else if (_index == 3)
        {
            eventParams.AddField("pos", "bubble");
        }


        MySentManager.GetInstance().ADVideo(eventParams, VideoRedPacketSuccess, (string err) =>
        {
        });
    }


    /// <summary>
    /// 是否传入自己点破蛋后的 请求消息
    /// </summary>
    public void InitData(UIParams uiParams, string nickname = null)
    {
        // Egg-mode setup: stores the params and nickname and shows title sprite 3. _index and
        // _action keep whatever values they had before.
        _uiParams = uiParams;
        nickName = nickname;
        titleImg.sprite = titleSpriteArr[3];

        // The first egg-mode dialog sets isParttakeSurpurse to 1, saves it in PlayerPrefs and
        // reports parttake_surpurse. Later calls skip this because the flag then converts to true.
        if (System.Convert.ToBoolean(TDManager.GetInstance().isParttakeSurpurse) == false)
        {
            TDManager.GetInstance().isParttakeSurpurse = 1;
            PlayerPrefs.SetInt("isParttakeSurpurse", TDManager.GetInstance().isParttakeSurpurse);
            MySentManager.GetInstance().reportAppLog("parttake_surpurse");
        }
    }

    //index 1.登录 2.幸运风 3.气泡
    public static class RedPacketMode
    {
        /// <summary>
        /// Only 1 and 2 have names here. The bubble value 3 is written as a literal in
        /// OnClickGetBtn and VideoRedPacketSuccess.
        /// </summary>
        public const int New = 1;
        public const int WindFall = 2;
    }

    public void InitData(int index, Action action)
    {
        // index must be at least 1 so that index - 1 is a valid title position; index 3 uses
        // element 2. Clearing _uiParams moves both buttons out of egg mode.
        _action = action;
        _index = index;
        titleImg.sprite = titleSpriteArr[index - 1];
        _uiParams = null;
    }


    /// <summary>
    /// Runs as the ADVideo success callback. If the video JSON has a reward field, that value is
    /// sent as cost and shown as the amount instead of the server's figure.
    /// </summary>
    private void VideoRedPacketSuccess(JSONObject json)
    {
        isAd = true;


        JSONObject jsonParams = new JSONObject();
        jsonParams.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jsonParams.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        // Egg mode then branches on isSelfHome. At home it posts game/egg/gainsell; at a friend's
        // home it posts game/egg/stealsell with the nickname.
        if (_uiParams != null)
        {
            jsonParams.AddField("pos", _uiParams.pos);
            jsonParams.AddField("egg_type", _uiParams.growState);
            jsonParams.AddField("is_ad", isAd);
            if (json.HasField("reward"))
            {
                jsonParams.AddField("cost", json["reward"]);
            }

            if (GameMain.GetInstance().isSelfHome)
            {
                jsonParams.AddField("ip", "192.168.1.1");
                MySentManager.GetInstance().PostRequest("game/egg/gainsell", jsonParams, jo =>
                {
                    // A code of 0 counts as success. A null reply or any other code closes the
                    // dialog and shows the generic toast.
                    if (jo != null && jo["code"].ToInt() == 0)
                    {
                        Debug.Log("---------------------Redpacket - jo " + jo);

                        if (json.HasField("reward"))
                        {
                            GameCtrl.GetInstance().OpenReceiveCompleteUI(json["reward"].ToString());
                        }
                        else
                        {
                            // Without a video reward, the amount shown comes from data.sold_packet
                            // in the server reply.
                            GameCtrl.GetInstance().OpenReceiveCompleteUI(jo["data"]["sold_packet"].ToString());
                        }
                        MySentManager.GetInstance().reportAppLog("complete_surpurse");

                        GameCtrl.GetInstance().CloseRedPacketUI();

                        // The dialog is already closed when the caller is handed sellSuccess and
                        // the reply.
                        _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, jo);
                    }
                    else
                    {
                        GameCtrl.GetInstance().CloseRedPacketUI();
                        GameMain.GetInstance().OpenToast();
                    }
                }, error =>
                {
                    GameCtrl.GetInstance().CloseRedPacketUI();
                    GameMain.GetInstance().OpenToast();
                });
            }
            else
            {
                jsonParams.AddField("nickname", nickName);
                MySentManager.GetInstance().PostRequest("game/egg/stealsell", jsonParams, jo =>
                {
                    if (jo != null && jo["code"].ToInt() == 0)
                    {
                        Debug.Log("---------------------egg_GAINSELL- jo " + jo);

                        // The friend's egg data replaces the cached list, and the eggs are redrawn
                        // from FriendManager.EggList before the amount is shown.
                        FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
                        GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);

                        GameCtrl.GetInstance().OpenReceiveCompleteUI(jo["sold_packet"].ToString());
                        GameCtrl.GetInstance().CloseRedPacketUI();
                    }
                    else
                    {
                        // On a failed steal-sell the dialog stays open and only a toast is shown.
                        GameCtrl.GetInstance().OpenToastUI("偷蛋失败!!!", "");
                    }
                }, error =>
                {
                    GameCtrl.GetInstance().OpenToastUI("偷蛋失败!!!", "");
                });
            }
        }
        else
        {
            // Indexed mode posts game/packet/reward with the packet type and a reward count of 1.
            jsonParams.AddField("packet_type", _index);
            jsonParams.AddField("reward_times", 1);
            if (json.HasField("reward"))
            {
                jsonParams.AddField("cost", json["reward"]);
            }
            MySentManager.GetInstance().PostRequest("game/packet/reward", jsonParams, res =>
            {
                // The dialog closes before the result is checked, so it closes on success and on a
                // non-zero code alike.
                GameCtrl.GetInstance().CloseRedPacketUI();
                if (res != null && res["code"].ToInt() == 0)
                {
                    if (json.HasField("reward"))
                    {
                        GameCtrl.GetInstance().OpenReceiveCompleteUI(json["reward"].ToString());
                    }
                    else
                    {
                        GameCtrl.GetInstance().OpenReceiveCompleteUI(res["data"]["price"].ToString());
                    }

                    // The callback given to the indexed InitData runs only after a successful
                    // reward.
                    _action?.Invoke();

                    // The first bubble reward sets isParttakeBubble to 1, saves it and reports
                    // parttake_bubble once. Every successful bubble reward also reports
                    // complete_bubble below.
                    if (_index==3&&System.Convert.ToBoolean(TDManager.GetInstance().isParttakeBubble) == false)
                    {
                        TDManager.GetInstance().isParttakeBubble = 1;
                        PlayerPrefs.SetInt("isParttakeBubble", TDManager.GetInstance().isParttakeBubble);
                        MySentManager.GetInstance().reportAppLog("parttake_bubble");
                    }

                    if (_index == 3 )
                    {
                        MySentManager.GetInstance().reportAppLog("complete_bubble");
                    }
                }
                else
                {
                    GameMain.GetInstance().OpenToast();
                }
            }, error =>
            {
                GameCtrl.GetInstance().CloseRedPacketUI();
                GameMain.GetInstance().OpenToast();
            });
        }
        
        // This runs as soon as the request is sent, not when it returns, so the windfall interval
        // is reset whether or not the reward succeeds.
        GameMain.GetInstance().SetWindFallTimeInterval(null);
    }


    private void Success(JSONObject js)
    {
        
    }

    private void OnClickGiveUpBtn()
    {
        // In egg mode, giving up still sells the egg through gainsell, with is_ad false and cost
        // 0. The caller then receives sellSuccess just as after a video sell.
        if (_uiParams != null)
        {
            isAd = false;
            JSONObject jsonParams = new JSONObject();
            jsonParams.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            jsonParams.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            jsonParams.AddField("ip", "192.168.1.1");
            jsonParams.AddField("pos", _uiParams.pos);
            jsonParams.AddField("egg_type", _uiParams.growState);
            jsonParams.AddField("is_ad", isAd);
            jsonParams.AddField("cost", 0);

            MySentManager.GetInstance().PostRequest("game/egg/gainsell", jsonParams, jo =>
            {
                if (jo != null && jo["code"].ToInt() == 0)
                {
                    Debug.Log("放弃红包成功 " + jo);
                    GameCtrl.GetInstance().CloseRedPacketUI();
                    _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, jo);
                }
                else
                {
                    GameCtrl.GetInstance().CloseRedPacketUI();
                    GameMain.GetInstance().OpenToast();
                }
            }, error =>
            {
                GameCtrl.GetInstance().CloseRedPacketUI();
                GameMain.GetInstance().OpenToast();
                Debug.Log("放弃红包失败 " + error);
            });
        }
        else
        {
            GameCtrl.GetInstance().CloseRedPacketUI();
        }

        // Both branches reset the windfall interval and check for an interstitial ad right away,
        // without waiting for the sell request.
        GameMain.GetInstance().SetWindFallTimeInterval(null);
        GameCtrl.GetInstance().CheckShowInsterAD();

    }


}
