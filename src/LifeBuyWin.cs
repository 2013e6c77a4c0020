/*
 * On each enable, after a 0.1 second wait, disables the refill button when the player's lives
 * already equal the profile's life limit and enables it otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MEC;
using System.Collections.Generic;

public class LifeBuyWin : MonoBehaviour {

	public Button loadLifeToCurrMaxBtn;
	
	private void OnEnable()
	{
		Timing.RunCoroutine(CheckLifeQ().CancelWith(gameObject));
	}
	private IEnumerator<float> CheckLifeQ()
	{
		
		yield return Timing.WaitForSeconds(0.1f);
		
		//дизейб кнопки
		if(ProfileAssistant.main.local_profile["life"] == ProfileAssistant.main.local_profile.LifeLimit)
		{
			loadLifeToCurrMaxBtn.interactable = false;
		}else{
			loadLifeToCurrMaxBtn.interactable = true;
		}

	}
}
