/*
 * Sends boosters and powerups from a UI launcher to the field. Each launch spawns a booster effect
 * tied back to this launcher. Each flight moves an object along an arc, over LaunchTime seconds,
 * to a chip, slot or UI target. The shared FlyerCount rises as each effect or counted flight
 * starts and falls when it ends. A free uncolored chip is marked destroying while a powerup flies
 * to it.
 */
using UnityEngine;
using System;
using Berry.Utils;

public class SUBoosterLauncher : MonoBehaviour
{
	public string BoosterId;
	public string SUBoosterPrefabName;
	public float LaunchTime = 1.0f;

	/// <summary>
	/// Shared by all launchers. It goes up once per Launch until its effect is gone, and once per
	/// flight until it lands.
	/// </summary>
	public static int FlyerCount = 0;

	public void Launch()
	{
		// SUBoosterBase.OnDestroy balances this, and it only decrements because Launcher is set
		// below.
		FlyerCount++;
		SUBoosterBase boosterEffect = ContentAssistant.main.GetItem<SUBoosterBase> (SUBoosterPrefabName, transform.position);
		boosterEffect.Launcher = this;
	}

	public void LaunchToSlot(string powerup, System.Action<FieldObject> onFinish)
	{
		AddPowerupObj (powerup, onFinish);
	}	

	public void MoveUIToFieldObject(string poolObjectName, FieldObject targetObject, Action onFinish)
	{
		GameObject newObject = PoolManager.main.GetObject(poolObjectName);
		if (newObject)
		{
			newObject.transform.position = transform.position;
			newObject.GetComponent<RectTransform>().sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
			FlyerCount++;
			ObjectMoverArc.MoveToGameObj 
			(
				newObject,
				() =>
				{
					return targetObject.transform;
				},
				(GameObject newOb)=>
				{
					// Clears the target's destroying flag on arrival and returns the flying copy
					// to the pool; FlyerCount drops only after onFinish has run.
					targetObject.destroying = false;
					PoolObject pobj = newOb.GetComponent<PoolObject>();
					pobj.ReturnToPool();
					if(onFinish != null)
						onFinish();

					FlyerCount--;
				},
				false,
				new Vector3(0.3f, 0.3f),
				1,
				LaunchTime
			);	
		}
		else
		{
			Debug.LogErrorFormat("Prefab {0} not found in PoolManager", poolObjectName);
		}
	}

	public void MoveToTargetUI(GameObject targetObj, GameObject sourceObj, Action onFinish)
	{
		// Moves the source object itself rather than a pooled copy, and returns it to no pool on
		// arrival.
		sourceObj.transform.position = transform.position;
		FlyerCount++;
		ObjectMoverArc.MoveToGameObj 
		(
			sourceObj,
			() =>
			{
				return targetObj.transform;
			},
			(GameObject newOb)=>
			{
				if(onFinish != null)
					onFinish();

				FlyerCount--;
			},
			false,
			new Vector3(0.3f, 0.3f),
			1,
			LaunchTime
		);					
	}

	/// <summary>
	/// Unlike the other flights, this one never touches FlyerCount.
	/// </summary>
	public void AddPowerupUI(string powerup, System.Action<FieldObject> onFinish)
	{
		SimpleChip chip = FieldAssistant.main.GetFreeUncoloredChip(true);
		if (chip)
		{
			SessionAssistant.ChipInfo chipInfo = SessionAssistant.main.chipInfos.Find(
				(SessionAssistant.ChipInfo pu) => pu.name == powerup);
			if (chipInfo == null)
			{
				Debug.LogErrorFormat("Not found powerup {0}", powerup);
				// Returns before the chip is marked, so a missing powerup leaves the chip
				// untouched.
				return;
			}
			// Holds the chip as destroying during the flight; the flag is cleared on arrival, or
			// at once if the pool has no object.
			chip.destroying = true;
			int color = chip ? chip.gameObject.GetComponent<Chip>().id : 0;
			// With color set and a chip id of 2, the name is contentName followed by
			// Chip.chipTypes[2]; without color it is just contentName, and the pool name then adds
			// UI.
			string powerupChipPrefabName = chipInfo.contentName + (chipInfo.color ? Chip.chipTypes [color] : string.Empty);
			string poolObjectName = powerupChipPrefabName + "UI";
			GameObject newObject = PoolManager.main.GetObject(poolObjectName);
			if (newObject)
			{
				newObject.transform.position = transform.position;
				newObject.GetComponent<RectTransform>().sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
				ObjectMoverArc.MoveToGameObj 
				(
					newObject,
					() =>
					{
						return chip.transform;
					},
					(GameObject newOb)=>
					{
						chip.destroying = false;
						FieldAssistant.main.GetNewBomb(chip.GetSlot().coord, powerup, chip.GetSlot().transform.position, color);
						PoolObject pobj = newOb.GetComponent<PoolObject>();
						pobj.ReturnToPool();
					},
					false,
					new Vector3(0.3f, 0.3f),
					1,
					LaunchTime
				);	
			}
			else
			{
				chip.destroying = false;
				Debug.LogErrorFormat("Prefab {0} not found in PoolManager", poolObjectName);
			}
		}
	}

	/// <summary>
	/// Returns null when powerup has no ChipInfo; a null chip gives color 0.
	/// </summary>
	protected string GetPowerupPrefabName(string powerup, SimpleChip simpleChip)
	{
		SessionAssistant.ChipInfo chipInfo = SessionAssistant.main.chipInfos.Find(
			(SessionAssistant.ChipInfo pu) => pu.name == powerup);
		if (chipInfo == null)
		{
			Debug.LogErrorFormat("Not found powerup {0}", powerup);
			return null;
		}
		int color = simpleChip ? simpleChip.gameObject.GetComponent<Chip>().id : 0;
		string powerupChipPrefabName = chipInfo.contentName + (chipInfo.color ? Chip.chipTypes [color] : string.Empty);
		return powerupChipPrefabName;
	}

	protected void AddPowerupObj(string powerup, System.Action<FieldObject> onFinish)
	{
		SimpleChip chip = FieldAssistant.main.GetFreeUncoloredChip(true);
		if (chip) 
		{
			string powerupChipPrefabName = GetPowerupPrefabName (powerup, chip);
			// A null name, already logged, means there is no chip info, so nothing is launched and
			// the chip stays unmarked.
			if (powerupChipPrefabName == null) 
				return;
			
			FieldObject powerUpChip = ContentAssistant.main.GetItem<FieldObject> (powerupChipPrefabName);
			if (powerUpChip)
			{
				chip.destroying = true;
				FlyerCount++;
				// Treats the launcher's position as a screen point and converts it to the field
				// camera's world space.
				powerUpChip.transform.position = SessionAssistant.main.FieldCamera.ScreenToWorldPoint(transform.position);
				powerUpChip.name = powerupChipPrefabName;
				ObjectMoverArc.MoveToSlot (powerUpChip, chip.GetSlot (), LaunchTime, (FieldObject fobj, Slot s) => 
					{
						FlyerCount--;
						if (onFinish != null) 
							onFinish (powerUpChip);
					});		
			}
			else
			{
				Debug.LogErrorFormat("Prefab {0} not found in Contents", powerupChipPrefabName);
			}
		}
	}
}
