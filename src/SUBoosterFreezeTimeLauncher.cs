/*
 * A launcher type that takes all of SUBoosterLauncher's behaviour and adds nothing of its own.
 */
using UnityEngine;

public class SUBoosterFreezeTimeLauncher : SUBoosterLauncher
{
	
}
