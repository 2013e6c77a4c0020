/*
 * Keeps a fog-cutout quad centred on a target transform and sized to the target's footprint,
 * growing it in over half a second. Awake hides the quad at zero scale, counts it and subscribes
 * SetQuadScale to screen resizes, and Start sizes it once the target field has been set. Update
 * follows the target each frame and, if the target goes inactive or is destroyed, looks it up
 * again by its last seen name. OnDestroy undoes the subscription and the count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FogOfWarAlphaPositioner : MonoBehaviour
{
	/// <summary>
	/// Count of live instances, shared by all of them: raised in Awake and lowered in OnDestroy.
	/// </summary>
	public static int QuadObjectsCount = 0;
	public Transform dungeonCharacter;
	/// <summary>
	/// Last name seen on an active target, which Update uses to find a replacement object.
	/// </summary>
	string mName;

	void Awake()
	{
		transform.localScale = Vector3.zero;
		UIAssistant.onScreenResize += SetQuadScale;
		QuadObjectsCount++;
	}

	void Start()
	{
		SetQuadScale();
	}

	private void OnDisable()
	{
		DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner 0>> OnDisable -");
	}

	private void OnEnable()
	{
		DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner 0>> OnEnable +");
	}

	void Update()
	{
		if (dungeonCharacter != null && dungeonCharacter.gameObject.activeInHierarchy)
		{
			// Only x and y come from the target, and local z is then forced to 0.5, so the quad
			// keeps a fixed depth under its parent.
			transform.position = new Vector3(dungeonCharacter.position.x, dungeonCharacter.position.y, transform.position.z);
			DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner 1>> Quad pos = {transform.position}");
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.5f); 
			DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner 1>> Quad Local pos = {transform.localPosition}");
			mName = dungeonCharacter.gameObject.name;
		}
		else
			if(dungeonCharacter != null && !dungeonCharacter.gameObject.activeInHierarchy 
			   || (dungeonCharacter == null && !string.IsNullOrEmpty (mName)))
			{
				// GameObject.Find sees only active objects, so this rebinds the quad to an active
				// object with the lost target's name and resizes it. If none exists, the name is
				// cleared and the search stops on later frames.
				GameObject found = GameObject.Find(mName);
				if (found)
				{
					dungeonCharacter = found.transform;
					SetQuadScale();
				}
				else
				{
					mName = null;
				}

			}
		DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner >>* Quad transform.localScale = {transform.localScale}");
	}

	/// <summary>
	/// Scale is the target's longer side divided by a reference size: 20 pixels for UI targets and
	/// 0.4 world units for collider targets. A 100x60 RectTransform with canvas scaleFactor 2 gives
	/// 200 / 20 = 10. Colliders with combined bounds of 0.8 by 0.6 give 0.8 / 0.4 = 2. A non-UI
	/// target without a BoxCollider2D gets scale 0.
	/// </summary>
	void SetQuadScale()
	{

		if (transform && dungeonCharacter)
		{
			GameObject uiRoot = SessionAssistant.main.BaseUI;
			Canvas uiRootCanvas = uiRoot.GetComponent<Canvas>();
			float sizePoint = 1;
			RectTransform rectTr = dungeonCharacter.GetComponent<RectTransform>();
			float coeff = 0;
			if (rectTr)//if UI
			{
				sizePoint = 20;
				float maxSide = Mathf.Max(rectTr.sizeDelta.x, rectTr.sizeDelta.y) * uiRootCanvas.scaleFactor;
				coeff = maxSide / sizePoint;
			}
			else//if not UI, then it is DungeonCharacter
			{
                sizePoint = 0.4f;
                BoxCollider2D[] colliders = dungeonCharacter.GetComponents<BoxCollider2D>();
				if (colliders.Length > 0)
				{
					Bounds totalBounds = colliders[0].bounds;
					for (int i = 1; i < colliders.Length; i++)
						totalBounds.Encapsulate(colliders[i].bounds);
					float maxSide = Mathf.Max(totalBounds.size.x, totalBounds.size.y);
					coeff = maxSide / sizePoint;
				}
			}

			Vector3 finishScale = new Vector3(coeff, coeff, coeff);
			if (transform.localScale != finishScale)
			{
				DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner >> SetQuadScale 5>> StartCoroutine (ScaleSlowlyTo  = {finishScale}");
				StartCoroutine(ScaleSlowlyTo(finishScale));
			}
			else
			{
				transform.localScale = finishScale;
				DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner >> SetQuadScale 6>> atOnes finishScale = {finishScale}");
			}
		}
	}


	IEnumerator ScaleSlowlyTo(Vector3 finishScale)
	{
		DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner >> ScaleSlowlyTo BEGIN>> finishScale = {finishScale}");
		float time = 0.5f; //time to scale.
		float timer = 0;
		Vector3 startScale = transform.localScale;
		// Scale grows from zero to finishScale over 0.5 seconds, whatever it was before. timer can
		// pass 1 on the last frame, so the exact scale is set afterwards.
		while (timer <= 1)
		{
			timer += Time.deltaTime / time;
			transform.localScale = finishScale * timer;
			yield return null;
		}
		transform.localScale = finishScale;
		DebugHelper.LogFormat(DebugName.MapTutorials, $"FogOfWarAlphaPositioner >> ScaleSlowlyTo END>> finishScale = {finishScale}");
	}

	public void ScaleToZeroAndDestroy()
	{
		StartCoroutine(ScaleToZeroAndDestroyRoutine());
	}

	IEnumerator ScaleToZeroAndDestroyRoutine()
	{
		float time = 0.5f; //time to scale.
		float timer = 0;
		Vector3 startScale = transform.localScale;
		Vector3 finishScale = Vector3.zero;
		// Shrinks from the current scale toward zero over 0.5 seconds, then destroys the game
		// object, which runs OnDestroy.
		while (timer <= 1)
		{
			timer += Time.deltaTime / time;
			transform.localScale = startScale * (1 - timer);
			yield return null;
		}
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		UIAssistant.onScreenResize -= SetQuadScale;
		QuadObjectsCount--;
	}

}
