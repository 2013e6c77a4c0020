/*
 * Runs in edit mode as well as play mode. Whenever it is enabled, it visits this object and its
 * active descendant RectTransforms. It removes any SoftMaskScript, gives each Image imageMat and
 * gives each TextMeshProUGUI textMat.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RandomchaosLtd;
using RandomchaosLtd.SAUIM;

[ExecuteInEditMode]
public class TestPrepareMask : MonoBehaviour
{
	public Material textMat;
	public Material imageMat;
	
	void OnEnable()
	{
		foreach(RectTransform item in gameObject.GetComponentsInChildren<RectTransform>())
		{
			var softMask = item.gameObject.GetComponent<SoftMaskScript>();
			
			if(softMask)
			{
				// DestroyImmediate, since deferred Destroy can't be used in edit mode.
				DestroyImmediate(softMask);
			}
			
			var image = item.gameObject.GetComponent<Image>();
			
			if(image)
			{
				image.material = imageMat;
			}
			
			TextMeshProUGUI text = item.gameObject.GetComponent<TextMeshProUGUI>();
			
			if(text)
			{
				text.material = textMat;
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
