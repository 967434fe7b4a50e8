/*
 * Drives the friend egg-stealing screen around friendInfo, the current friend, whose nickname
 * every friend request uses. Next fetches the following friend's eggs. Steal posts
 * game/egg/stealegg and passes the result to HorseRaceLamp's draw animation. Both back buttons
 * reload the player's own eggs before switching home. While enabled, the screen listens for
 * REFRESH_STEALEGG_DATA and refetches the current friend's eggs. Request failures show GameMain's
 * toast.
 */
using UnityEngine;
using UnityEngine.UI;

public class StealUI : MonoBehaviour
{
    public Button backHomeBtn;
    public Button randomStealEggBtn;
    public Button backBtn;
    public Button nextBtn;

    public Image friendIcon;
    public Text friendNameText;

    /// <summary>
    /// Null means there is no friend to steal from. Next and steal both check it, but InitInfo
    /// reads it without a check.
    /// </summary>
    private FriendInfo friendInfo;
    
    void Start()
    {
        backHomeBtn.onClick.AddListener(() =>
        {
            OnClickBackHomeBtn();
        });
        randomStealEggBtn.onClick.AddListener(() =>
        {
            OnClickRandomStealEggBtn();
        });
        // backBtn does the same thing as backHomeBtn.
        backBtn.onClick.AddListener(() =>
        {
            OnClickBackHomeBtn();
        });
        nextBtn.onClick.AddListener(() =>
        {
            OnClicNextBtn();
        });
    }

