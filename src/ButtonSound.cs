/*
 * Plays a one-shot UI sound when the pointer enters, presses or clicks the required Button; the
 * exit, release and select handlers are implemented but silent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent( typeof( Button ) )]
public class ButtonSound : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
{
	void Start()
	{
	}

	public void OnPointerEnter( PointerEventData eventData )
	{
		AudioAssistant.Shot( "UIButtonEnter" );
	}

	public void OnPointerClick( PointerEventData eventData )
	{
		// A click fires after a down and an up on the same object, so a normal press plays
		// "UIButtonDown" first and then this sound.
		AudioAssistant.Shot( "UIButton" );
	}

	public void OnPointerDown( PointerEventData eventData )
	{
		AudioAssistant.Shot( "UIButtonDown" );
	}

	void Update()
	{
	}

	public void OnPointerExit( PointerEventData evd )
	{
	}

	public void OnPointerUp( PointerEventData evd )
	{
	}

	public void OnSelect( BaseEventData evd )
	{
	}
}
