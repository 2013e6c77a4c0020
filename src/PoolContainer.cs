/*
 * Holds the instances of one pooled prefab. Initialize clones the sample count times under a
 * parent, GetObject hands out the first inactive clone or grows the pool by one, and
 * DestroyObjects tears them all down. An object counts as free purely by being inactive, so
 * activating it claims it and deactivating it returns it.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Pool/ObjectPooling")]
public class PoolContainer
{
	private List<PoolObject> mObjects;
	private Transform mObjectsParent;
	private PoolObject mSample;

	public void Initialize(int count,PoolObject sample, Transform objects_parent)
	{
		mSample = sample;
        mSample.gameObject.SetActive(false);
		mObjects = new List<PoolObject>();
		mObjectsParent = objects_parent;
		for(int i =0; i< count; i++)
		{
			AddObject(sample,objects_parent);
		}
    }

	public PoolObject GetObject()
	{
		for (int i = 0; i < mObjects.Count; i++)
		{
			if (!mObjects[i].gameObject.activeInHierarchy)
				return mObjects[i];
		}

        AddObject(mSample,mObjectsParent);
		return mObjects[mObjects.Count-1];
	}

	private void AddObject(PoolObject sample,Transform objects_parent)
	{
        var obj = GameObject.Instantiate(sample.gameObject, objects_parent);
        obj.name = sample.name;
        var s = obj.transform.localScale;
        obj.transform.localScale = s;
        mObjects.Add(obj.GetComponent<PoolObject>());
		obj.SetActive(false);
	}

	public void CreateObjects(int count = 1)
	{
		// Adds at most one clone per call, and only while fewer clones exist than Slot.all.Count.
		if(mObjects.Count < Slot.all.Count)
		AddObject(mSample, mObjectsParent);
	}

	public void DestroyObjects()
	{
		for (int i = 0; i < mObjects.Count; i++)
		{
			GameObject.Destroy(mObjects[i].gameObject);
		}
		mObjects.Clear();
	}
}
