/*
 * Handles a press on this element by firing OnPointerDownEvent and then forwarding the press to
 * the level map. Presses are ignored while CPanel.uiAnimation is above zero. The map point is the
 * map camera's ray origin at the press position. A MEC coroutine waits for any UI animation to
 * finish before calling ProcessClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class TaskPanelHider : MonoBehaviour, IPointerDownHandler
{
	public UnityEvent OnPointerDownEvent;
	
	void OnEnable()
	{
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if(CPanel.uiAnimation > 0)
		{
			return;
		}
		
		OnPointerDownEvent.Invoke();
		
		Vector2 mapPoint = LevelMap.main.mapCamera.ScreenPointToRay(eventData.position).origin;
		WaitAndClickOnMap(mapPoint);
	}
	
	void WaitAndClickOnMap(Vector2 point)
	{
		MEC.Timing.RunCoroutine(WaitAndClickOnMapRoutine(point));
	}
	
	IEnumerator<float> WaitAndClickOnMapRoutine(Vector2 point)
	{
		yield return MEC.Timing.WaitUntilFalse(() => CPanel.uiAnimation > 0);
		
		LevelMap.main.ProcessClick(point);
	}
}
