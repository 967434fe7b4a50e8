/*
 * Blocks repeated taps: a click listener added in OnEnable makes the button non-interactable and
 * schedules ResumeButton after intervalV seconds; OnDisable cancels that pending call, removes the
 * listener and turns the button back on if it was waiting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮防连点:点击一次后按钮在 intervalV 秒内不可点。挂在按钮上;组件关闭(enabled = false)或物体隐藏时不再限制。
/// </summary>
public class ButtonClickInterval : MonoBehaviour
{
    //两次点击的最小间隔(秒)
    public float intervalV = 0.5f;

    private Button _button;
    //点击后等待恢复中
    private bool _isWaiting;

    private void OnEnable()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnClickButton);
    }

    private void OnDisable()
    {
        //关闭时不再等待,先把按钮恢复可点(之后由关闭它的代码自己决定样式)
        CancelInvoke("ResumeButton");
        if (_button != null)
        {
            _button.onClick.RemoveListener(OnClickButton);
            // Only a button this component turned off is re-enabled, so a button made
            // non-interactable by other code stays that way.
            if (_isWaiting)
            {
                _button.interactable = true;
            }
        }
        _isWaiting = false;
    }

    private void OnClickButton()
    {
        _isWaiting = true;
        _button.interactable = false;
        Invoke("ResumeButton", intervalV);
    }

    private void ResumeButton()
    {
        _isWaiting = false;
        if (_button != null)
        {
            _button.interactable = true;
        }
    }
}
