using TMPro;
using UnityEngine;

/// <summary>
/// Asks on the question page: a text and its answer buttons; the asker waits for the answer.
/// </summary>
public class Question : MonoBehaviour
{
    public static Question main;

    public string page = "Question";
    public TextMeshProUGUI text;
    public TextMeshProUGUI[] answers = new TextMeshProUGUI[0];

    int mResult = -1;

    void Awake()
    {
        main = this;
    }

    public void Ask(string question, string[] buttons)
    {
        mResult = -1;
        UIAssistant.main.ShowPage(page, false, true);
        text.text = question;
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].text = i < buttons.Length ? buttons[i] : string.Empty;
        }
    }

    // True while the question waits for its answer.
    public bool Wait()
    {
        return mResult < 0;
    }

    public int GetResult()
    {
        return mResult;
    }

    public void Answer(int index)
    {
        if (mResult < 0)
        {
            mResult = index;
            UIAssistant.main.ShowPreviousPage();
        }
    }
}
