/*
 * Sets up one scrolling name row: the name comes from the entry, and the head icon is a random
 * pick from sprites. A caption and a text colour follow, chosen by the entry's stage. While the
 * shared clock-in status is past the two enrolment values, the entry's clockInStage is overwritten
 * from clockInData counts before the switch reads it. So in that phase the caption follows the
 * current counts, not the stored stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarrageItem : MonoBehaviour
{
    public Image headicon;
    public Text nameText;
    public Text timeText;
    public GameObject eliminateObj;
    public GameObject successsObj;
    public Sprite[] sprites;

    public void InitData(ClockInName info)
    {
        nameText.text = info.clockInname;
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
        // Length-1; sprites must hold at least one sprite.
        headicon.sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];

        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;
        int hour = System.DateTime.Now.Hour;
        int minutes = System.DateTime.Now.Minute;
        // The two weights are players who checked in and applicants who have not, e.g. punch 30
        // and applicants 100 give weights 30 and 70.
        if (ClockInManager.GetInstance().clockInData.status != (int)ClockInBtnType.EnrollNoSucc && ClockInManager.GetInstance().clockInData.status != (int)ClockInBtnType.EnrollSucc)
        {
            List<int> weights = new List<int>();
            weights.Add(ClockInManager.GetInstance().clockInData.punch);
            weights.Add(ClockInManager.GetInstance().clockInData.applicants - ClockInManager.GetInstance().clockInData.punch);
            int index = Constant.GetIndex(weights);
            // GetIndex returns a position in weights, so adding 1 maps position 0 and 1 onto stage
            // values starting at 1.
            info.clockInStage = 1 + index;
        }
        // A stage matching no case leaves timeText, colours and both marker objects as they were.
        // The Enroll case also leaves the marker objects untouched, so a reused row keeps whatever
        // an earlier call set.
        switch (info.clockInStage)
        {
            case (int)ClockState.Enroll:
                timeText.text = string.Format("{0}/{1} 报名成功", month, day);
                SetTextColor(true);
                break;
            case (int)ClockState.SClockIn:
                timeText.text = string.Format("{0} 打卡成功", ClockInManager.GetInstance().GetCurDayTime(hour, minutes));
                successsObj.SetActive(true);
                eliminateObj.SetActive(false);
                SetTextColor(true);
                break;
            case (int)ClockState.eliminate:
                timeText.text = string.Format("{0} 未打卡", ClockInManager.GetInstance().GetCurStageTime(9, 1));
                successsObj.SetActive(false);
                eliminateObj.SetActive(true);
                SetTextColor(false);
                break;
        }
    }

    /// <summary>
    /// Both texts always get the same colour: one hex value for enrolled or checked-in rows,
    /// another for rows shown as eliminated.
    /// </summary>
    public void SetTextColor(bool isClockIn)
    {
        if (isClockIn)
        {
            nameText.color = Constant.HexToColor("f6cfd2");
            timeText.color = Constant.HexToColor("f6cfd2");
        }
        else
        {
            nameText.color = Constant.HexToColor("ce848a");
            timeText.color = Constant.HexToColor("ce848a");
        }
    }
}
