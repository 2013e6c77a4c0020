/*
 * Builds the start-screen goal list. On enable it instantiates a prefab for each level target.
 * Refresh then either shows only the score goal, or initializes every mask and indicator and shows
 * the ones the level uses. The instances are destroyed on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SUTargetLayout : MonoBehaviour
{
	public GameObject onlyScoreTarget;
	public GameObject scoreTargetInList;

	public GameObject[] targetPrefabs;

	void Awake()
	{
	}

	void GenerateObjects()
	{
		List<FieldTarget> activeList = LevelProfile.main.targets;
		foreach (GameObject prefab in targetPrefabs)
		{
			ModeMask mask = prefab.GetComponent<ModeMask>();
			// Only the first visibleMask entry is matched against the level targets.
			FieldTarget prefabTarget = mask.visibleMask[0];
			if (activeList.Contains(prefabTarget))
			{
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
		foreach (Transform child in this.transform)
		{
			// The goals made on enable go again.
			if (child.name.EndsWith("(Clone)"))
				Destroy(child.gameObject);
		}
	}

	private void Refresh()
	{
		// A level whose only target is None has just a score goal, so every child is hidden and
		// the standalone score object is shown.
		if (LevelProfile.main.targets.Contains(FieldTarget.None) && LevelProfile.main.targets.Count == 1)
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.SetActive(false);
			}
			onlyScoreTarget.SetActive(true);
			scoreTargetInList.SetActive(false);
		}
		else
		{
			TargetMaskBase[] childBlocks = this.transform.GetComponentsInChildren<TargetMaskBase>(true);
			foreach (TargetMaskBase block in childBlocks)
			{
				// Init runs before RefreshTarget, and RefreshTarget's result decides each block's
				// visibility.
				block.Init();
				bool isTarget = block.RefreshTarget();
				block.gameObject.SetActive(isTarget);
			}

			TargetIndicator[] indicatorBlocks = this.transform.GetComponentsInChildren<TargetIndicator>(true);
			foreach (TargetIndicator block in indicatorBlocks)
			{
				block.Init();
			}

			SUTargetColorMask[] colorMasks = this.transform.GetComponentsInChildren<SUTargetColorMask>(true);
			bool isActiveColorMask = LevelProfile.main.targets.Contains(FieldTarget.Color);
			foreach (SUTargetColorMask mask in colorMasks)
			{
				mask.UpdateCounter();
				// This runs after UpdateCounter, so the level's Color target overrides whatever
				// activity UpdateCounter chose.
				mask.gameObject.SetActive(isActiveColorMask);
			}

			onlyScoreTarget.SetActive(false);
			scoreTargetInList.SetActive(true);
		}
	}
}
