using TMPro;
using UnityEngine;

/// <summary>
/// A number label that counts from what it shows to its new value, a step a frame.
/// </summary>
public class CounterIncrementer : MonoBehaviour
{
    public TextMeshProUGUI Label;
    // The share of the gap closed each frame.
    public float rate = 0.3f;

    int mValue;
    float mShown;
    bool mCounting;

    void Awake()
    {
        if (!Label)
        {
            Label = GetComponent<TextMeshProUGUI>();
        }
    }

    public void SetValue(int value)
    {
        Begin();
        mValue = value;
    }

    public void Increment(int by)
    {
        Begin();
        mValue += by;
        // A counter of the profile's item ends on its count, which may show what lands already.
        var itemCounter = GetComponent<ItemCounter>();
        if (itemCounter)
        {
            int count = ProfileAssistant.main.local_profile[itemCounter.itemID];
            mValue = by > 0 ? Mathf.Min(mValue, count) : Mathf.Max(mValue, count);
        }
    }

    // Counting starts from the number shown.
    void Begin()
    {
        if (!mCounting)
        {
            int.TryParse(Label.text, out mValue);
            mShown = mValue;
            mCounting = true;
        }
    }

    void Update()
    {
        if (!mCounting)
        {
            return;
        }
        mShown = Mathf.Abs(mValue - mShown) < 1f ? mValue : Mathf.Lerp(mShown, mValue, rate);
        Label.text = Mathf.RoundToInt(mShown).ToString();
        mCounting = mShown != mValue;
    }
}
