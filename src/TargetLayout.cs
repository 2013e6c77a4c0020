/*
 * Builds the goal display for the current level. On enable, it instantiates each prefab whose
 * first visible mode is among the level's targets. It then sets up the fixed scene targets: each
 * target mask is shown only if it reports a target, indicators are initialized, and color counters
 * are updated and shown only when the level has a color goal. On disable, cloned children are
 * destroyed so the next enable builds them fresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetLayout : MonoBehaviour
{
	public GameObject[] targetPrefabs;

	public Transform[] targetsOnScena;

	private void Awake()
	{
	}

	private void GenerateObjects()
	{
		List<FieldTarget> targets = LevelProfile.main.targets;
		foreach (GameObject prefab in targetPrefabs)
		{
			// Only the first visibleMask entry decides; any later entries are ignored.
			if (targets.Contains(prefab.GetComponent<ModeMask>().visibleMask[0]))
			{
				GameObject instance = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity, transform);
				RectTransform rectTransform = instance.GetComponent<RectTransform>();
				instance.transform.localRotation = Quaternion.identity;
				rectTransform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	private void OnEnable()
	{
		GenerateObjects();
		Refresh();
	}

	private void OnDisable()
	{
		foreach (Transform child in transform)
		{
			// The goals made on enable go again.
			if (child.name.EndsWith("(Clone)"))
				Destroy(child.gameObject);
		}
	}

	private void Refresh()
	{
		// OfType drops the null results from scene targets that have no mask.
		IEnumerable<TargetMaskBase> masks = targetsOnScena.Select(x => x.GetComponentInChildren<TargetMaskBase>()).OfType<TargetMaskBase>();
		foreach (TargetMaskBase mask in masks)
		{
			mask.Init();
			bool isTarget = mask.RefreshTarget();
			mask.gameObject.SetActive(isTarget);
		}
		IEnumerable<TargetIndicator> indicators = (from x in targetsOnScena.Select(x => x.GetComponentInChildren<TargetIndicator>())
			where x != null
			select x).ToList();
		foreach (TargetIndicator indicator in indicators)
		{
			indicator.Init();
		}
		IEnumerable<TargetColorMask> colorMasks = (from x in targetsOnScena.Select(x => x.GetComponentInChildren<TargetColorMask>())
			where x != null
			select x).ToList();
		// Color counters are hidden for the whole level unless Color is one of its targets.
		bool hasColorTarget = LevelProfile.main.targets.Contains(FieldTarget.Color);
		foreach (TargetColorMask colorMask in colorMasks)
		{
			colorMask.UpdateCounter(true);
			colorMask.gameObject.SetActive(hasColorTarget);
		}
	}
}
