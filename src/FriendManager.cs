/*
 * A lazily created singleton that holds the friend list, the friend limit and the eggs of the
 * friend currently visited. The list comes from the friends endpoint, either when
 * REFRESH_FRIEND_DATA is raised on the EventBus or when a caller passes a response to InitFriend.
 * It is kept sorted by friends_type, then cool_time, then expire_time, ascending. UpdateFriendEggs
 * stores the visited friend's info and eggs, and RefreshCoolTime later finds that friend by name,
 * so it must be called afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendManager
{
    private static FriendManager instance;

    private int friendLimit;

    private OtherInfo otherInfo;

    private List<FriendInfo> friendList = new List<FriendInfo>();
    private List<GameData.EggItem> eggList = new List<GameData.EggItem>();
    /// <summary>
    /// The listener is added once, when GetInstance first creates the singleton.
    /// </summary>
    public FriendManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_FRIEND_DATA, OnRefreshFriendData);
    }

    void OnRefreshFriendData(object obj)
    {
        JSONObject reqData = new JSONObject();
        reqData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        reqData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        // Only a success callback is given, so a failed request leaves the old list in place.
        MySentManager.GetInstance().PostRequest("game/egg/friends", reqData, (JSONObject res) =>
        {
            InitFriend(res);
        }, null);
    }



    public static FriendManager GetInstance()
    {
        if (instance == null)
        {
            instance = new FriendManager();
        }
        return instance;
    }

    /// <summary>
    /// Returns the live list. InitFriend replaces it with a new one, so a reference kept from
    /// before then goes stale.
    /// </summary>
    public List<FriendInfo> FriendList
    {
        get
        {
            return friendList;
        }

    }

    public List<GameData.EggItem> EggList
    {
        get
        {
            return eggList;
        }

    }

    public int FriendLimit { get => friendLimit;}

    public void InitFriend(JSONObject json)
    {
        friendList.Clear();
        // The list is replaced, not refilled; the Clear above only empties the old list object.
        friendList = JsonUtility.FromJson<FriendList>(json["data"].ToString()).list;
        // The sort keys, all ascending, are friends_type, then cool_time, then expire_time. For
        // example, type 0 comes before type 1, and among type 1 a cool_time of 0 comes before 30.
        friendList.Sort((x, y) =>
        {
            if (x.friends_type != y.friends_type)
            {
                return x.friends_type.CompareTo(y.friends_type);
            }
            else
            {
                if (x.cool_time != y.cool_time)
                {
                    return x.cool_time.CompareTo(y.cool_time);
                }
                else
                {
                    return x.expire_time.CompareTo(y.expire_time);
                }
            }
        });
        // friends_limit is read from data; FriendUI compares the list count against it.
        InitFriendLimit(json["data"]["friends_limit"].ToInt());
    }

    public void AddFriend(JSONObject json)
    {
         // Entries whose nickname is already listed are skipped, so duplicates from the server are
         // not added.
         List<FriendInfo> infos = JsonUtility.FromJson<FriendList>(json["data"].ToString()).list;
        for (int i=0;i< infos.Count; i++)
        {
            if(GetFriendInfo(infos[i].nickname)==null)
            {
                friendList.Add(infos[i]);
            }
        }
        // The list is re-sorted with the same keys as InitFriend, so new friends take their place.
        friendList.Sort((x, y) =>
        {
            if (x.friends_type != y.friends_type)
            {
                return x.friends_type.CompareTo(y.friends_type);
            }
            else
            {
                if (x.cool_time != y.cool_time)
                {
                    return x.cool_time.CompareTo(y.cool_time);
                }
                else
                {
                    return x.expire_time.CompareTo(y.expire_time);
                }
            }
        });
    }

    public void RemoveFriend(string nickname)
    {
        FriendInfo friend = GetFriendInfo(nickname);
        if (friend != null)
        {
            friendList.Remove(friend);
        }
    }
    /// <summary>
    /// Nicknames act as the key; this returns the first match, or null if none.
    /// </summary>
    private FriendInfo GetFriendInfo(string nickname)
    {
        FriendInfo friend = null;
        for (int i=0;i< friendList.Count;i++)
        {
            if(friendList[i].nickname==nickname)
            {
                friend = friendList[i];
                break;
            }
        }
        return friend;
    }
    private int GetFriendIndex(string nickname)
    {
        // Returns 0 both for the first entry and when no nickname matches.
        int index=0;
        for (int i = 0; i < friendList.Count; i++)
        {
            if (friendList[i].nickname == nickname)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Wraps around: the last friend's next is the first, so with three friends the third gives the
    /// first. Returns null if the nickname is not in the list.
    /// </summary>
    public FriendInfo GetNextFriendInfo(string nickname)
    {
        FriendInfo nextFriend = null;
        for (int i = 0; i < friendList.Count; i++)
        {
            if (friendList[i].nickname == nickname)
            {
                if (i + 1 < friendList.Count)
                {
                    nextFriend = friendList[i + 1];

                }
                else
                {
                    nextFriend = friendList[0];
                }
                break;
            }
        }
        return nextFriend;
    }

    public void UpdateFriendEggs(JSONObject json)
    {
        // The whole JSON is parsed as OtherInfo, so the new egg list replaces the previous one
        // rather than merging.
        otherInfo = JsonUtility.FromJson<OtherInfo>(json.ToString());
        eggList = otherInfo.eggs;
    }

    public void RefreshCoolTime(int coolTime)
    {
        // Uses the nickname stored by the last UpdateFriendEggs. If that friend is no longer in
        // the list, GetFriendInfo returns null and a NullReferenceException follows.
        GetFriendInfo(otherInfo.nickname).cool_time = coolTime;
    }
    void InitFriendLimit(int value)
    {
        friendLimit = value;
    }
}
public class OtherInfo
{
    public string nickname;
    public string avatar;
    public List<GameData.EggItem> eggs;

}
public class FriendList
{
    public List<FriendInfo> list;
}

/// <summary>
/// Field names match the JSON keys that JsonUtility reads; FriendItem counts cool_time and
/// expire_time down by one per second.
/// </summary>
[Serializable]
public class FriendInfo
{
    public string avatar;
    public string nickname;
    public int cool_time;
    public int expire_time;
    public int friends_type;
}
