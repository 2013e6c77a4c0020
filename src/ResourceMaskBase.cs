/*
 * Default resource mask: never shows, and Refresh always reports false.
 */
using UnityEngine;

public class ResourceMaskBase : MonoBehaviour
{
	public virtual bool CanShow
	{
		get
		{
			return false;
		}
	}

	public virtual bool Refresh()
	{
		return false;
	}
}
