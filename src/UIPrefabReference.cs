/*
 * Instantiates UIPrefab under this object on Awake, placing it at the local origin with no
 * rotation while keeping its scale.
 */
using UnityEngine;

public class UIPrefabReference : MonoBehaviour
{
	public GameObject UIPrefab;

	void Awake()
	{
		GameObject go = Instantiate(UIPrefab, Vector3.zero, Quaternion.identity, this.transform);

		Vector3 scale = go.transform.localScale;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
		go.transform.localScale = scale;
	}

	void Update()
	{
	}
}
