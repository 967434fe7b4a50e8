/*
 * Runs a five-step forced tutorial and its closing screen. The current step lives in PlayerPrefs
 * through StepNum, so progress survives restarts. CheckHelp saves the step, picks the game object
 * that step points at and opens the matching help panel. For steps two to five it also puts a
 * pulsing hand on that object and turns on the guide mask. At step one a background click moves on
 * to step two. The final step posts completion to the server, and a success reply marks the
 * tutorial done and closes the hand, panels and mask.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : MonoBehaviour
{
    /// <summary>
    /// This is assigned in Start, so GetInstance returns null until this component's Start has run.
    /// </summary>
    static HelpUI instance;

    public GameObject hand;
    public enum HelpState
    {
        HelpStep1,
        HelpStep2,
        HelpStep3,
        HelpStep4,
        HelpStep5,
        HelpOver
    }
    /// <summary>
    /// This is only a cache, because the StepNum getter reloads it from PlayerPrefs on every read.
    /// </summary>
    static HelpState stepNum;
    public static HelpState StepNum
    {
        set
        {
            PlayerPrefs.SetInt("helpStepNum", (int)value);
            stepNum = value;
        }
        get
        {
            // A missing key reads as 0, which is HelpStep1.
            stepNum = (HelpState)PlayerPrefs.GetInt("helpStepNum", 0);
            return stepNum;
        }
    }
    List<string> helpStrList = new List<string>();
    [HideInInspector]
    public TextAsset treeGuideData1;

    public GameObject helpInfoGroup;        //帮助信息的界面节点
    public HelpInfoPanel[] helpInfoPanelArray;
    /// <summary>
    /// This is kept so that opening a step's panel can hide the previous one.
    /// </summary>
    HelpInfoPanel lastOpenHelpInfoPanel;    //上一个打开的帮助Panel

    public Button helpInfoGroupBgBtn;

    public GameObject shieldBg;                 //屏蔽按钮操作的背景

    #region 文本替换关键字
    /// <summary>
    /// 标题颜色
    /// </summary>
    const string TITLE_TEXT_COLOR = "FD9927";

    /// <summary>
    /// 标题字号
    /// </summary>
    const string TITLE_FUNT_SIZE = "40";
    /// <summary>
    /// 说明字号
    /// </summary>
    const string INFO_FONT_SIZE = "31";

    #endregion


    #region 函数

    //获取单例
    public static HelpUI GetInstance()
    {
        return instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        helpInfoGroupBgBtn.onClick.AddListener(OnClickHelpInfoPanelBg);
    }

    /// <summary>
    /// 设置每个步骤的帮助说明数据
    /// </summary>
    /// <param name="jo"></param>
    public void SetHelpData(JSONObject jo) 
    {
        for (int i = 0; i < helpInfoPanelArray.Length; i++)
        {
            // Panel i takes help_info[i], so the JSON array needs at least as many entries as
            // there are panels.
            helpInfoPanelArray[i].SetData(jo["help_info"][i]);
        }
    }

    /// <summary>
    /// 点击帮助界面背景,重新引导
    /// </summary>
    void OnClickHelpInfoPanelBg()
    {
        Debug.Log("------------------  OnClickHelpInfoPanelBg ");

        // Only step one reacts here, since steps two to five hide the background button.
        if (StepNum == HelpState.HelpStep1)
        {
            // Enum arithmetic moves HelpStep1 to HelpStep2, which CheckHelp then saves again and
            // shows.
            StepNum = StepNum + 1;
            CheckHelp(StepNum); //step==HelpState.HelpStep2
        }
    }

    /// <summary>
    /// 开启按钮操作屏蔽界面
    /// </summary>
    public void OpenShieldBg()
    {
        shieldBg.SetActive(true);
    }


    /// <summary>
    /// 关闭按钮操作屏蔽界面
    /// </summary>
    public void CloseShieldBg()
    {
        shieldBg.SetActive(false);
    }

    //关闭手指界面
    public void CloseHand() 
    {
        // Cancelling stops the endless scale tween started in CheckHelp, and the hand keeps
        // whatever scale it had at that moment.
        LeanTween.cancel(hand);
        hand.SetActive(false);
        GameCtrl.GetInstance().guideMask.SetActive(false);
    }

    //关闭帮助信息界面
    public void CloseHelpInfoGroup() 
    {
        helpInfoGroup.SetActive(false);
    }

    //关闭遮罩界面
    public void CloseGuideMask() 
    {
        GameCtrl.GetInstance().guideMask.SetActive(false);
    }

    public void CloseALL()
    {
        CloseHand();
        CloseHelpInfoGroup();
        CloseGuideMask();
    }

    /// <summary>
    /// 打开 对应步骤的帮助信息界面
    /// </summary>
    /// <param name="id"></param>
    void OpenHelpInfoPanel(int id) 
    {
        //上次打开的界面不为空,则关闭
        if (lastOpenHelpInfoPanel != null)
        {
            lastOpenHelpInfoPanel.gameObject.SetActive(false);
        }

        //打开本次
        helpInfoPanelArray[id].gameObject.SetActive(true);
        lastOpenHelpInfoPanel = helpInfoPanelArray[id];
    }

    /// <summary>
    /// 检查强引导
    /// </summary>
    /// <param name="step"></param>
    /// <param name="target1"></param>
    /// <param name="target2"></param>
    public void CheckHelp(HelpState step, GameObject target1 = null, GameObject target2 = null)
    {
        Debug.Log("------------------CheckHelp stap " + step);
        GameObject target = target1;
        // Saving first means the step is already stored in PlayerPrefs before any panel or server
        // call below runs.
        HelpUI.StepNum = step;

        //按步骤进行强引导
        switch (HelpUI.StepNum)
        {
            // The first switch only picks the target; target1 is replaced for steps 2 to 5 and
            // unused otherwise.
            case HelpState.HelpStep2:
                target = GameMain.GetInstance().accelerateVideoGuideBtn.gameObject;
                break;
            case HelpState.HelpStep3:
                target = GameMain.GetInstance().eggArray[1].gameObject;
                break;
            case HelpState.HelpStep4:
                target = GameMain.GetInstance().multipleGetRewardGuideBtn.gameObject;
                break;

            case HelpState.HelpStep5:
                target = GameMain.GetInstance().redPacketSureGuideBtn.gameObject;

                break;
        }

        switch (HelpUI.StepNum)
        {
            case HelpState.HelpStep1:
                helpInfoGroup.SetActive(true);

                // Panel indexes 0 to 5 follow the steps in order.
                OpenHelpInfoPanel(0);
                helpInfoGroupBgBtn.gameObject.SetActive(true);
                break;
            //加速按钮
            case HelpState.HelpStep2:
                helpInfoGroup.SetActive(true);

                OpenHelpInfoPanel(1);
                helpInfoGroupBgBtn.gameObject.SetActive(false);
                hand.SetActive(true);
                // The hand goes to the target's local point (width/2, -height/2) converted to
                // world space. For a 200 by 100 target that is (100, -50), the lower right corner
                // when the pivot is centred.
                float width = target.GetComponent<RectTransform>().sizeDelta.x;
                float height = target.GetComponent<RectTransform>().sizeDelta.y;
                Vector3 pos = target.transform.TransformPoint(Vector3.right * width * 0.5f + Vector3.down * height * 0.5f);
                // From here the hand pulses in a tween that setRepeat(-1) repeats without end
                // until CloseHand cancels it.
                hand.transform.position = pos;
                // Every step scales to an absolute 1.2.
                LeanTween.scale(hand, Vector3.one * 1.2f, 1.7f).setRepeat(-1);

                GameCtrl.GetInstance().guideMask.SetActive(true);

                // ShowHelp receives the target's Image component, so each step's target needs one.
                GameCtrl.GetInstance().guideMask.GetComponent<Guide>().ShowHelp(2, target.GetComponent<Image>());
                break;

            //新手蛋
            case HelpState.HelpStep3:
                helpInfoGroup.SetActive(true);

                OpenHelpInfoPanel(2);
                helpInfoGroupBgBtn.gameObject.SetActive(false);
                hand.SetActive(true);
                // This uses the same placement as step two, and width, height and pos reuse the
                // locals declared in that case.
                width = target.GetComponent<RectTransform>().sizeDelta.x;
                height = target.GetComponent<RectTransform>().sizeDelta.y;
                pos = target.transform.TransformPoint(Vector3.right * width * 0.5f + Vector3.down * height * 0.5f);
                hand.transform.position = pos;
                LeanTween.scale(hand, Vector3.one * 1.2f, 1.7f).setRepeat(-1);

                GameCtrl.GetInstance().guideMask.SetActive(true);

                GameCtrl.GetInstance().guideMask.GetComponent<Guide>().ShowHelp(3, target.GetComponent<Image>());
                break;
            //三倍领取
            case HelpState.HelpStep4:
                helpInfoGroup.SetActive(true);

                OpenHelpInfoPanel(3);
                helpInfoGroupBgBtn.gameObject.SetActive(false);
                hand.SetActive(true);
                width = target.GetComponent<RectTransform>().sizeDelta.x;
                height = target.GetComponent<RectTransform>().sizeDelta.y;
                pos = target.transform.TransformPoint(Vector3.right * width * 0.5f + Vector3.down * height * 0.5f);
                hand.transform.position = pos;
                LeanTween.scale(hand, Vector3.one * 1.2f, 1.7f).setRepeat(-1);

                GameCtrl.GetInstance().guideMask.SetActive(true);

                GameCtrl.GetInstance().guideMask.GetComponent<Guide>().ShowHelp(4, target.GetComponent<Image>());
                break;
            //红包提现
            case HelpState.HelpStep5:
                helpInfoGroup.SetActive(true);

                OpenHelpInfoPanel(4);
                helpInfoGroupBgBtn.gameObject.SetActive(false);
                hand.SetActive(true);
                width = target.GetComponent<RectTransform>().sizeDelta.x;
                height = target.GetComponent<RectTransform>().sizeDelta.y;
                pos = target.transform.TransformPoint(Vector3.right * width * 0.5f + Vector3.down * height * 0.5f);
                hand.transform.position = pos;
                LeanTween.scale(hand, Vector3.one * 1.2f, 1.7f).setRepeat(-1);

                GameCtrl.GetInstance().guideMask.SetActive(true);

                GameCtrl.GetInstance().guideMask.GetComponent<Guide>().ShowHelp(4, target.GetComponent<Image>());
                break;
            case HelpState.HelpOver:

                helpInfoGroup.SetActive(true);

                // The final panel keeps the background button visible, but its click handler only
                // acts at step one.
                OpenHelpInfoPanel(5);
                helpInfoGroupBgBtn.gameObject.SetActive(true);
                //关闭手指
                hand.SetActive(false);

                // The completion request carries the player's token and uid and the position of
                // egg 1, the same egg that step three points at.
                JSONObject finishData = new JSONObject();
                finishData.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
                finishData.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
                finishData.AddField("pos", GameMain.GetInstance().eggArray[1].fItem.pos);
                MySentManager.GetInstance().PostRequest("game/egg/tutorial/finish", finishData, (JSONObject jo) =>
                {
                    // Success needs a non-null reply with code 0. It marks the tutorial finished
                    // locally, passes the reply's data to CallBackMature and closes all tutorial
                    // views.
                    if (jo != null && jo["code"].ToInt() == 0)
                    {
                        GameMain.GetInstance().GetGameData().guideInfo.is_tutorial = true;
                        GameMain.GetInstance().isCompleteNoviceGuide = GameMain.GetInstance().GetGameData().guideInfo.is_tutorial;
                        GameMain.GetInstance().CallBackMature(jo["data"], null);
                        Debug.Log("------------------------HelpOver TUTORIAL_FINISH jo " + jo);
                        //引导结束列表关闭
                        CloseALL();
                    }
                    else
                    {
                        // On a failure code or a request error only a toast appears, and StepNum
                        // stays at HelpOver.
                        GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
                    }
                }, error =>
                {
                    GameCtrl.GetInstance().OpenToastUI("网络不好，请重新进入", "");
                    Debug.LogError("-------------------TUTORIAL_FINISH error " + error);
                });

                break;
        }
    }

    #endregion
}
