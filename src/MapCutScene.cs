/*
 * Runs map tutorials as a sequence of steps, each built from an inspector data record and a Map or
 * UI action object chosen by its camera type. PlayScenario blocks interaction and starts
 * ScenarioRoutine, which passes each step through Run. Run finds the target, moves the camera to
 * it, darkens the screen around it with a fog quad or UI fog, shows the step's window and waits
 * for a click on the target or on the continue button. After each step, TutElementFinish restores
 * clickable zones, hides fog and window, and raises OnFinishEvent. If the level list panel was
 * open, it stays hidden until the last step ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapCutScene : MonoBehaviour
{
	public static MapCutScene main = null;
	public enum MapTutorialType
	{
		None = 0,
		Tut_SelectMine_1 = 1,
        Tut_SelectMine_2,
        Tut_LevelSelectedPopUp,
        Tut_NoMoreMovesPopUp,

		//case 3 - focus on element
		//5
		Tut_CharacterOnMap,
		Tut_ChestClick2Open,
		Tut_BuildingClick2Buy,
		Tut_MineCollectWorkers,
		Tut_MineClick2Build,
		Tut_BonusClick2Get,
		Tut_BonusEmptyClickToGet,
		Tut_OpenPortal,
		Tut_SelectSecondMap,//13
		Tut_AirBuildingBuy,

		Tut_FreeTraveling,
		Tut_HelpCharacter,
		Tut_ChestResources,
		Tut_MineResources,
		Tut_AltarCollectStones,//19
		Tut_FirstLevel,

		//extra
		Tut_BanditPlay,//21
		Tut_LevSelPopUp_Ladybird,
		Tut_LevSelPopUp_Lightning,
		Tut_LevSelPopUp_Plasma,
		Tut_LevSelPopUp_FreezeTime,
		Tut_LevSelPopUp_NuclearBomb,
		Tut_LevSelPopUp_Play,
	}

	public enum MapTutCameraType
	{
		Map = 0,
		UI = 1,
	}

	[System.Serializable]
	public class SortingUILayerForObject
	{
		public GameObject gameObj;
		public int sortingLayer;
	}

	/// <summary>
	/// One tutorial step as set in the inspector. Steps are matched to requested types by
	/// tutorName, and tutorTargetObjTransform takes precedence over tutorTargetObjName.
	/// </summary>
	[System.Serializable]
	public class MapScenarioData
	{
		public MapTutorialType tutorName;
		public string tutorTargetPoint = string.Empty;
		public Transform tutorWind;
		public string tutorTargetObjName = string.Empty;
		public Transform tutorTargetObjTransform;
		public string prevTutorial = string.Empty;
		public MapTutCameraType tutorCameraType;
		public List<GameObject> ObjectsForReturnClickableZone = new List<GameObject>();
		public float ClickAbilityDelay;
		public GameObject CustomUIFog = null;
		public List<SortingUILayerForObject> sortingLayersDuringTutorSet;
		public List<SortingUILayerForObject> sortingLayersAfterTutorSet;
		
	}
	public Camera fogMaskCamera;
	public Camera fieldCamera;
	public Camera mapCamera;

	public Button continueButton;
	public GameObject fogAlphaQuadPrefab;
	public GameObject fogMask;
	public GameObject mask;
	public GameObject BlackObject;
	public bool TurnOn = true;
	public GameObject UIFog;
	public GameObject CustomUIFog;
	public static bool isPlaying;

	[HideInInspector]
	public List<MapScenarioData> mapTutorDataList = new List<MapScenarioData>();
	public List<GameObject> quadItemList = new List<GameObject>();
	public List<GameObject> clickableMapObjList = new List<GameObject>();
	
	/// <summary>
	/// Set by Continue and ElementClicked. The wait loops reset them before polling, so a click
	/// from an earlier step does not count.
	/// </summary>
	bool clickedContinue;
	bool clickedElement;
	/// <summary>
	/// Target and callback of a click made during the last step, held until the level list panel
	/// has reappeared.
	/// </summary>
	Transform mElementForClick;
	System.Action<Transform> mClickCallback;

	public delegate void FinishDelegate();

	public event FinishDelegate OnFinishEvent;

	/// <summary>
	/// True while the continue button is waiting; CanClickMapObj then refuses every map object.
	/// </summary>
	public bool isMapLocked = false;

	public MapScenarioActionBase ActiveScenario = null;
	/// <summary>
	/// Final step of the running sequence. Finishing or discarding it is what reshows the level
	/// list.
	/// </summary>
	public MapScenarioActionBase lastScenarioInSequence = null;
	public bool needShowLevelListInTheEnd = false;

	void Awake()
	{
		main = this;
		continueButton.gameObject.SetActive(false);
		BlackObject = fogMask.transform.FindDeepChild("black", true).gameObject;
	}

	public void PlayScenario(List <MapTutorialType> list)
	{
		if (!TurnOn || list.Count == 0)
		{
			return;
		}
		// Global interaction stays off until Run has set up the step.
		ZXInteraction.SetGlobalInteraction(false);
		List<MapScenarioActionBase> mapScenList = CreateMapScenList(list);
		// Started by name so that DiscardTutorial can stop it with the same string; Unity stops
		// coroutines by string only if they were started by name.
		StartCoroutine("ScenarioRoutine", mapScenList);

	}

	List<MapScenarioActionBase> CreateMapScenList(List <MapTutorialType>list)
	{
		List<MapScenarioActionBase> scen = new List<MapScenarioActionBase>();
		foreach (var type in list)
		{
			MapScenarioActionBase item = null;
			MapScenarioData data = mapTutorDataList.Find(x => x.tutorName == type);
			if (data.tutorCameraType == MapTutCameraType.Map)
			{
				item = new MapScenarioActionMap();
			}
			else if (data.tutorCameraType == MapTutCameraType.UI)
			{
				item = new MapScenarioActionUI();
			}
			// Init runs before data is assigned to the item.
			item.Init();
			item.data = data;
			scen.Add(item);
		}
		return scen;
	}

	void HideUIMenuIfNeed ()
	{
		needShowLevelListInTheEnd = false;
		CPanel levList = UIAssistant.main.GetCPanelByName("LevelListUI");
		// The panel counts as shown when it is active and not playing its hide clip.
		bool needHide = levList.gameObject.activeSelf && levList.currentClip != levList.hide;
		if (needHide)
		{
			needShowLevelListInTheEnd = true;
			UIAssistant.main.SetPanelVisible("LevelListUI", false, false);
		}
	}
	IEnumerator ScenarioRoutine(List <MapScenarioActionBase> list)
	{
		AttuneMask();
		isPlaying = true;
		ZXInteraction.ControlCameraEnabled = false;
		HideUIMenuIfNeed();
		for (int i = 0; i < list.Count; i++)
		{
			// Set just before the final step runs, so ActiveScenario matches it only during that
			// step.
			if (i == list.Count - 1)//last scenario
			{
				lastScenarioInSequence = list [i];
			}
			yield return Run(list[i]);
		}
		isPlaying = false;
		ZXInteraction.ControlCameraEnabled = true;
	}

	public void DiscardTutorial()
	{
		DebugHelper.LogFormat(DebugName.MapTutorials, $" DiscardTutorial begin ActiveScenario = {ActiveScenario}");
		// The sequence stops here, so no later step runs and OnFinishEvent fires once.
		StopCoroutine("ScenarioRoutine");
		isPlaying = false;
		ZXInteraction.ControlCameraEnabled = true;
		continueButton.gameObject.SetActive(false);
		isMapLocked = false;
		if (ActiveScenario == lastScenarioInSequence && needShowLevelListInTheEnd)
		{
			UIAssistant.main.SetPanelVisible("LevelListUI", true, false);
			StartCoroutine(ElementClickRoutine());
		}
		if (ActiveScenario != null)
		{
			ActiveScenario.ReturnClickableZone();
			// Hide is started but not awaited, so ActiveScenario is cleared below while the fade
			// still runs.
			StartCoroutine(Hide(ActiveScenario.tutorWin));
		}
		if (OnFinishEvent != null)
		{
			OnFinishEvent();
		}
		ActiveScenario = null;
		DebugHelper.LogFormat(DebugName.MapTutorials, "DiscardTutorial - ActiveScenario = null");
	}

	void AttuneMask()
	{
		mask.GetComponent<MirrorTransform>().enabled = false;
		// MirrorTransform is switched off so the mask stays at the world origin.
		mask.transform.position = new Vector3(0, 0, 0);

	}

	void OnDisable()
	{
	}
	/// <summary>
	/// Searches all descendants of targetObj, which must already be set. targetPoint is written
	/// only on success, and null is returned when the name is empty or not found.
	/// </summary>
	public GameObject FindTargetPoint(MapScenarioActionBase a)
	{
		if (!string.IsNullOrEmpty(a.data.tutorTargetPoint))
		{
			Transform t = a.targetObj.transform.FindDeepChild(a.data.tutorTargetPoint, true);
			if (t)
			{
				a.targetPoint = t.gameObject;
				return a.targetPoint;
			}
		}
		return null;
	}
	IEnumerator Run(MapScenarioActionBase a)
	{
		a.CustomUIFog = a.data.CustomUIFog;
		if (a.data.tutorTargetObjTransform)
		{
			a.targetObj = a.data.tutorTargetObjTransform.gameObject;
			FindTargetPoint(a);
		}
		else if (!string.IsNullOrEmpty(a.data.tutorTargetObjName))
		{
			a.targetObj = GameObject.Find(a.data.tutorTargetObjName);
			// Polls every frame until an active object with that name exists and no panel is
			// animating.
			while (a.targetObj == null || CPanel.uiAnimation > 0)//case for two panels animations XP (from loop 2 panels) and Crystals.
			{
				yield return null;
				a.targetObj = GameObject.Find(a.data.tutorTargetObjName);
			}
			FindTargetPoint(a);
		}

		if (a.targetObj != null)
		{
			bool moveFinished = false;
			// The camera move reports completion through this callback, and the flag lets the
			// coroutine wait for it frame by frame.
			a.MoveCameraToTarget(delegate(Transform arg1) { moveFinished = true; });
			while (!moveFinished)
			{
				yield return null;
			}
		}

		if (a.data.tutorWind != null)
		{
			a.tutorWin = a.data.tutorWind.gameObject;
			MapTutMirrTransform mirrorScript = a.tutorWin.AddComponent<MapTutMirrTransform>();
			// The window follows targetPoint when one was found, otherwise targetObj.
			mirrorScript.sourceObj = a.targetPoint != null ? a.targetPoint.transform : (a.targetObj != null ? a.targetObj.transform : null);
			mirrorScript.sourceCamera = a.targetObjCamera;
			mirrorScript.objCamera = fieldCamera;
		}

		a.AttuneCamera();
		if (a.targetPoint != null || a.targetObj != null)
		{
			if (a is MapScenarioActionMap)
			{
				// Map steps wait for the black backdrop to fade in before placing the cutout quad.
				// UI steps start their fog fade without waiting.
				yield return ShowBlackBackFogSlowly();
				ShowFogAroundTarget(a.targetPoint == null ? a.targetObj : a.targetPoint);
			}
			else if ((a is MapScenarioActionUI))
			{
				ShowUIFogAroundTarget(a.targetPoint == null ? a.targetObj : a.targetPoint, a.CustomUIFog != null ? a.CustomUIFog : null);
			}
		}

		ActiveScenario = a;
		DebugHelper.LogFormat(DebugName.MapTutorials, $" 1 ActiveScenario = {ActiveScenario}");

		if (a.data.tutorWind != null)
		{

			a.tutorWin.SetActive(true);
		}

		ZXInteraction.SetGlobalInteraction(true);
		DebugHelper.LogFormat(DebugName.MapTutorials, $" ZXInteraction = true");
		// Interaction is enabled first, so that a positive ClickAbilityDelay can switch it off for
		// that many seconds and then back on. A delay of 0 or less leaves it on.
		LockAllInteractionOnTime(a.data.ClickAbilityDelay);

		if (a.targetObj != null)
		{
			a.ChangeClickableZone();
			yield return WaitElementClick();
		}
		else
		{
			yield return WaitContinueClick();
		}
		ActiveScenario = null;
		DebugHelper.LogFormat(DebugName.MapTutorials, " 2 ActiveScenario = null");

	}
	public static void LockAllInteractionOnTime(float d)
	{
		if (d > 0)
		{
			MEC.Timing.RunCoroutine(LockAllInteractionOnTimeCoroutine(d));
		}
	}


	/// <summary>
	/// Static, so it runs on MEC's Timing scheduler rather than on this component.
	/// </summary>
	static IEnumerator<float> LockAllInteractionOnTimeCoroutine(float d)
	{
		ZXInteraction.SetGlobalInteraction(false, false);
		DebugHelper.LogFormat(DebugName.MapTutorials, $" ZXInteraction = false & force=false, WAIT={d}");
		yield return MEC.Timing.WaitForSeconds(d);
		ZXInteraction.SetGlobalInteraction(true, false);
		DebugHelper.LogFormat(DebugName.MapTutorials, $" ZXInteraction = true & force=false");
	}


	/// <summary>
	/// Removes quads and UI fogs at once and fades the backdrop over 0.15 seconds. It then fires
	/// the window's Hide trigger on its own or a child Animator and removes the mirror script added
	/// in Run.
	/// </summary>
	IEnumerator Hide(GameObject tutor)
	{
		TurnOffLight();
		yield return HideBlackBackFogSlowly();
		if (tutor)
		{
			Animator animator = tutor.GetComponent<Animator>();
			if (!animator)
			{
				animator = tutor.GetComponentInChildren<Animator>();
			}
			if (animator)
			{
				animator.SetTrigger("Hide");
			}
			MapTutMirrTransform script = tutor.GetComponent<MapTutMirrTransform>();
			if (script)
			{
				Destroy(script);
			}
		}
		continueButton.gameObject.SetActive(false);
	}


	/// <summary>
	/// Runs after every step, not only the last, so OnFinishEvent is raised once per completed
	/// step.
	/// </summary>
	IEnumerator TutElementFinish()
	{
		if (ActiveScenario == lastScenarioInSequence && needShowLevelListInTheEnd)
		{
			UIAssistant.main.SetPanelVisible("LevelListUI", true, false);
			StartCoroutine(ElementClickRoutine());
		}
		if (ActiveScenario != null)
		{
			ActiveScenario.ReturnClickableZone();
			yield return Hide(ActiveScenario.tutorWin);
		}
		if (OnFinishEvent != null)
		{
			OnFinishEvent();
		}
	}

	/// <summary>
	/// Waits until no panel animates, then replays the deferred click unless the element's
	/// ITutorialClick refuses it. The callback is cleared either way.
	/// </summary>
	IEnumerator ElementClickRoutine()
	{
		while (CPanel.uiAnimation > 0)
		{
			yield return null;
		}
		if (mClickCallback != null)
		{
			ITutorialClick tutorialClick = mElementForClick.GetComponent<ITutorialClick>();
			if (tutorialClick == null || tutorialClick.CanClickInTutorial())
			{
				mClickCallback(mElementForClick);
			}
		}
		mClickCallback = null;
	}


	public void UIClickable(bool clickable)
	{
		GameObject baseUI = GameObject.FindGameObjectWithTag("BaseUI");
		if (baseUI)
		{
			CanvasGroup cg = baseUI.GetComponent<CanvasGroup>();
			cg.blocksRaycasts = clickable;
		}
	}

	public void Continue()
	{
		clickedContinue = true;
	}

	public void ElementClicked()
	{
		clickedElement = true;
	}

	public void ElementClicked(Transform tr, System.Action<Transform> callback)
	{
		clickedElement = true;
		// During the last step of a sequence that hid the level list, the callback is stored for
		// ElementClickRoutine; otherwise it runs immediately.
		if(isPlaying && needShowLevelListInTheEnd && ActiveScenario == lastScenarioInSequence)
		{
			mClickCallback = callback;
			mElementForClick = tr;
		}
		else
		{
			if(callback != null)
			{
				callback(tr);
			}
		}
	}

	IEnumerator WaitContinueClick()
	{
		clickedContinue = false;
		isMapLocked = true;
		continueButton.gameObject.SetActive(true);
		while (!clickedContinue)
		{
			yield return 0;
		}
		continueButton.gameObject.SetActive(false);
		isMapLocked = false;
		yield return TutElementFinish();
	}


	IEnumerator WaitElementClick()
	{
		clickedElement = false;
		while (!clickedElement)
		{
			yield return 0;
		}
		Debug.Log("map cut scene ElementClicked");
		yield return TutElementFinish();
	}

	IEnumerator ShowBlackBackFogSlowly()
	{
		if (UIFog.activeInHierarchy)
		{
			StartCoroutine(HideSomeUIFogSlowly(UIFog));
		}
		if (CustomUIFog != null && CustomUIFog.activeInHierarchy)
		{
			StartCoroutine(HideSomeUIFogSlowly(CustomUIFog));
		}
		fogMask.SetActive(true);
		float alpha = 0.00f;
		// Target alpha is 153/255, about 0.6. At 60 frames per second timer gains about 0.033 a
		// frame and reaches 1 after roughly 30 frames.
		float destAlpha = (float)153 / 255;
		SpriteRenderer sr = BlackObject.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
		float time = 0.5f; //time to scale.
		float timer = 0;
		while (timer <= 1)
		{
			timer += Time.deltaTime / time;
			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, destAlpha * timer);
			yield return null;
		}
		CustomUIFog = null;
	}

	public void ShowFogAroundTarget(GameObject target)
	{
		// The quad is parented under fogMask's FogAlphaSetup child and tracked in quadItemList so
		// that DestroyActiveQuads can remove it. Its own Start later resizes it to the target.
		GameObject item = Instantiate(fogAlphaQuadPrefab, Vector3.zero, Quaternion.identity, fogMask.transform.Find("FogAlphaSetup"));
		item.transform.localScale = new Vector3(3f, 3f, 3f);
		FogOfWarAlphaPositioner positioner = item.GetComponent<FogOfWarAlphaPositioner>();
		if (positioner)
		{
			positioner.dungeonCharacter = target.transform;
		}
		quadItemList.Add(item);

		GameObject uiRoot = GameObject.FindGameObjectWithTag("BaseUIBack");
		Vector2 resolution = uiRoot.GetComponent<RectTransform>().sizeDelta;
		Vector3 scale = uiRoot.GetComponent<RectTransform>().localScale;
		// The mask is twice as wide as the BaseUIBack rect is tall, and as tall as that rect. A
		// 1080-high rect at scale 0.01 gives 21.6 by 10.8.
		mask.transform.localScale = new Vector3(resolution.y * scale.y * 2, resolution.y * scale.y, -1);
	}

	IEnumerator ShowSomeUIFogSlowly(GameObject customFog)
	{
		if (fogMask.activeInHierarchy)
		{
			StartCoroutine(HideBlackBackFogSlowly());
		}

		GameObject currentFog = null;
		if (customFog != null)
		{
			customFog.SetActive(true);
			currentFog = customFog;
			// CustomUIFog records the custom fog being shown, or null when the default UIFog is
			// used.
			CustomUIFog = customFog;
		}
		else
		{
			UIFog.SetActive(true);
			currentFog = UIFog;
			CustomUIFog = null;
		}

		float alpha = 0.00f;
		float destAlpha = (float)153 / 255;
		List<Image> imagesToCh = new List<Image>();
		foreach (Image im in currentFog.GetComponentsInChildren<Image>())
		{
			im.color = new Color(im.color.r, im.color.g, im.color.b, alpha);
			imagesToCh.Add(im);
		}
		float time = 0.3f; //time to scale.
		float timer = 0;
		while (timer <= 1)
		{
			timer += Time.deltaTime / time;
			foreach (Image im in imagesToCh)
			{
				im.color = new Color(im.color.r, im.color.g, im.color.b, destAlpha * timer);
			}
			yield return null;
		}
	}

	void ShowUIFogAroundTarget(GameObject target, GameObject customUIFogParam = null)
	{
		GameObject currentUIFog = customUIFogParam != null ? customUIFogParam : UIFog;
		// The opposite fog is the one not chosen: the current CustomUIFog when showing the
		// default, or UIFog when showing a custom fog.
		GameObject oppositeFog = customUIFogParam == null ? CustomUIFog : UIFog;
		// Fades run only when the chosen fog is hidden. An already visible fog is only moved and
		// retargeted below.
		if (currentUIFog != null && !currentUIFog.activeInHierarchy)
		{
			if (oppositeFog != null && oppositeFog.activeInHierarchy)
			{
				StartCoroutine(HideSomeUIFogSlowly(oppositeFog));
			}
			StartCoroutine(ShowSomeUIFogSlowly(currentUIFog));
		}
		currentUIFog.transform.position = target.transform.position;
		currentUIFog.GetComponent<MirrorTransform>().SourceObj = target.transform;
		currentUIFog.GetComponent<MirrorTransform>().mName = target.transform.name;
		MirrorUIToUIScale ms = currentUIFog.GetComponent<MirrorUIToUIScale>();
		if (ms)
		{
			ms.SourceObj = target.transform;
			ms.mName = target.transform.name;
		}
		CustomUIFog = (customUIFogParam != null) ? customUIFogParam : null;
	}

	IEnumerator HideSomeUIFogSlowly(GameObject someUIFog)
	{
		float alpha = (float)153 / 255;
		List<Image> imagesToCh = new List<Image>();
		foreach (Image im in someUIFog.GetComponentsInChildren<Image>())
		{
			im.color = new Color(im.color.r, im.color.g, im.color.b, alpha);
			imagesToCh.Add(im);
		}
		float time = 0.3f; //time to scale.
		float timer = 0;
		while (timer <= 1)
		{
			timer += Time.deltaTime / time;
			foreach (Image im in imagesToCh)
			{
				im.color = new Color(im.color.r, im.color.g, im.color.b, alpha * (1 - timer));
			}
			yield return null;
		}
		someUIFog.SetActive(false);
		// Hiding any fog other than the default clears the CustomUIFog record.
		if (someUIFog != UIFog)
		{
			CustomUIFog = null;
		}
	}

	public void TurnOffLight()
	{
		DestroyActiveQuads();
	}

	/// <summary>
	/// Unlike the fade coroutines, this removes quads and hides both UI fogs in the same frame.
	/// </summary>
	public void DestroyActiveQuads()
	{
		foreach (GameObject o in quadItemList)
		{
			Destroy(o);
		}
		quadItemList.Clear();
		UIFog.SetActive(false);
		if (CustomUIFog != null)
		{
			CustomUIFog.SetActive(false);
		}
	}

	IEnumerator HideBlackBackFogSlowly()
	{
		Debug.Log("HideBlackBackFogSlowly");
		float alpha = (float)153 / 255;
		SpriteRenderer sr = BlackObject.GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
		float time = 0.15f; //time to scale.
		float timer = 0;
		while (timer <= 1)
		{
			timer += Time.deltaTime / time;
			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha * (1 - timer));
			yield return null;
		}
		fogMask.SetActive(false);
	}

	/// <summary>
	/// A locked map refuses every object, and an empty clickableMapObjList allows every object.
	/// Otherwise only listed objects are clickable.
	/// </summary>
	public bool CanClickMapObj(GameObject item)
	{
		if (isMapLocked)
		{
			return false;
		}
		if (clickableMapObjList.Count == 0)
		{
			return true;
		}
		return clickableMapObjList.Contains(item);
	}

	/// <summary>
	/// A tutorial counts as deactivated once the profile records at least one showing;
	/// DeactivateTutorial writes 1 and saves.
	/// </summary>
	public bool IsDeactivated(MapTutorialType type)
	{
		int showed = ProfileAssistant.main.RealLocalProfile.GetMapTutorShows(type);
		return (showed > 0);
	}

	public void DeactivateTutorial(MapTutorialType type)
	{
		ProfileAssistant.main.RealLocalProfile.SetMapTutShows(type, 1);
		ProfileAssistant.main.SaveUserInventory();
	}

}
