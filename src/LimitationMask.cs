using UnityEngine;

/// <summary>
/// Маска для разметки на игровой поверхности (чаще всего напротив целей на UI_LevelPanel)
/// </summary>
public class LimitationMask : MonoBehaviour
{
	/// <summary>Ограничения, при которых маску НЕ надо прятать</summary>
	public Limitation[] visibleMask;
	
	void OnEnable()
	{
		Refresh();
	}
	
	void Refresh()
	{
		// With no loaded level profile, every child is hidden.
		if(LevelProfile.main == null)
		{
			SetVisible(false);
			return;
		}

		bool visible = false;
	
		// Children show only when the current limitation is listed. An empty list hides them.
		foreach(Limitation item in visibleMask)
		{
			if(item == LevelProfile.main.limitation)
			{
				visible = true;
				break;
			}
		}
		
		SetVisible(visible);
	}
	
	void SetVisible(bool v)
	{
		foreach(Transform child in this.transform)
		{
			child.gameObject.SetActive(v);
		}
	}
}
