/*
 * Shows the hen's next egg-laying countdown and closes through GameCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鸡舍界面:显示母鸡下一次下蛋的倒计时。按钮在 Start 里只绑定一次。
/// </summary>
public class HenHouseUI : MonoBehaviour
{
    //下蛋倒计时
    public Text layTimeText;

    //点击叉号 关闭界面
    public Button closeBtn;

    void Start()
    {
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseHenHouseUI();
    }

    //初始化界面的信息
    public void InitUI()
    {
        // The text is set from egg_now_grow_time only when InitUI runs; nothing here counts it
        // down.
        layTimeText.text = Constant.FormatTime(GameMain.GetInstance().GetGameData().config.egg_now_grow_time);
    }
}
