/*
 * Opens the red packet UI when its button is tapped. In the UI's callback it counts one bubble
 * use, hides itself and passes itself to MainUI.SetBubbleTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomRewardBtn : MonoBehaviour
{

    public Button randomRewardBtn;

    void Start()
    {
        randomRewardBtn.onClick.AddListener(OnClickRandomRewardBtn);
    }

    void OnClickRandomRewardBtn()
    {
        // Taps are ignored while the red packet UI is already shown.
        if (!GameCtrl.GetInstance().redPacketUI.gameObject.activeSelf)
        {
            GameCtrl.GetInstance().OpenRedPacketUI(3, () =>
            {
                GameMain.GetInstance().GetGameData().gameConfig.bubble_config.used_times += 1;
                gameObject.SetActive(false);
                GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().SetBubbleTime(this);
            });
        }
    }
}
