/*
 * Builds a ranked list of the players who have a positive score on the current level, highest
 * score first, with one instantiated row per player. When enabled, a coroutine compares the local
 * user's new rank with the static MyPlace stored by an earlier run to tell whether they climbed.
 * If they did, it marks the user's row and the row just below it, and may show the share button.
 * After one frame it refreshes the registered masks, parents the rows one at a time, and can then
 * center the view on the user's row; disabling destroys the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour
{
    public bool ShowWinnerAndLoserMarks = true;
    /// <summary>
    /// The local user's 1-based rank, shared by every leaderboard and kept between runs;
    /// int.MaxValue means a level-select popup has reset it, so the next comparison cannot count as
    /// a climb.
    /// </summary>
    public static int MyPlace = 0;

    public LeaderBoardItem itemPrefab;
    public ShareButton shareButton;
    public ScrollRect scrollRect;

    private ScrollRectEnsureVisible mScrollSnaper;
    protected RectTransform contentPanel;
    private bool higherPositionReached = false; 

    public bool NeedSnapToMe = true;

    protected ScrollRectEnsureVisible ScrollSnaper
    {
        get
        {
            // The component is looked up on first use and cached in mScrollSnaper after that.
            mScrollSnaper = mScrollSnaper ?? scrollRect.GetComponent<ScrollRectEnsureVisible>();
            return mScrollSnaper;
        }
    }

    void OnEnable()
    {        
        // Stops a build still in progress, so two coroutines never add rows to the same list at
        // once.
        StopAllCoroutines();
        StartCoroutine(CreateLeaderItems());
    }

    public List<LeaderBoardItem> realLeaderObjItems = new List<LeaderBoardItem>();
    public List<WinScorePresentationMask> objectsToRefresh = new List<WinScorePresentationMask>();
    IEnumerator CreateLeaderItems()
    {
        var isLevelSelectedPopup = GetComponentInParent<LevelSelectedPopUp>() != null;

        int position = 0;
        int loserPos = -1;
        int level = LevelProfile.main.level;
        // Players whose score is zero or less get no row; if none are left, nothing is built and
        // the share button keeps its state.
        var players = Online.main.players.Where(x => x.GetScore(level) > 0).ToList();
        if (players.Count == 0)
        {
            yield break;
        }
        // Sorts in descending order: scores 50, 80, 30 become 80, 50, 30.
        players.Sort((x, y) => y.GetScore(level).CompareTo(x.GetScore(level)));

        if (isLevelSelectedPopup)
        {
            MyPlace = int.MaxValue;
        }
        else if (shareButton)
            shareButton.gameObject.SetActive(false);

        for (int i = 0; i < players.Count; i++)
        {
            position++;

            var user = players[i];
            var leaderBoardItem = Instantiate(itemPrefab.gameObject).GetComponent<LeaderBoardItem>();
            realLeaderObjItems.Add(leaderBoardItem);
            leaderBoardItem.Set(players[i], i);

            if (user is UserProfile)
            {
                if (!isLevelSelectedPopup)
                {
                    // Example: a stored MyPlace of 5 and a new position of 3 give true; the
                    // starting value 0 never gives true, because position is at least 1.
                    higherPositionReached = (MyPlace > position) && !(MyPlace == Int32.MaxValue);
                    DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 0: higherPositionReached = {0}, MyPlace={1} >? position={2} && realLeaderObjItems.Count{3} >? position={4}", higherPositionReached, MyPlace, position, realLeaderObjItems.Count, position);
                }

                // Saves the rank so the next leaderboard can compare against it.
                MyPlace = position;
            }

            if (ShowWinnerAndLoserMarks && higherPositionReached && user is UserProfile)
            {
                if (position == 1) // first user
                {
                    DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 1 Me: field.leader.name = {0}, position++ == 1", user.name);
                    leaderBoardItem.SetWinnerOrLoserMark(true, true);
                }
                else // all others
                {
                    DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 2 Me: field.leader.name = {0}, position++ != 1", user.name);
                    leaderBoardItem.SetWinnerOrLoserMark(true, false);
                }
                // Stores the 1-based position, which is used below as a 0-based index. Its row is
                // therefore the one just after the user's: position 3 selects index 3, the fourth
                // row.
                loserPos = position;
            }
        }
        if(ShowWinnerAndLoserMarks )
        if(higherPositionReached )
        if (loserPos != -1 && loserPos < realLeaderObjItems.Count)
        {
            DebugHelper.LogFormat(DebugName.Leaderboard, "CreateLeaderItem: realLeaderObjItems.count={0}; loserPos={1}", realLeaderObjItems.Count, loserPos);
            var loserItem = realLeaderObjItems[loserPos];
            DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 3 Loser: username = {0} , loserPos != -1, itemPred pos=", loserItem.nameLabel, loserItem.placeLabel);
            if(loserItem == null)
            {
                DebugHelper.LogFormat(DebugName.Leaderboard, "CreateLeaderItem: itemPred == null");
            }
            if (loserItem.greenBg == null)
            {
                DebugHelper.LogFormat(DebugName.Leaderboard, "CreateLeaderItem: greenBg == null");
            }
            loserItem.SetWinnerOrLoserMark(false, false);

            // Rows flagged as friends whose Place is greater than the user's rank make the share
            // button appear, set to hide itself on success.
            var friends = realLeaderObjItems.FindAll(x => x.IsFBFriend && x.Place > MyPlace);
            if (friends.Count > 0)
            {
                DebugHelper.Log(DebugName.Leaderboard, "Мы обошли друга, активируем кнопку шаринга");
                if (shareButton)
                {
                    shareButton.HideOnSuccess = true;
                    shareButton.gameObject.SetActive(true);
                }
            }
        }

        // Waits until the end of the frame before the registered masks refresh.
        yield return new WaitForEndOfFrame();

        
        foreach (var item in objectsToRefresh)
        {
            item.Refresh();
        }

        foreach (var item in realLeaderObjItems)
        {
            item.transform.SetParent(transform);
            item.transform.localPosition = Vector3.one;
            item.transform.localScale = Vector3.one;
            item.transform.localEulerAngles = Vector3.zero;

            // Rows attach 0.1 s apart, so 20 rows take about 2 s before the snap.
            yield return new WaitForSeconds(0.1f);
        }

        if(NeedSnapToMe)
            SnapToMe();
    }    

    /// <summary>
    /// Destroys only the rows in realLeaderObjItems; objectsToRefresh is left unchanged.
    /// </summary>
    private void OnDisable()
    {
        foreach (var item in realLeaderObjItems)
        {
            Destroy(item.gameObject);
        }
        realLeaderObjItems.Clear();
    }

    private void SnapTo(RectTransform target)
    {
        if (ScrollSnaper)
        {
            // After centering, the row grows by 1.2 over 0.1 s, then returns to its captured scale
            // after a 0.1 s delay.
            ScrollSnaper.CenterOnItem(target, () =>
            {
                Vector3 targetScale = target.transform.localScale;
                iTween.ScaleBy(target.gameObject, iTween.Hash("x", 1.2, "y", 1.2, "time", 0.1, "easeType", iTween.EaseType.linear));
                iTween.ScaleTo(target.gameObject, iTween.Hash("scale", targetScale, "delay", .1, "time", 0.1, "easeType", iTween.EaseType.linear));
            });
        }
    }

    public void SnapToMe()
    {
        
        // Picks the first row whose avatar has currentUser set; if there is none, the view does
        // not move.
        var item = GetComponentsInChildren<LeaderBoardItem>().FirstOrDefault(x => x.avatar.currentUser);
        if (item)
        {
            var rect = item.GetComponent<RectTransform>();
            SnapTo(rect);
        }

    }

    public void SnapToTop()
    {
        if (transform.childCount > 0)
        {
            var item = transform.GetComponentInChildren<LeaderBoardItem>();
            if (item)
            {
                SnapTo(item.GetComponent<RectTransform>());
        }
    }
    }

    void SnapFinished()
    {
    }
}
