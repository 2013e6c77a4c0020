using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Scores destroyed field objects and shows the points where they went; the star notches of the
/// score bar.
/// </summary>
public class ScoreAssistant : MonoBehaviour
{
    public static ScoreAssistant main;

    public float FirstStarPosition = 0.33f;
    public float SecondStarPosition = 0.66f;
    public float ThirdStarPosition = 1f;
    public float ScoreBarExtention = 1f;
    // Points for one object, times its potential and the cascade's combo.
    public int objectScore = 10;
    public float popupTime = 0.5f;

    [Serializable]
    public class DestroyByWhoData
    {
        public DestroyByWho byWho;

        public DestroyByWhoData(DestroyByWho byWho)
        {
            this.byWho = byWho;
        }
    }

    void Awake()
    {
        main = this;
    }

    public void ShowScoreForFieldObject(FieldObject obj, DestroyByWhoData data)
    {
        var chip = obj as AChipBase;
        int score = objectScore * (chip ? chip.GetPotencial() : 1) * Mathf.Max(1, SessionAssistant.main.combo);
        SessionAssistant.main.score += score;
        if (obj.destroyed)
        {
            SessionAssistant.main.OnObjectDestroyed(obj);
        }

        var popup = new GameObject("Score", typeof(RectTransform));
        popup.transform.SetParent(Slot.folder, false);
        popup.transform.position = obj.transform.position;
        popup.AddComponent<TextMeshPro>().text = score.ToString();
        Destroy(popup, popupTime);
    }
}
