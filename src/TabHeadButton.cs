/*
 * One tab header button. It reports its index through clickListener and applies the title sprite,
 * background sprite and text colour that TabHead chooses.
 */
using UnityEngine;
using UnityEngine.UI;


public class TabHeadButton : MonoBehaviour {
    public Image imgTitle;
    public Text textNum;
    public Sprite spTitleNormal;
    public Sprite spTitleSelected;

    private int _idx;

    [HideInInspector]
    public System.Action<int> clickListener;

    // Use this for initialization
    private void Start() {
        var btn = this.transform.GetComponent<Button>();
        // _idx is read at click time, so the index from TabHead.SetIndex applies whatever order
        // the Start methods run in.
        btn.onClick.AddListener(() => clickListener?.Invoke(_idx));
    }

    public void SetIndex(int i) {
        _idx = i;
    }

    public void SetSelected(bool selected) {
        imgTitle.sprite = selected ? spTitleSelected : spTitleNormal;
        // Resizes the title image to the pixel size of the chosen sprite.
        imgTitle.SetNativeSize();
    }

    public void SetBackground(Sprite sp) {
        this.transform.GetComponent<Image>().sprite = sp;
    }

    public void SetTextColor(Color color) {
        textNum.color = color;
    }
}
