/*
 * Base for goal masks: Init and RefreshTarget do nothing by default, and subclasses must handle
 * counter changes.
 */
using UnityEngine;

public abstract class TargetMaskBase : MonoBehaviour
{
	public virtual bool Completed
	{
		get
		{
			return mCompleted;
		}
	}

	public virtual void Init()
	{

	}

	public virtual bool RefreshTarget()
	{
		return false;
	}

	public abstract void ChangeOrUpdateCounter(int val);

	protected bool mCompleted = false;
}
