using UnityEngine;

/// <summary>
/// Adds no reward behaviour, so Launch stays the empty base version.
/// </summary>
public class RewardLogicBuilding : RewardLogicBase
{

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
