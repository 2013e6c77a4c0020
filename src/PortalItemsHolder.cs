/*
 * Publishes the last awakened instance through static Instance, cleared on destroy, with a fog
 * quad reference and flag.
 */
using UnityEngine;

public class PortalItemsHolder : MonoBehaviour
{
	public static PortalItemsHolder Instance;
	public FogOfWarAlphaPositioner QuadFog;
	public bool MoveFogOnUpdate = true;


	void Awake()
	{
		UnityEngine.DebugHelper.LogFormat(UnityEngine.DebugName.MapTutorials, $"PortalItemsHolder>> Awake");
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}


}