    private void OnEnable()
    {
        // The listener is added on enable and removed on disable, so a hidden screen does not
        // refetch and reopening does not add duplicates.
        EventBus.GetInstance().AddListener(EventDef.REFRESH_STEALEGG_DATA, OnRefreshStealEgg);
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.REFRESH_STEALEGG_DATA, OnRefreshStealEgg);
    }


    void OnRefreshStealEgg(object obj)
    {
        if (friendInfo != null)
        {
            JSONObject jsonInfo = new JSONObject();
            jsonInfo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            jsonInfo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            jsonInfo.AddField("nickname", friendInfo.nickname);

            MySentManager.GetInstance().PostRequest("game/egg/stealegg/info", jsonInfo, jo =>
            {
                // Re-applies the same friend, replaces the cached friend eggs with the reply's
                // data, then redraws the eggs.
                InitInfo(friendInfo);
                FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
                GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);

            }, err =>
            {
                GameMain.GetInstance().OpenToast();
            });
        }
    }


    private void OnClicNextBtn()
    {
        // Moving on while the draw animation plays would change friendInfo in the middle of the
        // draw.
        if (HorseRaceLamp.GetInstance().isOnClickPlaying)//点击抽取动画没播完，不能下一个
        {
            GameCtrl.GetInstance().OpenToastUI("正在偷好友蛋中，暂不能跳转","");
            return ;
        }
        if (friendInfo != null)
        {
            // Advances from the current nickname through FriendManager. A null result means no
            // friend is left, and the else branch below shows a toast. If friendInfo is already
            // null, it stays null.
            friendInfo = FriendManager.GetInstance().GetNextFriendInfo(friendInfo.nickname);
        }

        if (friendInfo != null)
        {
            FriendInfo next = friendInfo;
            JSONObject jsonInfo = new JSONObject();
            jsonInfo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            jsonInfo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            jsonInfo.AddField("nickname", friendInfo.nickname);
            Debug.Log(friendInfo.nickname);

            RequestUtils.Request("game/egg/stealegg/info",  jsonInfo, jo =>
            {
                // The friend chosen by this tap, whatever a later tap has done to the field.
                InitInfo(next);
                // Here the whole reply is passed to UpdateFriendEggs, and the halo is hidden
                // before the eggs are redrawn.
                FriendManager.GetInstance().UpdateFriendEggs(jo);
                HorseRaceLamp.GetInstance().HideHaloImg();
                GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);

            }, (errorCode,err) =>
            {
                GameMain.GetInstance().OpenToast();
            });
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("好友已偷完,稍等","");
        }

    }

    private void OnClickRandomStealEggBtn()
    {
        if (friendInfo == null)
        {
            GameCtrl.GetInstance().OpenToastUI("好友已偷完,稍等","");
        }
        else
        {
            // The finger hint is hidden as soon as a steal starts.
            GameMain.GetInstance().FingerShowOrHide(false);
            JSONObject jsonParams = new JSONObject();
            jsonParams.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            jsonParams.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            jsonParams.AddField("nickname", friendInfo.nickname);
            // The nickname is captured here so that StealEggSuccess reports the friend the request
            // was for, even if friendInfo changes before the reply.
            string nickname = friendInfo.nickname;

            MySentManager.GetInstance().PostRequest("game/egg/stealegg", jsonParams, jo => StealEggSuccess(jo, nickname), err =>
            {
                GameMain.GetInstance().OpenToast();
            });
        }
    }

    /// <summary>
    /// Posts game/egg to reload the player's own eggs. The screen changes only once that succeeds,
    /// in LoadEggsDataSuccessCallBack.
    /// </summary>
    private void OnClickBackHomeBtn()
    {
        JSONObject loadEggsJsonInfo = new JSONObject();
        loadEggsJsonInfo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        loadEggsJsonInfo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);

        loadEggsJsonInfo.AddField("ip", "192.168.1.1");
        MySentManager.GetInstance().PostRequest("game/egg", loadEggsJsonInfo, LoadEggsDataSuccessCallBack, error =>
        {
            GameMain.GetInstance().OpenToast();
        });


    }

    private void LoadEggsDataSuccessCallBack(JSONObject obj)
    {
        if (obj != null && obj["code"].ToInt() == 0)
        {
            // CallBackMature gets the egg reply with BackHomeSuccess as its callback. GetChick(5)
            // is called right after, without waiting for that callback.
            GameMain.GetInstance().CallBackMature(obj, BackHomeSuccess);
            GameMain.GetInstance().GetChick(5);
        }
        else
        {
            GameMain.GetInstance().OpenToast();
        }

    }

    private void BackHomeSuccess()
    {
        // isSelfHome is set true first, so from then on RedPacketUI sells eggs through gainsell
        // rather than stealsell.
        GameMain.GetInstance().isSelfHome = true;
        GameCtrl.GetInstance().CloseStealEggUI();
        GameCtrl.GetInstance().OpenFriendUI();
        GameCtrl.GetInstance().OpenLowBar();
        HorseRaceLamp.GetInstance().HideHaloImg();
        GameMain.GetInstance().RefreshNoticePlay(false);
        GameMain.GetInstance().ShowOrHideChickenText(true);
    }

    private void StealEggSuccess(JSONObject obj, string nickname)
    {
        // Any reply without code 0, including one missing the code field, gets the steal-limit
        // toast.
        if (obj.HasField("code") && obj["code"].ToInt() == 0)
        {
            HorseRaceLamp.GetInstance().OnClickDrawFun(obj["data"], nickname);
            MySentManager.GetInstance().reportAppLog("complete_stealEgg");
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("该用户可偷取次数已达上限！","");
        }
    }


    public void InitInfo(FriendInfo info)
    {
        friendInfo = info;
        // The name is set at once, but the avatar loads asynchronously. It is applied only if a
        // sprite arrives and friendIcon still exists. An empty avatar URL skips loading and leaves
        // the previous icon.
        if (!string.IsNullOrEmpty(friendInfo.avatar))
        {
            MySentManager.GetInstance().LoadImageByURL(friendInfo.avatar, s =>
            {
                if (s != null && friendIcon != null)
                {
                    friendIcon.sprite = s;
                }
            });
        }
        friendNameText.text = info.nickname;
    }
}
