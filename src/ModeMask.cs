/*
 * Shows or hides every child depending on whether the current level's targets contain any listed
 * FieldTarget, checked again each time the component is enabled. Completion comes from a child
 * TargetIndicator when one exists, otherwise from the base class. A counter change only forces
 * that indicator, and any child DinaLabel, to update.
 */
using UnityEngine;

public class ModeMask : TargetMaskBase
{
	/// <summary>Цели, при которых маску НЕ надо прятать</summary>
	public FieldTarget[] visibleMask;
	
	void OnEnable()
	{
		RefreshTarget();
	}
	
	private TargetIndicator mTargetIndicator;
	
	TargetIndicator Indicator
	{
		get
		{
			// Unity's bool test is false for a missing or destroyed component, so the lookup
			// repeats on each access until one is found.
			if(!mTargetIndicator)
			{
				mTargetIndicator = this.GetComponentInChildren<TargetIndicator>();
			}

			return mTargetIndicator;
		}
	}
	
	public override bool Completed
	{
		get
		{
			if(Indicator)
			{
				return Indicator.Completed;
			}

			return base.Completed;	
		}
	}
	
	public override bool RefreshTarget()
	{
		bool visible = false;
		
		// With no level profile loaded, the children are hidden and false is returned.
		if(LevelProfile.main == null)
		{
			SetVisible(false);
			return visible;
		}
	
		foreach(FieldTarget item in visibleMask)
		{
			if(LevelProfile.main.targets.Contains(item))
			{
				visible = true;
				break;
			}
		}
		
		SetVisible(visible);
		return visible;
	}
	
	public void SetVisible(bool v)
	{
		foreach(Transform child in this.transform)
		{
			child.gameObject.SetActive(v);
		}
	}
	
	public bool IsEnabled()
	{
		foreach(FieldTarget item in visibleMask)
		{
			if(LevelProfile.main.targets.Contains(item))
			{
				return true;
			}
		}
		
		return false;
	}

	public void UpdateTargetManually()
	{
		TargetIndicator indicator = this.GetComponentInChildren<TargetIndicator>();
		if(indicator)
		{
			indicator.ForceUpdate();
		}
		
		DinaLabel label = this.GetComponentInChildren<DinaLabel>();
		if(label)
		{
			label.UpdateLabel();
		}
	}

	public override void ChangeOrUpdateCounter(int val)
	{
		UpdateTargetManually();
	}
}
