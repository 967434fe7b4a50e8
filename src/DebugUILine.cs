/*
 * In the Scene view, outlines in blue every active UI graphic that has raycastTarget on, joining
 * the four world corners of each RectTransform through one shared static array.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUILine : MonoBehaviour
{
    static Vector3[] fourCorners = new Vector3[4];

    void OnDrawGizmos()
    {
        foreach (var maskableGraphic in GameObject.FindObjectsOfType<MaskableGraphic>())
        {
            if (maskableGraphic.raycastTarget)
            {
                var rectTransform = maskableGraphic.transform as RectTransform;
                rectTransform.GetWorldCorners(fourCorners);

                Gizmos.color = Color.blue;
                for (int i = 0; i < 4; i++)
                {
                    Gizmos.DrawLine(fourCorners[i], fourCorners[(i + 1) % 4]);
                }
            }
        }
    }
}
