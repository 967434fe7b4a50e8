/*
 * A closable tip bubble: SetInfo fills one text as the title, a newline, then the message, and
 * either the close button or CloseBubbleTips destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleTips : MonoBehaviour
{
    public Text infoText;
    public Button closeBtn;
    private const string bubbleStr = "{title}\n{msg}";
    // Start is called before the first frame update
    void Start()
    {
        closeBtn.onClick.AddListener(() => Destroy(gameObject));
    }

    public void SetInfo(string title,string msg) {
        infoText.text = bubbleStr.Replace("{title}", title).Replace("{msg}", msg);
    }

    public void CloseBubbleTips() {
        Destroy(gameObject);
    }
}
