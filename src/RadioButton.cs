/*
 * One option of a RadioGroup. It shows its frame when selected and reports its index through
 * clickListener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RadioButton : MonoBehaviour {
    public GameObject objFrame;
    public Button btn;

    private int _idx;

    public Action<int> clickListener;

    // Use this for initialization
    private void Start() {
        // _idx is read at click time, so RadioGroup can set the index after this Start has run.
        btn.onClick.AddListener(() => clickListener?.Invoke(_idx));
    }

    public void SetIndex(int i) {
        _idx = i;
    }

    public void SetSelected(bool selected) {
        objFrame.SetActive(selected);
    }
}
