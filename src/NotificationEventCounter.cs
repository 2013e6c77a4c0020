/*
 * Shows a count on a label and hides all child objects when the count is zero or negative; without
 * a label nothing changes.
 */
using UnityEngine;
using TMPro;

public class NotificationEventCounter : MonoBehaviour {

    public TextMeshProUGUI Label;

    void Awake()
    {
        
    }

    void OnEnable ()
    {
    }



    public void UpdateCounter(int count)
    {
        if (Label)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(count > 0);
            }
            Label.text = count.ToString();
        }
    }
}
