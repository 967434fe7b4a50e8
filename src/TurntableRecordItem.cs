/*
 * Fills one history row with a date, a reward name and a count, then forces each text's layout to
 * rebuild so the row fits the new text at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableRecordItem : MonoBehaviour
{
    public Text textTime;

    public Text textReward;

    public Text textNum;

    public void Init(long time, string reward, int num)
    {
        textTime.text = Constant.unix2Str(time, "yyyy.M.d");
        textReward.text = reward;
        // Rewards whose name contains 水 show no count.
        if (reward.IndexOf("水") != -1)
        {
            textNum.text = "";
        }
        else
        {
            textNum.text = num.ToString();
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(textTime.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textReward.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textNum.GetComponent<RectTransform>());
    }
}
