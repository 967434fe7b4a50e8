/*
 * Places one or two highlight cut-outs in the material of this object's Image, so a guide overlay
 * can point at target UI elements. ShowHelp reads a target Image's world corners and turns them
 * into a centre and a size in local space of the canvas named MainCanvas. It writes those to the
 * material, repeats this for an optional second target, and writes the step number last. It also
 * gives the first target's GameObject to the required EventPermeate component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 步骤指引；1、显示内容 2、指引时周边不允许被点击
[RequireComponent(typeof(EventPermeate))]
public class Guide : MonoBehaviour
{
    [HideInInspector]
    public Image target1;
    [HideInInspector]
    public Image target2;

    /// <summary>
    /// Reused buffer that GetWorldCorners fills as bottom-left, top-left, top-right, bottom-right;
    /// each call overwrites what the previous call left in it.
    /// </summary>
    private Vector3[] corners = new Vector3[4];

    private Material material;

    private float diameter;
    private float current;
    private float yVelocity;

    public void ShowHelp(int helpNum, Image t1, Image t2 = null)
    {
        target1 = t1;

        // t1 must not be null, because its GameObject is read here before anything else.
        this.gameObject.GetComponent<EventPermeate>().target1 = target1.gameObject;

        Canvas canvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();

        target1.rectTransform.GetWorldCorners(corners);

        // Diagonal from corner 0 to corner 2 in canvas units, divided by four; a 300 by 400
        // element has a 500 diagonal and gives 125.
        diameter = Vector2.Distance(WordToCanvasPos(canvas, corners[0]), WordToCanvasPos(canvas, corners[2])) / 4f;

		// Midpoint: x is halfway along the bottom edge and y is halfway up the left edge.
		float x = corners[0].x + (corners[3].x - corners[0].x) / 2;
		float y = corners[0].y + (corners[1].y - corners[0].y) / 2;

		Vector3 pos = new Vector3(x, y, 0);
		Vector2 localPosition = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, pos, canvas.GetComponent<Camera>(), out localPosition);
		pos = new Vector4(localPosition.x, localPosition.y, 0, 0);

		material = GetComponent<Image>().material;
        material.SetVector("_Center", pos);

		(canvas.transform as RectTransform).GetWorldCorners(corners);
		for (int i = 0; i < corners.Length; i++)
		{
			current = Mathf.Max(Vector3.Distance(WordToCanvasPos(canvas, corners[i]), pos), current);
		}
        material.SetFloat("_Silder", diameter);

        // 获取第二个
        if (t2 != null)
        {
            target2 = t2;
            target2.rectTransform.GetWorldCorners(corners);

            // Divided by 4 as for the first target, so the same element gives the same cut-out.
            diameter = Vector2.Distance(WordToCanvasPos(canvas, corners[0]), WordToCanvasPos(canvas, corners[2])) / 4f;

			x = corners[0].x + (corners[3].x - corners[0].x) / 2;
			y = corners[0].y + (corners[1].y - corners[0].y) / 2;

			pos = new Vector3(x, y, 0);
			localPosition = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, pos, canvas.GetComponent<Camera>(), out localPosition);
			pos = new Vector4(localPosition.x, localPosition.y, 0, 0);

			material = GetComponent<Image>().material;
			// Uses the same Image's material as the first target, so both centres land in one
			// material.
			material.SetVector("_Center2", pos);

			(canvas.transform as RectTransform).GetWorldCorners(corners);
			for (int i = 0; i < corners.Length; i++)
			{
				current = Mathf.Max(Vector3.Distance(WordToCanvasPos(canvas, corners[i]), pos), current);
			}

			material.SetFloat("_Silder2", diameter);
        }
        material.SetInt("_Index", helpNum);
    }

    void Update ()
    {
    }

    public void PlayAnimation()
    {
    }

    /// <summary>
	/// 计算物体在画布上面的位置
	/// </summary>
	private Vector2 WordToCanvasPos(Canvas canvas, Vector3 world)
	{
		Vector2 localPosition = Vector2.zero;
		// The world point is passed in as a screen point, with the Camera taken from the canvas
		// object itself.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out localPosition);
		return localPosition;
	}
}
