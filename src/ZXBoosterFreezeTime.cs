using System.Collections;
using System.Collections.Generic;
using Berry.Utils;
using Berry;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both methods are empty; activating this booster does nothing.
/// </summary>
public class ZXBoosterFreezeTime : IBoosterLogicPrimitive
{
	/// <summary>
	/// Static, shared by all instances, but never set here.
	/// </summary>
	public static bool busy = false;
	BoosterButton booster;

	public GameObject freezeActionPrefab;
	
	public void BoosterActivate()
	{
		
	}

	IEnumerator FreezeTime()
	{
		yield return 0;
	}
}
