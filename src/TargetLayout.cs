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
		GameObject[] array = targetPrefabs;
		foreach (GameObject gameObject in array)
		{
			// A prefab is spawned only when the first entry of its visibleMask is among the
			// level's targets; later entries are ignored.
			if (targets.Contains(gameObject.GetComponent<ModeMask>().visibleMask[0]))
			{
				GameObject gameObject2 = Object.Instantiate(gameObject, Vector3.zero, Quaternion.identity, base.transform);
				RectTransform component = gameObject2.GetComponent<RectTransform>();
				// Local rotation and scale are reset so the spawned widget fits the layout
				// regardless of the parent's transform.
				gameObject2.transform.localRotation = Quaternion.identity;
				component.localScale = new Vector3(1f, 1f, 1f);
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
		foreach (Transform item in base.transform)
		{
			// The goals made on enable go again.
			if (item.name.EndsWith("(Clone)"))
				Destroy(item.gameObject);
		}
	}

	private void Refresh()
	{
		Transform[] array = targetsOnScena;
		IEnumerable<TargetMaskBase> enumerable = from x in array.Select((Transform x) => x.GetComponentInChildren<TargetMaskBase>()).OfType<TargetMaskBase>()
			select x as TargetMaskBase;
		foreach (TargetMaskBase item in enumerable)
		{
			// Init runs before RefreshTarget, whose result decides whether this mask stays
			// visible.
			item.Init();
			bool flag = item.RefreshTarget();
			item.gameObject.SetActive(flag);
		}
		IEnumerable<TargetIndicator> enumerable2 = (from x in array.Select((Transform x) => x.GetComponentInChildren<TargetIndicator>())
			where x != null
			select x).ToList();
		foreach (TargetIndicator item2 in enumerable2)
		{
			item2.Init();
		}
		IEnumerable<TargetColorMask> enumerable3 = (from x in array.Select((Transform x) => x.GetComponentInChildren<TargetColorMask>())
			where x != null
			select x).ToList();
		// Colour counters are updated on every enable but shown only when the level has a Color
		// target.
		bool flag2 = LevelProfile.main.targets.Contains(FieldTarget.Color);
		foreach (TargetColorMask item3 in enumerable3)
		{
			item3.UpdateCounter(true);
			item3.gameObject.SetActive(flag2);
		}
	}
}
