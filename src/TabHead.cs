/*
 * Tab header bar that numbers its TabHeadButton children at start. On a click, it gives the chosen
 * button the selected title, background and text colour, and the normal ones to the rest.
 * changeListener can veto a switch by returning false, which leaves the current tab and styles
 * unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TabHead : MonoBehaviour {
    public Sprite spBgNormal;
    public Sprite spBgSelected;
    public Color textColorNormal;
    public Color textColorSelected;

    [HideInInspector]
    public Func<int, bool> changeListener;

    private TabHeadButton[] _tabHeadButtons;
    private int _crtIdx = -1;

    // Use this for initialization
    private void Start() {
        _tabHeadButtons = this.transform.GetComponentsInChildren<TabHeadButton>();
        for (var i = 0; i < _tabHeadButtons.Length; i++) {
            var button = _tabHeadButtons[i];
            button.SetIndex(i);
            button.clickListener = this.OnClickedHeadButton;
            // Only the first call in the loop selects tab 0, and the rest return early. If
            // changeListener is already set and refuses 0, no tab starts selected.
            this.OnClickedHeadButton(0);
        }
    }

    private void OnClickedHeadButton(int idx) {
        if (idx == _crtIdx) return;
        // The veto is checked before _crtIdx changes, so a refused tab can be tried again later.
        if (changeListener != null && !changeListener(idx)) return;
        _crtIdx = idx;
        // changing
        for (var i = 0; i < _tabHeadButtons.Length; i++) { 
            var button = _tabHeadButtons[i];           
            if (idx == i) {
                button.SetSelected(true);
                button.SetBackground(spBgSelected);
                button.SetTextColor(textColorSelected);
            } else {
                button.SetSelected(false);
                button.SetBackground(spBgNormal);
                button.SetTextColor(textColorNormal);
            }
        }
    }
}
