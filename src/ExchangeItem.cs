/*
 * Holds Inspector references for one exchange row: its name, progress bar, progress text, icon and
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItem : MonoBehaviour {
    // 兑换名称
    public Text textName;

    // 进度条
    public Slider progressBar;

    // 进度值
    public Text progressValue;

    // 物品icon
    public Image imgIcon;

    // 兑换按钮
    public Button btnExchange;
}
