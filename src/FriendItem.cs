/*
 * One row of the friend list. It shows a friend's avatar, name and a once-per-second cooldown
 * countdown, and on a press asks the server for that friend's eggs and switches the game to that
 * friend's farm. FriendUI creates or reuses each row and calls InitfFriendItem. The row then
 * decrements the FriendInfo it was given, the same object held in FriendManager's list, so
 * cooldowns tick there too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendItem : MonoBehaviour
{
    public Image headIcon;
    public Text nameText;
    public Text countDownText;
    public Button stealEggBtn;

    private FriendInfo info;
    private int cool_time;

    private FriendUI friendUI;

    // Start is called before the first frame update
    void Start()
    {
        stealEggBtn.onClick.AddListener(OnClickStealEggBtn);
    }

    void OnClickStealEggBtn()
    {
        // This reads the cooldown that RefreshTimeDown counts down; any positive value blocks the
        // request with a toast.
        if (info.cool_time > 0)
        {
            GameCtrl.GetInstance().OpenToastUI("冷却时间未到，不能偷蛋", "");
            return;
        }
        JSONObject data = new JSONObject();
        data.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        data.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        data.AddField("nickname", info.nickname);
        // A failed request is only logged, and the player stays on the list.
        RequestUtils.Request("game/egg/stealegg/info", data, (res) =>
        {
            JumpStealEggUI(res);
        }, (int errorCode, string err) =>
        {
            Debug.Log("偷蛋失败：" + err);
        });
    }

    /// <summary>
    /// Order matters for EggCollectUI: isSelfHome goes false here, so later egg clicks use the
    /// stealsell path with this friend's nickname.
    /// </summary>
    private void JumpStealEggUI(JSONObject jo = null)
    {
        GameCtrl.GetInstance().OpenHomeUI();
        GameCtrl.GetInstance().CloseFriendUI();
        GameCtrl.GetInstance().CloseMainUI();
        GameCtrl.GetInstance().CloseLowBar();
        GameCtrl.GetInstance().OpenStealEggUI(info);
        GameCtrl.GetInstance().gameMenuUI.SetActive(true);
        GameMain.GetInstance().ShowOrHideChickenText(false);


        // Parses the response into FriendManager's egg list and otherInfo before the scene eggs
        // are refreshed from it.
        FriendManager.GetInstance().UpdateFriendEggs(jo);
        GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
        GameMain.GetInstance().isSelfHome = false;
        GameMain.GetInstance().GetChick(1);
        
        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeStealEgg))
        {
            TDManager.GetInstance().isParttakeStealEgg = 1;
            PlayerPrefs.SetInt("isParttakeStealEgg", TDManager.GetInstance().isParttakeStealEgg);
            MySentManager.GetInstance().reportAppLog("parttake_stealEgg");
        }

    }

    public void InitfFriendItem(FriendInfo friendInfo, FriendUI friendUi)
    {
        friendUI = friendUi;
        info = friendInfo;
        if (!string.IsNullOrEmpty(friendInfo.avatar))
        {
            MySentManager.GetInstance().LoadImageByURL(friendInfo.avatar, (s) =>
            {
                // The avatar loads asynchronously, so the image is checked again in case the row
                // was destroyed before the sprite arrived.
                if (s != null && headIcon != null)
                {
                    headIcon.sprite = s;
                }
            });
        }

        if (nameText != null)
        {
            nameText.text = friendInfo.nickname;
        }

        countDownText.text = "";
        if (countDownText != null)
        {
            // A running countdown is cancelled first, so a reused row does not tick twice per
            // second.
            if (IsInvoking("RefreshTimeDown"))
            {
                CancelInvoke("RefreshTimeDown");
            }
            countDownText.text = "";
            // The countdown starts at once and repeats every second.
            InvokeRepeating("RefreshTimeDown", 0f, 1);
        }
    }

    void RefreshTimeDown()
    {
        // Both counters lose one each tick; cool_time keeps going below zero after the cooldown
        // ends.
        info.cool_time -= 1;
        info.expire_time -= 1;
        countDownText.text = Constant.FormatTime(info.cool_time);
        // Only friends_type 1 expires. Removing the friend and calling InitData rebuilds every
        // row, including this one.
        if (info.expire_time <= 0 && info.friends_type == 1)
        {
            FriendManager.GetInstance().RemoveFriend(info.nickname);
            friendUI.InitData();
        }
    }
}
