using TMPro;
using UnityEngine;

/// <summary>
/// A number label that counts to its value a step a frame.
/// </summary>
public class CounterIncrementer : MonoBehaviour
{
    public TextMeshProUGUI Label;
    // The share of the gap closed each frame.
    public float rate = 0.3f;

    int mValue;
    float mShown;

    void Awake()
    {
        if (!Label)
        {
            Label = GetComponent<TextMeshProUGUI>();
        }
        int.TryParse(Label.text, out mValue);
        mShown = mValue;
    }

    public void SetValue(int value)
    {
        mValue = value;
    }

    public void Increment(int by)
    {
        mValue += by;
    }

    void Update()
    {
        mShown = Mathf.Abs(mValue - mShown) < 1f ? mValue : Mathf.Lerp(mShown, mValue, rate);
        Label.text = Mathf.RoundToInt(mShown).ToString();
    }
}
