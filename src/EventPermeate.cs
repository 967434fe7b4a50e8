/*
 * Forwards the pointer down, up and click events it receives to target1. On each event it raycasts
 * all UI under the pointer and, if target1 is among the hits, runs the same handler on it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class EventPermeate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector]
	public GameObject target1;
	[HideInInspector]
	public GameObject target2;

	public void OnPointerDown(PointerEventData eventData)
	{
		PassEvent<IPointerDownHandler>(eventData, ExecuteEvents.pointerDownHandler);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		PassEvent<IPointerUpHandler>(eventData, ExecuteEvents.pointerUpHandler);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		PassEvent<IPointerClickHandler>(eventData, ExecuteEvents.pointerClickHandler);
	}

	/// <summary>
	/// 传递事件
	/// </summary>
	public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)where T: IEventSystemHandler
	{
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, results);

		// Only the first hit equal to target1 receives the event, and nothing is forwarded if
		// target1 is not under the pointer.
		for (int i = 0; i < results.Count; i++) 
		{
			if (target1 == results[i].gameObject)
			{
				ExecuteEvents.Execute(results[i].gameObject, data, function);
				return;
			}
		}
	}
}
