/*
 * Base reward component whose virtual Launch does nothing; subclasses override it.
 */
using UnityEngine;


public class RewardLogicBase : MonoBehaviour
{
	virtual public void Launch()
	{

	}
}
