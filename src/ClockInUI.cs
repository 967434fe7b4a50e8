/*
 * Drives the clock-in event panel from the shared ClockInManager.clockInData. OnEnable picks the
 * rules view or the clock-in view by status, fills in counts and estimates, sets button states and
 * starts CreateBarrage. CreateBarrage spawns pooled BarrageItem rows from nameList into fixed
 * slots and tweens them left. Enrolling posts status 1; checking in first plays an ad video and
 * then posts status 2. Each success updates clockInData.status locally and passes the player's own
 * name to AddClockInName through AddName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClockInUI : MonoBehaviour
{
    public Text stageNumText;
    public Text timeText;
    public Text moneyText;
    public Text enrollText;
    public Text clockInSuccessText;
    public Text eliminateText;
    public Text estimateText;
    public Button enrollBtn;
    public Text enrollBtnText;
    public Button clockInBtn;
    public Text clockInBtnText;
    public Button backBtn;

    public GameObject ruleObj;
    public GameObject clockInObj;

    public GameObject barrageItem;
    public Transform enrollParent;
    public Transform clockInParent;
    public GameObject ruleTextObj;

    /// <summary>
    /// Rows start at x 900 and are tweened to -900. The enrolment view cycles through two rows and
    /// the clock-in view through three.
    /// </summary>
    Vector2[] enrollSlots = new Vector2[] { new Vector2(900, 80), new Vector2(900, -80) };
    Vector2[] clockInSlots = new Vector2[] { new Vector2(900, 161), new Vector2(900, 0), new Vector2(900, -161) };
    /// <summary>
    /// Next nameList position for CreateBarrage; it wraps to 0 after the last name and is reset in
    /// OnDisable.
    /// </summary>
    int index;
    /// <summary>
    /// notSuccSp marks a button that can still be pressed; successSp marks a finished or
    /// unavailable action.
    /// </summary>
    public Sprite notSuccSp;
    public Sprite successSp;

    private void Start()
    {
        enrollBtn.onClick.AddListener(OnClickEnrollBtn);
        clockInBtn.onClick.AddListener(OnClickClockInBtn);
        backBtn.onClick.AddListener(OnClickBackBtn);
        // Ten rows are preloaded under enrollParent; rows used in the clock-in view are reparented
        // in CreateBarrage.
        ObjectPool.instance.Preload(barrageItem, 10, enrollParent.transform);
    }

    private void OnEnable()
    {
        // A status outside the four known values leaves both views as they were last set.
        if (ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.EnrollNoSucc || ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.EnrollSucc)
        {
            ruleObj.SetActive(true);
            clockInObj.SetActive(false);
        }
        else if(ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.clockInNoSucc || ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.clockInSucc)
        {
            ruleObj.SetActive(false);
            clockInObj.SetActive(true);
        }
        stageNumText.text = string.Format("{0}期", ClockInManager.GetInstance().clockInData.issue);
        timeText.text = string.Format("{0}", ClockInManager.GetInstance().clockInData.date);
        // Money is shown unformatted. Below, amount 100 with 8 applicants shows 12.5 per person,
        // since F1 keeps one decimal.
        moneyText.text = ClockInManager.GetInstance().clockInData.amount.ToString();
        // Estimate is amount divided by applicants as double; with no applicants yet the first
        // one would take the whole amount.
        enrollText.text = string.Format("当前{0}人报名，预计每人可分{1}元", ClockInManager.GetInstance().clockInData.applicants, (ClockInManager.GetInstance().clockInData.amount / System.Convert.ToDouble(System.Math.Max(1, ClockInManager.GetInstance().clockInData.applicants))).ToString("F1"));
        //status: 0未报名1报名成功2未打卡3打卡成功
        if (ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.EnrollNoSucc)
        {
            // In both enrolment states the barrage runs; only the button look, label and
            // interactivity differ.
            enrollBtn.GetComponent<Image>().sprite = notSuccSp;
            enrollBtn.interactable = true;
            enrollBtnText.text = "立即报名";
            StartCoroutine(CreateBarrage());
        }
        else if (ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.EnrollSucc)
        {            
            enrollBtn.GetComponent<Image>().sprite = successSp;
            enrollBtn.interactable = false;
            enrollBtnText.text = "已报名";
            StartCoroutine(CreateBarrage());
        }
        else if (ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.clockInNoSucc)
        {
            // Before the section opens, the rules text replaces the barrage, no barrage is started
            // and the button is disabled with a "not open" label.
            if (ClockInManager.GetInstance().IsSectionBefore())
            {
                ruleTextObj.SetActive(true);
                clockInParent.gameObject.SetActive(false);
                clockInBtn.GetComponent<Image>().sprite = successSp;
                clockInBtn.interactable = false;
                clockInBtnText.text = "活动未开启";
            }
            else
            {
                ruleTextObj.SetActive(false);
                clockInParent.gameObject.SetActive(true);
                clockInBtn.GetComponent<Image>().sprite = notSuccSp;
                clockInBtn.interactable = true;
                clockInBtnText.text = "立即打卡";

                StartCoroutine(CreateBarrage());
            }
            // Counts are filled in for both sub-cases, so the figures show even while the section
            // is closed.
            InitClockInText();
        }
        else if(ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.clockInSucc)
        {
            ruleTextObj.SetActive(false);
            clockInParent.gameObject.SetActive(true);
            clockInBtn.GetComponent<Image>().sprite = successSp;
            clockInBtn.interactable = false;
            clockInBtnText.text = "已打卡";
            StartCoroutine(CreateBarrage());
            InitClockInText();
        }
    }

    /// <summary>
    /// Before the section opens the success count is forced to 0. After it opens, the pool is split
    /// among those who checked in, or among applicants minus eliminated while nobody has. Example:
    /// amount 1000, applicants 50, eliminate 10, punch 0 gives 25.0; punch 20 gives 50.0.
    /// </summary>
    private void InitClockInText()
    {
        if (ClockInManager.GetInstance().IsSectionBefore())
        {
            clockInSuccessText.text = string.Format("打卡成功 <size=50>{0}</size>人", 0);
            eliminateText.text = string.Format("已淘汰 <size=50>{0}</size>人", ClockInManager.GetInstance().clockInData.eliminate);
            // Before the section opens the estimate shares the pool among applicants not
            // eliminated.
            estimateText.text = string.Format("预计可分 <size=50>{0}</size>元", (ClockInManager.GetInstance().clockInData.amount / System.Convert.ToDouble(ClockInManager.GetInstance().clockInData.applicants - ClockInManager.GetInstance().clockInData.eliminate)).ToString("F1"));
        }
        else
        {
            clockInSuccessText.text = string.Format("打卡成功 <size=50>{0}</size>人", ClockInManager.GetInstance().clockInData.punch);
            eliminateText.text = string.Format("已淘汰 <size=50>{0}</size>人", ClockInManager.GetInstance().clockInData.eliminate);
            if(ClockInManager.GetInstance().clockInData.punch == 0)
                estimateText.text = string.Format("预计可分 <size=50>{0}</size>元", (ClockInManager.GetInstance().clockInData.amount / System.Convert.ToDouble(ClockInManager.GetInstance().clockInData.applicants - ClockInManager.GetInstance().clockInData.eliminate)).ToString("F1"));
            else
                estimateText.text = string.Format("预计可分 <size=50>{0}</size>元", (ClockInManager.GetInstance().clockInData.amount / (System.Convert.ToDouble(ClockInManager.GetInstance().clockInData.punch))).ToString("F1"));
        }
    }

    private void OnDisable()
    {
        // Resetting index makes the next enable start the barrage from the first name again.
        index = 0;
        StopCoroutine(CreateBarrage());   
    }

    /// <summary>
    /// 点击立即报名按钮
    /// </summary>
    private void OnClickEnrollBtn()
    {
        //请求立即报名接口
        JSONObject sendJson = new JSONObject();
        // The same endpoint serves both actions: status 1 here enrolls, and status 2 in
        // CallBackClockInSuccess checks in.
        sendJson.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        sendJson.AddField("status", 1);
        MySentManager.GetInstance().PostRequest("game/carve/status", sendJson,
            (JSONObject res)=> 
            {
                // As with the check-in below, only code 0 marks the player as enrolled.
                if (res == null || res["code"].ToInt() != 0)
                {
                    GameCtrl.GetInstance().OpenToastUI("报名失败!!!", "");
                    return;
                }
                // Updating clockInData.status locally keeps CreateBarrage and BarrageItem on
                // enrolment behaviour without a reload.
                enrollBtn.GetComponent<Image>().sprite = successSp;
                ClockInManager.GetInstance().clockInData.status = (int)ClockInBtnType.EnrollSucc;
                enrollBtn.interactable = false;
                enrollBtnText.text = "已报名";
                // The player's own row is handed to the manager, so it can appear in later barrage
                // cycles.
                AddName((int)ClockInBtnType.EnrollSucc);
            },
            (string error)=> { GameCtrl.GetInstance().OpenToastUI(error, ""); }
        );
        // The log call sits outside the callbacks, so it runs on every tap whatever the request's
        // result.
        MySentManager.GetInstance().reportAppLog("enroll");
    }


    /// <summary>
    /// 点击立即打卡按钮
    /// </summary>
    private void OnClickClockInBtn()
    {
        // Only on the last day must the player have collected the configured number of gold eggs
        // first; e.g. 3 of 5 shows the toast and stops.
        if (ClockInManager.GetInstance().IsLastDay())
        {
            if (GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs < GameMain.GetInstance().GetGameData().gameConfig.clockin_config.limit)
            {
                GameCtrl.GetInstance().OpenToastUI(string.Format("已拾取{0}个金蛋,需要拾取{1}个金蛋才可打卡!!!", GameMain.GetInstance().GetGameData().gameConfig.clockin_config.gold_eggs, GameMain.GetInstance().GetGameData().gameConfig.clockin_config.limit), "");
                return;
            }
        }
        // The check-in request is sent only from the ad's success callback; an ad error just shows
        // a toast.
        JSONObject adParams = new JSONObject();
        adParams.AddField("pos", "clockIn");
        MySentManager.GetInstance().ADVideo(adParams, CallBackClockInSuccess, (string error)=> { GameCtrl.GetInstance().OpenToastUI(error, ""); });
        MySentManager.GetInstance().reportAppLog("clockIn");
    }

    /// <summary>
    /// 广告回调,请求打卡
    /// </summary>
    private void CallBackClockInSuccess(JSONObject adResult)
    {
        // The ad result itself is ignored; reaching this callback is enough to post the check-in.
        JSONObject sendJson = new JSONObject();
        sendJson.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        sendJson.AddField("status", 2);
        MySentManager.GetInstance().PostRequest("game/carve/status", sendJson,
            (JSONObject res) =>
            {
                if (res != null && res["code"].ToInt() == 0)
                {
                    clockInBtn.GetComponent<Image>().sprite = successSp;
                    ClockInManager.GetInstance().clockInData.status = (int)ClockInBtnType.clockInSucc;
                    clockInBtn.interactable = false;
                    clockInBtnText.text = "已打卡";
                    AddName((int)ClockInBtnType.clockInSucc);
                }
                else
                {
                    // On a refusal the server's msg field is shown as the toast text.
                    GameCtrl.GetInstance().OpenToastUI(res["msg"].str, "");
                }
            },
            (string error) => { GameCtrl.GetInstance().OpenToastUI(error, ""); }
        );
    }

    private void OnClickBackBtn()
    {
        GameCtrl.GetInstance().CloseClockInUI();
    }

    /// <summary>
    /// Spawns one row per pass until the coroutine stops. An empty nameList ends it at once.
    /// Otherwise index wraps to 0 after the last name, so the condition stays true and the names
    /// cycle.
    /// </summary>
    IEnumerator CreateBarrage()
    {
        while (index < ClockInManager.GetInstance().nameList.Count)
        {
            GameObject banner = null;
            if (ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.EnrollNoSucc || ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.EnrollSucc)
            {
                // Slots follow index modulo slot count: in the enrolment view indices 0, 1, 2 land
                // at y 80, -80, 80. The clock-in view cycles through 161, 0 and -161.
                banner = ObjectPool.instance.GetObject(barrageItem, enrollSlots[index % enrollSlots.Length], new Quaternion(0, 0, 0, 0), enrollParent.transform);
                // Reparenting and then setting localPosition puts the row at the slot relative to
                // the chosen parent, whatever position GetObject applied.
                banner.transform.parent = enrollParent.transform;
                banner.transform.localPosition = enrollSlots[index % enrollSlots.Length];
            }            
            else if(ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.clockInNoSucc || ClockInManager.GetInstance().clockInData.status == (int)ClockInBtnType.clockInSucc)
            {
                banner = ObjectPool.instance.GetObject(barrageItem, clockInSlots[index % clockInSlots.Length], new Quaternion(0, 0, 0, 0), clockInParent.transform);
                banner.transform.parent = clockInParent.transform;
                banner.transform.localPosition = clockInSlots[index % clockInSlots.Length];
            }
            // If status matches none of the four values banner stays null and this line throws.
            banner.GetComponent<BarrageItem>().InitData(ClockInManager.GetInstance().nameList[index]);
            // Each row moves to x -900 over 10 seconds and is handed back to the pool when the
            // tween completes.
            LeanTween.moveLocalX(banner, -900, 10).setOnComplete(()=> 
            {
                ObjectPool.instance.PutObject(banner, 0.1f);
            });
            index++;
            if (index >= ClockInManager.GetInstance().nameList.Count)
            {
                index = 0;
            }
            // The float overload of Random.Range gives a random gap between 1.1 and 2.0 seconds
            // before the next row.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.1f, 2.0f));
        }
    }

    private void AddName(int state)
    {
        ClockInName entry = new ClockInName();
        entry.clockInname = GameMain.GetInstance().GetGameData().playerInfo.nickname;
        entry.clockInStage = state;
        // Hour and minute are not zero-padded, so 9:05 is stored as "9:5".
        entry.clockInTime = string.Format("{0}:{1}", System.DateTime.Now.Hour, System.DateTime.Now.Minute);
        ClockInManager.GetInstance().AddClockInName(entry);
    }
}
