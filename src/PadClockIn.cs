/*
 * Shows clock-in progress from the pay_sign node of the cash JSON delivered with
 * UPDATE_CLOCK_IN_INFO. It displays signed days, watched versus required videos as a slider and a
 * fraction, and how many videos remain today. Each update rebinds the video button, whose success
 * callback emits REFRESH_ALL_UI. SetLayout switches the left pad between folded and expanded width
 * depending on whether the right pad is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PadClockIn : MonoBehaviour
{
    public Text textClockInInfo;
    public Text textProgressValueClockIn;
    public Text textClockInDesc;
    public Slider progressBarClockIn;
    public Button btnAddVideoTimes;
    public GameObject objPadLeft;
    public GameObject objPadRight;

    public int iWidthExpand;
    public int iWidthFold;

    private JSONObject _clockInData;

    private void OnEnable()
    {
        EventBus.GetInstance().AddListener(EventDef.UPDATE_CLOCK_IN_INFO, OnUpdateClockInInfo);
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_CLOCK_IN_INFO, OnUpdateClockInInfo);
        btnAddVideoTimes.onClick.RemoveAllListeners();

        _clockInData = null;
    }

    private void OnUpdateClockInInfo(object obj)
    {
        Debug.Log("OnUpdateClockInInfo, data: " + obj.ToString());

        JSONObject data = (JSONObject)obj;
        _clockInData = data["pay_sign"];

        textClockInInfo.text = "已连续打卡：" + _clockInData["signed"].ToString() + "天";

        // Values are parsed from the nodes' text, so they must print as plain integers. With
        // sign_ad 2 and required_ad 5 the slider gets 0.4 and the label reads "2/5".
        progressBarClockIn.value = (int.Parse(_clockInData["sign_ad"].ToString())) / (float.Parse(_clockInData["required_ad"].ToString()));
        textProgressValueClockIn.text = _clockInData["sign_ad"].ToString() + "/" + _clockInData["required_ad"].ToString();

        int iSubVideoTimes = GetSubVideoTimes();
        // Zero or fewer remaining counts as done for today, as with 6 watched of 5 required.
        if (iSubVideoTimes <= 0)
        {
            textClockInDesc.text = "今日打卡已完成";
        }
        else
        {
            textClockInDesc.text = "今日打卡：观看任意位置视频" + iSubVideoTimes + "次可达成";
        }

        SetBtnVideoHandler(data);
    }

    private void SetBtnVideoHandler(JSONObject jo)
    {
        // Removing first keeps a single handler on the button however often updates arrive.
        btnAddVideoTimes.onClick.RemoveAllListeners();
        btnAddVideoTimes.onClick.AddListener(() =>
        {
            Debug.Log("OnClickedAddTimes");
            var param = new JSONObject();
            MySentManager.GetInstance().ADVideo(param, (JSONObject res) =>
            {
                // 领取奖励成功
                EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI, null);
            }, (string err) =>
            {
                Debug.Log(err);
            });
        });
    }

    private int GetSubVideoTimes()
    {
        return int.Parse(_clockInData["required_ad"].ToString()) - int.Parse(_clockInData["sign_ad"].ToString());
    }

    private void SetLayout(bool isShowClockInVideoBtn)
    {
        objPadRight.gameObject.SetActive(isShowClockInVideoBtn);

        var leftSize = objPadLeft.GetComponent<RectTransform>().sizeDelta;
        // The fold width is used when the right pad is visible, and the expand width when it is
        // hidden.
        objPadLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(isShowClockInVideoBtn ? iWidthFold : iWidthExpand, leftSize.y);

        LayoutRebuilder.ForceRebuildLayoutImmediate(objPadLeft.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
    }
}
