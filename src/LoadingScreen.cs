/*
 * Loading screen singleton. On enable it picks one random name from the comma-separated
 * TutorialName and shows the matching child of "Tutorials" instead of DefaultObj. On disable it
 * resets all of this, so TutorialName must be set again before each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using Berry.Utils;

public class LoadingScreen : MonoBehaviour {
	
	public static LoadingScreen main;

	public GameObject DefaultObj;
	public Slider ProgressBar;

	[HideInInspector]
	public string TutorialName;


	private Transform mTutorialsContainer;


	void Awake()
	{
		main = this;
		mTutorialsContainer = transform.FindDeepChild("Tutorials", true);
	}

	void OnEnable()
	{
		if(!string.IsNullOrEmpty(TutorialName))
		{
			string name;
			string[] names;

			// Spaces are stripped and empty entries dropped, so "A, B,," gives A and B. DefaultObj
			// stays visible if the picked name matches no child.
			names = TutorialName.Replace(" ", string.Empty).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			name = Utils.GetRandom(names);

			foreach(Transform t in mTutorialsContainer)
			{
				if(t.name != name)
				{
					t.gameObject.SetActive(false);
					continue;
				}

				t.gameObject.SetActive(true);
				DefaultObj.SetActive(false);
			}
		}
	}
	void OnDisable()
	{
		TutorialName = null;
		ProgressBar.gameObject.SetActive(false);
		DefaultObj.SetActive(true);

		foreach(Transform t in mTutorialsContainer)
		{
			t.gameObject.SetActive(false);
		}
	}
}
