/*
 * Overrides the inherited intervalV with 0.1 when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AccButtonClickInterval : ButtonClickInterval
{
    void Start()
    {
        intervalV = 0.1f;
    }
}
