/*
 * Animates a stone flying from its position to the same-named child of the scene's AltarTeleport,
 * then advances that teleport's stage. Launch schedules every iTween step at once using delays.
 * The tweens call StartFly, Finish and CleanUp back by name, and CleanUp destroys the stone after
 * it shrinks. IsFinished becomes true once the teleport's cloud callback runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public class TeleportStone : MonoBehaviour
{
	AltarTeleport mTeleport;
	public bool IsFinished = false;

	float mDistFactor;
	float mFlyTime;

	public string FinishSound;

	public TeleportStone()
	{ }
	public void Launch()
	{
		mTeleport = FindObjectOfType<AltarTeleport>();
		// The target is the teleport's child whose name equals this stone's name. If there is no
		// such child, the stone never moves.
		Transform targetTransform = mTeleport.transform.FindDeepChild(name, true);
		if (!targetTransform)
		{
			return;
		}
		float distToTarget = (transform.position - targetTransform.position).magnitude;
		Debug.Log("Distance = " + distToTarget);
		// Flight length grows only beyond 10 units of distance. At 25 units the factor is 2.5 and
		// the flight takes 5 s, while any distance up to 10 gives a factor of 1 and a 2 s flight.
		mDistFactor = Mathf.Max(1f, distToTarget / 10f);

		float riseHeight = 1f;
		float riseTime = 1f;
		mFlyTime = 2f * mDistFactor;
		float rotateTime = 3f;
		Vector3 offset = new Vector3(0, 0.5f, 0);
		float dropTime = 1f;

		// animate
		iTween.MoveBy(gameObject, iTween.Hash("y", riseHeight, "time", riseTime, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(gameObject, iTween.Hash("x", 0, "time", rotateTime, "easeType", iTween.EaseType.linear, "onComplete", "StartFly"));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1f), "time", riseTime, "easeType", iTween.EaseType.linear));
		// The flight starts after the 3 s rotation and ends 0.5 above the target. With a 2 s
		// flight, the 1 s drop onto the target starts at 5.5 s and calls Finish at 6.5 s, and the
		// 0.3 s shrink then calls CleanUp at 6.8 s.
		iTween.MoveTo(gameObject, iTween.Hash("position", targetTransform.position + offset, "delay", rotateTime, "time", mFlyTime, "easeType", iTween.EaseType.easeInOutCubic));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "delay", rotateTime, "time", mFlyTime, "easeType", iTween.EaseType.linear));
		float endOfFlyTime = rotateTime + mFlyTime + 0.5f;
		iTween.MoveTo(gameObject, iTween.Hash("position", targetTransform.position, "delay", endOfFlyTime, "time", dropTime, "easeType", iTween.EaseType.linear, "onComplete", "Finish"));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "delay", endOfFlyTime + dropTime, "time", 0.3f, "onComplete", "CleanUp"));
	}

	void StartFly()
	{
		// The map zooms to half the distance factor over the first half of the flight, then back
		// to ZoomMiddle over the second half, while the camera follows the stone.
		LevelMap.main.ZoomToValue(0.5f * mDistFactor, () => {
			LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle, null, mFlyTime * 0.5f);
		}, mFlyTime * 0.5f);

		LevelMap.main.GoToTarget(transform, -1);
	}
	/// <summary>
	/// Moves every child sprite renderer 50 sorting steps back.
	/// </summary>
	void CameToTarget()
	{
		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
		foreach (var renderer in renderers)
		{
			renderer.sortingOrder -= 50;
		}
	}

	void Finish()
	{
		if (!string.IsNullOrEmpty(FinishSound))
		{
			AudioAssistant.Shot(FinishSound);
		}
		// The stone's name serves as the stage key passed to the teleport.
		mTeleport.SetStage(name);
		mTeleport.ShowCloud(() => {
			IsFinished = true;
		});
	}
	void CleanUp()
	{
		Destroy(gameObject);
	}
}
