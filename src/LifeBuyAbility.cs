/*
 * Handles the buy-life button. When the player's lives equal the configured maximum, it blocks
 * global interaction and shows an auto-closing dialog cloud with lockDialogText at an "Anchor"
 * child. Otherwise it opens the LifeBuy page. The dialog's finish handler restores interaction and
 * unsubscribes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;
using UnityEngine.UI;

public class LifeBuyAbility : MonoBehaviour
{
	public DinaLabel lockDialogText;

	public void CallLifeBuyWin()
	{
		// указ макс колво жизней
		if(ProfileAssistant.main.local_profile["life"] == ProjectParameters.main.lifes_limit_max)
		{
			ZXInteraction.SetGlobalInteraction(false, false);
			List<DialogCloudInfo> infoList = new List<DialogCloudInfo>();    
			DialogCloudInfo words = new DialogCloudInfo
			{
				Message = lockDialogText.GetText()
			};
			
			infoList.Add(words);
			
			DialogCloud baloon = DialogCloudAssistant.main.GetDialog(
				DialogCloudDirection.BigRightWithoutTail, 
				infoList);
			
			baloon.OnFinishEvent += DialogCloudWasHidden;
			baloon.AutoClose = true;
			baloon.ShowDialog();
			
			// Falls back to this object's own position when no Anchor child is found.
			Transform anchorTrans = transform.FindDeepChild("Anchor", false);
			
			baloon.transform.position = anchorTrans ? 
				anchorTrans.position : 
					transform.position;
		}
		else
			UIAssistant.main.ShowPage("LifeBuy");
	}
	
	protected void DialogCloudWasHidden(DialogCloud dialog)
	{
		ZXInteraction.SetGlobalInteraction(true, false);
		dialog.OnFinishEvent -= DialogCloudWasHidden;
	}
}
