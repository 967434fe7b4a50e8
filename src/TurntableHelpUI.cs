/*
 * A help dialog that reloads its text from the Data/turntableHelp resource on every enable and
 * wires its close button, removing the listener again on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableHelpUI : MonoBehaviour
{
    public Button btnClose;

    public Text textContent;

    private void OnEnable()
    {
        btnClose.onClick.AddListener(delegate
        {
            GameCtrl.GetInstance().CloseTurntableHelp();
        });
        // Each {space} marker becomes a non-breaking space (U+00A0), so the Text component keeps
        // those words together.
        textContent.text = Resources.Load<TextAsset>("Data/turntableHelp").text.Replace("{space}", "\u00A0");
    }

    private void OnDisable()
    {
        btnClose.onClick.RemoveAllListeners();
    }
}
