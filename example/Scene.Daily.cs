// The daily screens' part of the scene: sign-in, clock-in, the lucky wheel, tasks, hen house and piggy bank (their
// prefabs, the clock-in panel's two views, the sign-in buttons' first sprites, the clock-in pad of the withdraw page).
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scene
    {
        static partial void BuildDaily(GameMain main)
        {
            // Sign-in: the two claim buttons show their unclaimed sprites until claimed.
            var signIn = GameObject.Find("MainCanvas/SignInUI").GetComponent<SignInUI>();
            signIn.signInBtn.GetComponent<Image>().sprite = signIn.signinbtn;
            signIn.getBtn.GetComponent<Image>().sprite = signIn.getbtn;

            // Clock-in: the banner row prefab (both markers hidden until a row is set), the enrol view under ruleObj
            // and the check-in view under clockInObj.
            var clockIn = GameObject.Find("MainCanvas/ClockInUI").GetComponent<ClockInUI>();
            GameObject barrage = Engine.CreatePrefab("BarrageItem");
            var barrageItem = barrage.AddComponent<BarrageItem>();
            barrageItem.eliminateObj.SetActive(false);
            barrageItem.successsObj.SetActive(false);
            Link(clockIn, "barrageItem", barrage);
            Into(clockIn.ruleObj, clockIn.enrollText, clockIn.enrollBtn, clockIn.enrollParent);
            clockIn.enrollBtnText.transform.SetParent(clockIn.enrollBtn.transform, false);
            Into(clockIn.clockInObj, clockIn.clockInSuccessText, clockIn.eliminateText, clockIn.estimateText,
                clockIn.clockInBtn, clockIn.clockInParent, clockIn.ruleTextObj);
            clockIn.clockInBtnText.transform.SetParent(clockIn.clockInBtn.transform, false);

            // The withdraw page's clock-in pad.
            GameObject.Find("MainCanvas/MainUIGroup/WithdrawUI/PadClockIn").AddComponent<PadClockIn>();

            // Lucky wheel: the history list inside its scroll view, and its row prefab.
            var records = GameObject.Find("MainCanvas/TurntableRecordUI").GetComponent<TurntableRecordUI>();
            records.objRecordList.transform.SetParent(records.objRecordListSV.transform, false);
            GameObject record = Engine.CreatePrefab("TurntableRecordItem");
            record.AddComponent<TurntableRecordItem>();
            Link(records, "prefabRecordItem", record);

            // Tasks: the task row prefab.
            GameObject task = Engine.CreatePrefab("TaskItem");
            task.AddComponent<TaskItem>();
            Link(GameObject.Find("MainCanvas/TaskUI").GetComponent<TaskUI>(), "prefabTaskItem", task);
        }
    }
}
