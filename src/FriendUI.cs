/*
 * The friend list screen. It builds one FriendItem row per friend from FriendManager, shows the
 * player's red-packet total, and offers two ways to add a friend: an invite screen and a
 * video-gated server add. Rows are pooled in friendItemList and reused on each InitData rather
 * than destroyed. Start adds the REFRESH_MONEY_COUNT listener, which updates the money text while
 * the object lives, and OnDestroy removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendUI : MonoBehaviour
{
    public FriendItem friendItem;
    public Transform content;
    public Button addProFriendBtn;
    public Button addPerFriendBtn;

    public Text redPacketText;
    public Button withdrawBtn;

    public Image moneyIcon;
    public Text moneyText;
/// <summary>
/// Holds the rows created so far for reuse; their count never drops.
/// </summary>
private List<FriendItem> friendItemList=new List<FriendItem>();
    // Start is called before the first frame update
    void Start()
    {
        addProFriendBtn.onClick.AddListener(OnClickAddProFriendBtn);
        addPerFriendBtn.onClick.AddListener(OnClickAddPerFriendBtn);
        withdrawBtn.onClick.AddListener(OnClickWithDrawBtn);
        EventBus.GetInstance().AddListener(EventDef.REFRESH_MONEY_COUNT, RefreshRedpacketText);
    }

    private void ItemCallBack(GameObject cell, int index)
    {
        cell.GetComponent<FriendItem>().nameText.text = index.ToString();
    }

    void RefreshRedpacketText(object obj)
    {
        redPacketText.text = GameMain.GetInstance().GetGameData().config.total_packet.ToString();
    }

    void OnClickWithDrawBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawUI();
    }

    void OnClickAddPerFriendBtn()
    {
        // Both add buttons refuse once the list count reaches FriendLimit, for example 10 friends
        // with a limit of 10.
        if (FriendManager.GetInstance().FriendList.Count >= FriendManager.GetInstance().FriendLimit)
        {
            GameCtrl.GetInstance().OpenToastUI("好友已达上限","");
            return;
        }
        GameCtrl.GetInstance().OpenInviteUI();
    }

    void OnClickAddProFriendBtn()
    {
        if (FriendManager.GetInstance().FriendList.Count >= FriendManager.GetInstance().FriendLimit)
        {
            GameCtrl.GetInstance().OpenToastUI("好友已达上限","");
            return;
        }
        // The participation flag is set and logged on the first press, before the video plays.
        if (!System.Convert.ToBoolean(TDManager.GetInstance().isParttakeAddFriend))
        {
            TDManager.GetInstance().isParttakeAddFriend = 1;
            PlayerPrefs.SetInt("isParttakeAddFriend", TDManager.GetInstance().isParttakeAddFriend);
            MySentManager.GetInstance().reportAppLog("parttake_addFriend");
        }

        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", "addprofriend");
        
        // The add request is sent only after the video succeeds; a video error is shown as a toast
        // with its text.
        MySentManager.GetInstance().ADVideo(adParams,(res)=> {
            AddProPlayVideoSuccess();
        },(err)=> {
            GameCtrl.GetInstance().OpenToastUI(err, "");
        }); 

    }

    /// <summary>
    /// A request error or a non-zero code is told to the player; nothing is resent.
    /// </summary>
    private void AddProPlayVideoSuccess()
    {
        JSONObject data = new JSONObject();
        data.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        data.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);

        MySentManager.GetInstance().PostRequest("game/egg/friends/add", data, (res) => { AddFriendSuccess(res); }, (error) =>
        {
            Debug.Log(error);
            GameCtrl.GetInstance().OpenToastUI("添加好友失败!!!", "");
        });

    }

    /// <summary>
    /// A null response or a non-zero code shows the failure toast. On success, the new friends are
    /// merged into FriendManager and the rows rebuilt.
    /// </summary>
    void AddFriendSuccess(JSONObject jo)
    {
        if (jo != null && jo["code"].ToInt() == 0)
        {
            FriendManager.GetInstance().AddFriend(jo);
            MySentManager.GetInstance().reportAppLog("complete_addFriend");
            InitData();
        }
        else {
            GameCtrl.GetInstance().OpenToastUI("添加好友失败!!!", "");
        } 
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseFriendUI();
    }

    /// <summary>
    /// All rows are hidden first. Then row i is reused if it exists or created under content, so
    /// rows beyond the friend count stay hidden. For example, 5 pooled rows and 3 friends leave
    /// rows 3 and 4 hidden, while 7 friends add 2 new rows.
    /// </summary>
    public void InitData()
    {
        HideFriendItem();
        List<FriendInfo> friends = FriendManager.GetInstance().FriendList;
        for (int i = 0; i < friends.Count; i++)
        {
            if (i + 1 > friendItemList.Count)
            {
                FriendItem item = Instantiate(friendItem, content);
                item.InitfFriendItem(friends[i], this);
                friendItemList.Add(item);
            }
            else
            {
                friendItemList[i].gameObject.SetActive(true);
                friendItemList[i].InitfFriendItem(friends[i], this);
            }
        }
        // Shows total_packet from the game config; redPacketText is a separate field, updated by
        // the event.
        moneyText.text = GameMain.GetInstance().GetGameData().config.total_packet.ToString();
    }

    /// <summary>
    /// Hiding the rows on disable leaves them ready for the next InitData.
    /// </summary>
    private void OnDisable()
    {
        HideFriendItem();
    }

    void HideFriendItem()
    {
        for (int j = 0; j < friendItemList.Count; j++)
        {
            friendItemList[j].gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        EventBus.GetInstance().RemoveListener(EventDef.REFRESH_MONEY_COUNT, RefreshRedpacketText);
    }
}
