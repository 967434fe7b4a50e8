/*
 * On each enable, loads the how-to-play text from the Resources asset Data/howToPlay and wires a
 * close button that asks GameCtrl to close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayUI : MonoBehaviour
{

    public Text textContent;
    public Button btnClose;
    public ScrollRect scrollView;

    private void OnEnable()
    {
        btnClose.onClick.AddListener(OnClickedBtnClose);

        var textAsset = Resources.Load<TextAsset>("Data/howToPlay");
        // Each {space} becomes a non-breaking space, so Text does not wrap a line there.
        textContent.text = textAsset.text.Replace("{space}", "\u00A0");
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveListener(OnClickedBtnClose);
    }

    private void OnClickedBtnClose()
    {
        GameCtrl.GetInstance().CloseHowToPlayUI();
    }
}
