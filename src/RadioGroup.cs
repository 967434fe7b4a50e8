/*
 * Collects the RadioButton children at start and numbers them in hierarchy order. A click marks
 * that index as selected, shows only its frame and tells every registered listener the new index.
 * Listeners are called only when the index actually changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RadioGroup : MonoBehaviour {
    private List<Action<int>> _changeListeners = new List<Action<int>>();
    private RadioButton[] _radioButtons;
    private int _crtIdx = -1;

    // Use this for initialization
    private void Start() {
        _radioButtons = this.transform.GetComponentsInChildren<RadioButton>();
        for (var i = 0; i < _radioButtons.Length; i++) {
            var button = _radioButtons[i];
            button.SetIndex(i);
            button.clickListener = this.OnClickedHeadButton;
            // This is called on every pass of the loop, but only the first call selects index 0.
            // Later calls return early because _crtIdx is already 0. Only listeners added before
            // this Start runs hear about that initial 0.
            this.OnClickedHeadButton(0);
        }
    }

    // interface

    public void AddChangeListener(Action<int> listener) {
        _changeListeners.Add(listener);
    }

    public void RemoveChangeListener(Action<int> listener) {
        _changeListeners.Remove(listener);
    }

    public void ClearListener() {
        _changeListeners.Clear();
    }

    // impl

    private void OnClickedHeadButton(int idx) {
        // id hasn't changed

        if (idx == _crtIdx) return;
        // Each button compares its own position with idx, so an index outside the array leaves
        // every frame hidden.
        for (var i = 0; i < _radioButtons.Length; i++) {
            var btn = _radioButtons[i];
            btn.SetSelected(idx == i);
        }
        _crtIdx = idx;
        // Listeners run in the order they were added.
        foreach (var listener in _changeListeners) {
            listener(idx);
        }
    }
}
