/*
 * Renders one task row from a server JSON item. Init fills in the title, progress bar and text,
 * reward count and optional remaining-times text, then sets the button from status 0, 1 or 2.
 * Clicks pass the stored item to the IOnClickTaskItemBtn handler, so they always refer to the
 * latest Init. OnDisable drops both references, after which clicks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : MonoBehaviour
{
    public Text textTitle;
    public Text textNum;
    public Text textSaveTimes;
    public Text textAddTimes;
    public Text textProgress;
    public Slider barProgress;
    public Image imgIcon;
    public Button btnReceive;

    public Sprite spBgBtnReceive;
    public Sprite spBgBtnToRun;
    public Sprite spBgBtnReceived;
    public Sprite spBgBtnWatchAd;

    /// <summary>
    /// SetOtherInfo replaces {n} with cycle_count, and the size tag enlarges the number as rich
    /// text.
    /// </summary>
    private static readonly string SAVE_TIMES_FORMAT = "今日剩余次数：<size=34>{n}</size> 次";

    private static readonly string ADD_TIMES_FORMAT = "| 打卡天数+<size=42>{n}</size>";

    private JSONObject _itemData;
    private IOnClickTaskItemBtn _clickHandler;

    public void Init(JSONObject itemData, IOnClickTaskItemBtn clickHandler)
    {
        Debug.Log("---------------" + itemData);
        _itemData = itemData;
        _clickHandler = clickHandler;

        textTitle.text = itemData["name"].str;
        int progress = (int)itemData["count"].i;
        int barLength = (int)itemData["config"]["count"].i;
        // A zero or negative target is guarded: count 3 of 5 gives 0.6, and a target of 0 gives 0.
        barProgress.value = barLength > 0 ? (float)progress / barLength : 0;
        textProgress.text = progress + "/" + barLength;
        SetRewardInfo(itemData["reward"]);
        SetOtherInfo(itemData);

        // Old listeners are cleared before the status branch adds one, because a row can be
        // re-initialised with new data.
        btnReceive.onClick.RemoveAllListeners();

        switch (itemData["status"].i)
        {
            case 0:
                ShowToRun();
                break;
            case 1:
                ShowReceive();
                break;
            case 2:
                ShowReceived();
                break;
            default:
                // A status outside 0 to 2 throws and leaves the row partly filled.
                throw new Exception("Unsupported sign in status.");
        }
    }

    private void OnDisable()
    {
        _itemData = null;
        _clickHandler = null;
    }

    private void SetRewardInfo(JSONObject rewardJson)
    {
        if (rewardJson == null || rewardJson.IsNull)
        {
            throw new Exception("reward info error.");
        }

        // An empty reward object throws here. A reward whose only key is pay_sign throws in
        // GetRewardName.
        if (rewardJson.keys.Count <= 0)
        {
            throw new Exception("reward info error.");
        }

        textAddTimes.gameObject.SetActive(false);
        string rewardName = GetRewardName(rewardJson);
        imgIcon.SetNativeSize();
        textNum.text = "x" + (int)rewardJson[rewardName].i;
    }

    /// <summary>
    /// Returns the first key that is not pay_sign, in the JSONObject's stored key order. For
    /// example, keys pay_sign and coin give coin.
    /// </summary>
    public static string GetRewardName(JSONObject rewardJson)
    {
        List<string> nameList = rewardJson.keys.Where(s => !s.Equals("pay_sign")).ToList();
        if (nameList.Count <= 0)
        {
            throw new Exception("reward info error.");
        }

        return nameList[0];
    }

    private void SetOtherInfo(JSONObject itemData)
    {
        // The remaining-times text is shown only when show_cycle_count is 1, filled with
        // cycle_count.
        if (itemData["show_cycle_count"].i == 1)
        {
            textSaveTimes.text = SAVE_TIMES_FORMAT.Replace("{n}", itemData["cycle_count"].i + "");
            textSaveTimes.gameObject.SetActive(true);
        }
        else
        {
            textSaveTimes.gameObject.SetActive(false);
        }
    }

    private void ShowToRun()
    {
        // Status 0 uses the watch-ad sprite when config.action is watch_ad and the go sprite
        // otherwise. Both send the click to ToRun.
        if (_itemData["config"]["action"].str == "watch_ad")
        {
            btnReceive.GetComponent<Image>().sprite = spBgBtnWatchAd;
        }
        else
        {
            btnReceive.GetComponent<Image>().sprite = spBgBtnToRun;
        }
        btnReceive.onClick.AddListener(OnClickedToRun);
        btnReceive.enabled = true;
    }

    private void ShowReceive()
    {
        btnReceive.GetComponent<Image>().sprite = spBgBtnReceive;
        btnReceive.onClick.AddListener(OnClickedReceive);
        btnReceive.enabled = true;
    }

    private void ShowReceived()
    {
        btnReceive.GetComponent<Image>().sprite = spBgBtnReceived;
        // Disabling the Button component stops it reacting, and no listener is added for this
        // state.
        btnReceive.enabled = false;
    }

    private void OnClickedToRun()
    {
        _clickHandler?.ToRun(_itemData);
    }

    private void OnClickedReceive()
    {
        _clickHandler?.ToReceive(_itemData);
    }
}
