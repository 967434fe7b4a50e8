/*
 * Each time the object is enabled it pops in from zero scale to full size over 0.5 s with an
 * overshooting ease.
 */
using UnityEngine;

public class DialogEnterAnim : MonoBehaviour {


    void OnEnable()
    {
        gameObject.transform.GetComponent<RectTransform>().localScale = Vector3.zero;

        LeanTween.scale(gameObject, Vector3.one, 0.5f).setEaseOutBack();
    }
}
