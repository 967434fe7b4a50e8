/*
 * Shows a player's invited friends in two tiers. DetailsPad keeps the server data, shows each
 * tier's head count and the day's gold, and on a tab change renders one tier into the FrendsInfo
 * rows found under the friend pad. FrendsLevelButton prints a tier's count and redoes its title
 * layout at frame end. FrendsInfo switches a row between a friend card, an invite button and an
 * empty plate. Start collects the rows and wires the tab and invite callbacks, and a later Init
 * re-renders whichever tab was last shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DetailsPad : MonoBehaviour
{
    public Button btnHistory;           // 好友帮列表按钮
    public Text textGold;               // 当日贡献栏的文本
    public GameObject objTabHead;       // 吐槽标签组头

    public Button btnLevel1;            // Tab切换：一级
    public Button btnLevel2;            // Tab切换：二级

    public Text textTabGold;            // 当日*级贡献
    public Image imgTabTipsBottom;      // Tab点击后底部的提示文本

    public GameObject objFrendsInfoPad; // 好友成员信息的Pad

    public Sprite spTabTipsL1;          // 点击一级tab后的提示图片
    public Sprite spTabTipsL2;          // 点击二级tab后的提示图片

    [HideInInspector]
    public System.Action inviteListener;

    /// <summary>
    /// These rows are gathered once in Start, and their count caps how many friends a tab can show.
    /// </summary>
    private FrendsInfo[] _frendsInfos;
    private JSONObject _data;
    /// <summary>
    /// This is the index of the tab last rendered, and -1 means none yet, so Init skips
    /// re-rendering until a tab has been shown.
    /// </summary>
    private int _crtTabIdx = -1;

    void Start()
    {
        btnHistory.onClick.AddListener(OnClickedHistory);
        // OnChangeTab's bool result goes back to the tab head, and it is false only when the
        // level-two tab is refused.
        objTabHead.GetComponent<TabHead>().changeListener = OnChangeTab;
        _frendsInfos = objFrendsInfoPad.GetComponentsInChildren<FrendsInfo>();
        foreach (FrendsInfo frendsInfo in _frendsInfos)
        {
            frendsInfo.inviteListener = OnClickedInvite;
        }
    }

    public void Init(JSONObject data)
    {
        _data = data;
        // A missing or JSON-null payload is shown as zero counts and zero gold instead of being
        // read.
        bool isNull = _data == null || _data.IsNull;
        btnLevel1.GetComponent<FrendsLevelButton>().SetNum(isNull ? 0 : (int)data["total_follower"].i);
        btnLevel2.GetComponent<FrendsLevelButton>().SetNum(isNull ? 0 : (int)data["total_disciple"].i);
        // Daily gold sums both tiers, e.g. follower gold 30 and disciple gold 12 give "42金币".
        long goldDaily = isNull ? 0 : _data["today_follower_gold"].i + _data["today_disciple_gold"].i;
        textGold.text = string.Format("{0:D}金币", goldDaily);
        Debug.Log("DetailPad Init, crtTabIdx: " + _crtTabIdx);
        // Re-rendering the current tab lets its rows reflect the new data.
        if (_crtTabIdx != -1)
        {
            OnChangeTab(_crtTabIdx);
        }
    }

    private void OnClickedHistory()
    {
        // With no data the record list opens anyway, because it fetches its own pages.
        if (_data == null || _data.IsNull)
        {
            GameCtrl.GetInstance().OpenInviteRecordUI();
            return;
        }
        // The toast replaces the list only when data exists and both tier totals add up to zero.
        if (_data["total_follower"].i + _data["total_disciple"].i <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("还未拥有好友，快去邀请吧~", "");
            return;
        }
        GameCtrl.GetInstance().OpenInviteRecordUI();
    }

    private bool OnChangeTab(int idx)
    {
        if (idx == 0)
        {
            return ShowLevel1Info(idx);
        }
        if (idx == 1)
        {
            return ShowLevel2Info(idx);
        }
        return true;
    }

    private void OnClickedInvite()
    {
        if (inviteListener != null)
        {
            inviteListener();
        }
    }

    private bool ShowLevel1Info(int tabIdx)
    {
        // Without data every row goes empty, which in level-one mode shows its invite button.
        if (_data == null || _data.IsNull)
        {
            textTabGold.text = string.Format("{0:D}金币", 0);
            foreach (FrendsInfo frendsInfo in _frendsInfos)
            {
                SetFrendsInfo(frendsInfo, FrendsInfo.Mode.Level1, false);
            }
        }
        else
        {
            textTabGold.text = string.Format("{0:D}金币", _data["today_follower_gold"].i);
            // Rows are filled in list order. With three rows and two followers, rows 0 and 1 get
            // cards and row 2 gets an invite button, and followers past the last row are not
            // shown.
            List<JSONObject> followers = _data["followers"].list;
            for (int i = 0; i < _frendsInfos.Length; i++)
            {
                FrendsInfo frendsInfo = _frendsInfos[i];
                if (i < followers.Count)
                {
                    JSONObject follower = followers[i];
                    SetFrendsInfo(frendsInfo, FrendsInfo.Mode.Level1, true, follower["avatar"].str, follower["name"].str, (int)follower["gold"].i);
                }
                else
                {
                    SetFrendsInfo(frendsInfo, FrendsInfo.Mode.Level1, false);
                }
            }
        }
        imgTabTipsBottom.sprite = spTabTipsL1;
        imgTabTipsBottom.SetNativeSize();
        _crtTabIdx = tabIdx;
        return true;
    }

    private bool ShowLevel2Info(int tabIdx)
    {
        // With no data the tab still switches, and every row shows the empty plate.
        if (_data == null || _data.IsNull)
        {
            textTabGold.text = string.Format("{0:D}金币", 0);
            foreach (FrendsInfo frendsInfo in _frendsInfos)
            {
                SetFrendsInfo(frendsInfo, FrendsInfo.Mode.Level2, false);
            }
            imgTabTipsBottom.sprite = spTabTipsL2;
            imgTabTipsBottom.SetNativeSize();
            _crtTabIdx = tabIdx;
            return true;
        }

        // With data but no second-tier friends the tab is refused: a toast appears, false is
        // returned and _crtTabIdx keeps its old value.
        if (_data["total_disciple"].i <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("暂无二级好友", "");
            return false;
        }

        textTabGold.text = string.Format("{0:D}金币", _data["today_disciple_gold"].i);
        List<JSONObject> disciples = _data["disciples"].list;
        for (int i = 0; i < _frendsInfos.Length; i++)
        {
            FrendsInfo frendsInfo = _frendsInfos[i];
            if (i < disciples.Count)
            {
                JSONObject disciple = disciples[i];
                SetFrendsInfo(frendsInfo, FrendsInfo.Mode.Level2, true, disciple["avatar"].str, disciple["name"].str, (int)disciple["gold"].i);
            }
            else
            {
                SetFrendsInfo(frendsInfo, FrendsInfo.Mode.Level2, false);
            }
        }
        imgTabTipsBottom.sprite = spTabTipsL2;
        imgTabTipsBottom.SetNativeSize();
        _crtTabIdx = tabIdx;
        return true;
    }

    private void SetFrendsInfo(FrendsInfo frendsInfo, FrendsInfo.Mode mode, bool hasInfo, string avatarUrl = "", string name = "", int gold = 0)
    {
        // The mode is set first because SetNone chooses what to show from it.
        frendsInfo.SetMode(mode);
        if (!hasInfo)
        {
            frendsInfo.SetNone();
            return;
        }
        frendsInfo.SetUserInfo(avatarUrl, name, gold);
    }
}

public class FrendsInfo : MonoBehaviour
{
    public enum Mode
    {
        Level1,      // 一级
        Level2,      // 二级
    }

    public Button btnInvite;        // 邀请按钮

    public GameObject objNone;      // 邀请按钮前显示的底板
    public GameObject objUserInfo;  // 好友信息

    public Image imgAvatar;
    public Text textName;
    public Text textNum;

    [HideInInspector]
    public System.Action inviteListener;

    private Mode _mode;

    void Start()
    {
        btnInvite.onClick.AddListener(() =>
        {
            if (inviteListener != null)
            {
                inviteListener();
            }
        });
    }

    public void SetMode(Mode mode)
    {
        _mode = mode;
    }

    public void SetNone()
    {
        objUserInfo.SetActive(false);
        // Level one offers an invite button in empty rows, while level two shows a plain plate
        // instead.
        if (_mode == Mode.Level1)
        {
            btnInvite.gameObject.SetActive(true);
            objNone.SetActive(false);
        }
        else if (_mode == Mode.Level2)
        {
            btnInvite.gameObject.SetActive(false);
            objNone.SetActive(true);
        }
    }

    public void SetUserInfo(string avatarUrl, string name, int gold)
    {
        btnInvite.gameObject.SetActive(false);
        objNone.SetActive(false);
        objUserInfo.SetActive(true);
        textName.text = name;
        textNum.text = string.Format("今日：{0:D}", gold);
        // The avatar arrives asynchronously. Unity's overloaded null check on imgAvatar skips the
        // assignment if the image was destroyed in the meantime.
        MySentManager.GetInstance().LoadImageByURL(avatarUrl, s =>
        {
            if (s != null && imgAvatar != null)
            {
                imgAvatar.sprite = s;
            }
        });
    }
}

public class FrendsLevelButton : MonoBehaviour
{
    public Text textNum;
    public GameObject objTitle;

    public void SetNum(int num)
    {
        textNum.text = string.Format(" ({0:D}人)", num);
        // The rebuild runs in a coroutine so that it happens at the end of the frame, after the
        // new text is set.
        StartCoroutine(RelayoutTitle());
    }

    System.Collections.IEnumerator RelayoutTitle()
    {
        yield return new WaitForEndOfFrame();
        // The number text is sized first and its parent title second, so the title's fitter sees
        // the text's new width.
        LayoutRebuilder.ForceRebuildLayoutImmediate(textNum.GetComponent<RectTransform>());
        textNum.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(objTitle.GetComponent<RectTransform>());
        objTitle.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
