/*
 * Shows one field target's remaining count from the level profile, and hides its children when the
 * level lacks that target. OnEnable reads the count by the target's enum value, then refreshes
 * visibility and the label.
 */
using UnityEngine;
using TMPro;

public class SUFieldTargetMask : TargetMaskBase
{
	public FieldTarget Target;

	public TextMeshProUGUI CounterLabel;

	private int mCountRemain;

	void Awake()
	{

	}

	public override void Init()
	{
		UpdateCounter();
	}

	void OnEnable()
	{
		mCountRemain = LevelProfile.main.FieldTargetCounts[(int)Target];
		RefreshTarget();
		UpdateCounter();
	}

	public override bool RefreshTarget()
	{
		bool result = false;

		if (LevelProfile.main == null)
		{
			SetVisible(false);
			return result;
		}

		if (LevelProfile.main.targets.Contains(Target))
		{
			result = true;
		}

		SetVisible(result);

		return result;
	}

	public void SetVisible(bool v)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(v);
		}
	}

	public void UpdateCounter(bool withAnimation = false)
	{
		CounterLabel.text = mCountRemain.ToString();
	}

	public override void ChangeOrUpdateCounter(int val)
	{
		// The amount is added, so a negative val lowers the count.
		mCountRemain += val;
		UpdateCounter(true);
	}
}
