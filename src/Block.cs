/*
 * Registers the block in ObjectBuffer.main when it wakes, and unregisters and tears it down when
 * destroyed.
 */
using UnityEngine;

public class Block : BlockBase
{
	void Awake()
	{
        ObjectBuffer.main.AddObject(this);
	}

    void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
        DestroySelf();
    }
}
