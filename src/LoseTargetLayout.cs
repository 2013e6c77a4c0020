/*
 * Builds the lose-screen goal list for the current level. On enable it instantiates each prefab
 * whose goal is a level target, then shows or hides the child masks; on disable it destroys those
 * instances. Refresh runs after GenerateObjects so the new instances are included.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LoseTargetLayout : MonoBehaviour
{
	public GameObject[] targetPrefabs;
	public GameObject scoreTargetInList;

	void Awake()
	{
	}

	void GenerateObjects()
	{
		List<FieldTarget> activeList = LevelProfile.main.targets;
		foreach (GameObject prefab in targetPrefabs)
		{
			ModeMask mask = prefab.GetComponent<ModeMask>();
			// Only the first visibleMask entry decides whether a prefab matches a level target.
			FieldTarget prefabTarget = mask.visibleMask[0];
			if (activeList.Contains(prefabTarget))
			{
				// Instances are created on every enable; OnDisable removes them.
				GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity, this.transform);

				RectTransform rt = go.GetComponent<RectTransform>();
				go.transform.localRotation = Quaternion.identity;
				rt.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	void OnEnable()
	{
		GenerateObjects();
		Refresh();
	}

	void OnDisable()
	{
		// Unity appends "(Clone)" to instantiated names, so children placed in the scene are kept.
		foreach (Transform child in this.transform)
		{
			// The goals made on enable go again.
			if (child.name.EndsWith("(Clone)"))
				Destroy(child.gameObject);
		}
	}

	private void Refresh()
	{
		ModeMask[] childMasks = this.transform.GetComponentsInChildren<ModeMask>(true);
		foreach (ModeMask mask in childMasks)
		{
			CheckItemActivation(mask);
		}

		LoseTargetColorMask[] colorMasks = this.transform.GetComponentsInChildren<LoseTargetColorMask>(true);
		// Color masks are shown only when the level has a Color target, whatever their own state.
		bool isActiveColorMask = LevelProfile.main.targets.Contains(FieldTarget.Color);
		foreach (LoseTargetColorMask mask in colorMasks)
		{
			mask.gameObject.SetActive(isActiveColorMask);
		}

		scoreTargetInList.SetActive(true);
	}

	private void CheckItemActivation(ModeMask item)
	{
		if (item.IsEnabled())
		{
			item.gameObject.SetActive(true);
		}
		else
		{
			item.gameObject.SetActive(false);
		}
	}
}
