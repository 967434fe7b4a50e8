/*
 * Holds a reference to a Text element and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class EggTimeBar : MonoBehaviour
{
    public Text timeText;
}
