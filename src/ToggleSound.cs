/*
 * Plays named UI sound shots on a Toggle: one for pointer enter, one for pointer down and one for
 * click; pointer exit, pointer up and select play no sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleSound : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
{
	public void OnPointerEnter(PointerEventData eventData)
	{
		AudioAssistant.Shot("UIButtonEnter");
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		AudioAssistant.Shot("UIButton");
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		AudioAssistant.Shot("UIButtonDown");
	}
	
	public void OnPointerExit(PointerEventData evd)
	{
	}

	public void OnPointerUp(PointerEventData evd)
	{
	}

	public void OnSelect(BaseEventData evd)
	{
	}
}
