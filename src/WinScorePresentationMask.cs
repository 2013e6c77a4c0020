/*
 * Shows its children only when the session score compares to the leaderboard's top score as mustBe
 * requires. Every child is hidden on enable until a Refresh decides. Start subscribes Refresh to
 * ItemCounter.refresh and adds this object to the leaderboard's refresh list, and OnDestroy undoes
 * both.
 */
using UnityEngine;
using TMPro;

public class WinScorePresentationMask : MonoBehaviour
{
	public ComparisonOperator mustBe;
	
	public LeaderBoard leaderBoard;

	public TextMeshProUGUI BestScoreLabel;
	
	private int score;

	public string FirstParamReadOnly = "Score";
	public string SecondParamReadOnly = "BestScoreLeaderboard";
	
	private int bestScore = 1;
	
	
	void Start()
	{
		ItemCounter.refresh += Refresh;

		leaderBoard.objectsToRefresh.Add(this);
	}
	
	void OnEnable()
	{	
		foreach(Transform child in this.transform)
		{
			child.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{	
		ItemCounter.refresh -= Refresh;
		leaderBoard.objectsToRefresh.Remove(this);
	}
	
	public void Refresh()
	{	
		bool visible = false;
		score = SessionAssistant.main.score;

		// With no leaderboard entries, visibility is left as it was, which is hidden after
		// OnEnable.
		if(leaderBoard != null && leaderBoard.realLeaderObjItems.Count > 0)
		{
			BestScoreLabel.text = leaderBoard.realLeaderObjItems[0].scoreLabel.text;
			// The best score is read back from the top entry's label text, so that text must parse
			// as an int or int.Parse throws.
			bestScore = int.Parse(BestScoreLabel.text);

			// With score 1200 and best 1200, EqualGreater shows the children while Greater hides
			// them.
			switch (mustBe)
			{
				case ComparisonOperator.Less:
					visible = (score < bestScore);
					break;
				case ComparisonOperator.Greater:
					visible = (score > bestScore);
					break;
				case ComparisonOperator.EqualLess:
					visible = (score <= bestScore);
					break;
				case ComparisonOperator.EqualGreater:
					visible = (score >= bestScore);
					break;
				case ComparisonOperator.Equal:
					visible = (score == bestScore);
					break;
			}

			SetVisible(visible);
		}
	}
	
	void SetVisible(bool v)
	{
		foreach(Transform child in this.transform)
		{
			child.gameObject.SetActive(v);
		}
	}
	
	public enum ComparisonOperator
	{
		Less = 0,
		Greater = 1,
		Equal = 2,
		EqualLess = 3,
		EqualGreater = 4
	}
}
