/*
 * Checks the social features against the network state the game keeps as social.json in the test's
 * data folder: mail requests, wishes and gifts, the send-gift picker, level leaderboards, the
 * online and offline signs, and the coin packs window. Network parses that file again on each
 * call, so each assertion sees what the game has written by then. Sent turns its "sent" array into
 * to:type:item entries joined by commas, in file order. Most tests first open the map, then click
 * through BaseUI and compare the flattened hierarchy or the file.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : Play
{
    // The social network's state as this machine keeps it.
    JObject Network()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "social.json")));
    }

    string Sent()
    {
        // An empty "sent" array gives the empty string, which is what the declined-wish check
        // compares against.
        return string.Join(",", Network()["sent"].Select(x => x["to"] + ":" + x["type"] + ":" + x["item"]));
    }

    void OpenMap()
    {
        // Called with no arguments, this overload leaves the profile's levels untouched, unlike
        // the inherited OpenMap that marks levels passed.
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.5");
    }

    [Fact]
    public void MailDropsBadAndRepeatedRequestsCountsThemAndAcceptsAGift()
    {
        OpenMap();
        var mail = Flat(Run("click BaseUI/LevelList/LevelListUI/OnlineOnly/Mail", "wait 0.5", "show BaseUI/Mail"));
        // The tabs count three requests, two gifts and one wish, and the file keeps exactly three
        // ids. They are sorted here because the file's order is not asserted.
        Assert.Contains("All|Count \"3\"|Gifts|Count \"2\"|Wishes|Count \"1\"", mail);
        Assert.Equal(new[] { "r1", "r3", "r5" }, Network()["requests"].Select(x => (string)x["id"]).OrderBy(x => x));
        // Accepting gift r5 adds one gem, removes r5 from the file and brings the All count down
        // to 2.
        Run("click BaseUI/Mail/List/r5", "wait 0.2");
        Assert.Equal(1, ProfileAssistant.main.local_profile["gem"]);
        Assert.DoesNotContain("r5", Network()["requests"].Select(x => (string)x["id"]));
        Assert.Contains("All|Count \"2\"", Flat(Run("show BaseUI/Mail")));
    }

    [Fact]
    public void AWishStaysUntilItsGiftIsSentALifeWaitsAtFullLivesAndAskingForLivesGoesToAllFriends()
    {
        OpenMap();
        Run("click BaseUI/LevelList/LevelListUI/OnlineOnly/Mail", "wait 0.5", "click BaseUI/Mail/List/r3", "wait 0.3");
        Assert.Contains("Text \"Send your friend what they wish for?\"", Run("show BaseUI/Question"));
        // Answer1 declines the wish: nothing is sent and r3 stays in the list and the file.
        // Answer0 then sends the wished life and removes r3 from both.
        Run("click BaseUI/Question/Answer1", "wait 0.3");
        Assert.Equal("", Sent());
        Assert.Contains("r3", Run("show BaseUI/Mail/List"));
        Assert.Contains("r3", Network()["requests"].Select(x => (string)x["id"]));
        Run("click BaseUI/Mail/List/r3", "wait 0.3", "click BaseUI/Question/Answer0", "wait 0.3");
        Assert.Equal("ben:Gift:life", Sent());
        Assert.DoesNotContain("r3", Run("show BaseUI/Mail/List"));
        Assert.DoesNotContain("r3", Network()["requests"].Select(x => (string)x["id"]));

        // r1 offers a life while lives are full at 5. It is refused with a cloud and kept, in the
        // list and in the file.
        Run("click BaseUI/Mail/List/r1", "wait 0.3");
        Assert.Contains("\"Your lives are full. Try later!\"", Run("show BaseUI/DialogClouds"));
        Assert.Equal(5, Profile["life"]);
        Assert.Contains("r1", Run("show BaseUI/Mail/List"));
        Assert.Contains("r1", Network()["requests"].Select(x => (string)x["id"]));
        Run("wait 5", "click BaseUI/Mail/Close", "wait 0.3");

        // Below full lives, asking friends adds one life Wish per friend after the earlier Gift.
        Profile["life"] = 2;
        Run("click BaseUI/LevelList/LevelListUI/Lives", "wait 0.5", "click BaseUI/LifeBuy/AskFriends");
        Assert.Equal("ben:Gift:life,anna:Wish:life,ben:Wish:life,cleo:Wish:life", Sent());
    }

    [Fact]
    public void SendGiftListsTheFriendsAndSendsToTheChosen()
    {
        OpenMap();
        var popup = Flat(Run("click BaseUI/LevelList/LevelListUI/OnlineOnly/SendGift", "wait 0.5", "show BaseUI/SendGift"));
        // Each friend's row holds an avatar, a name and a Choose toggle that starts off.
        Assert.Contains("anna|Avatar [avatar_anna]|Name \"Anna\"|Choose (off)", popup);
        // Only the two chosen friends get a life, and Send returns to LevelList.
        Run("click BaseUI/SendGift/Area/anna/Choose", "click BaseUI/SendGift/Area/cleo/Choose", "click BaseUI/SendGift/Send", "wait 0.5");
        Assert.Equal("anna:Gift:life,cleo:Gift:life", Sent());
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void LeaderboardSortsTheScoresMarksTheClimbAndLimitsLifeGifts()
    {
        // A score of 1000 on level 1 puts the player third; the top row holds 1800.
        ProfileAssistant.main.local_profile.levels[Level.GenerateLevelID(1, 0, 1)].Score = 1000;
        OpenMap();
        var board = Flat(Run("tap 0 0", "wait 1", "show BaseUI/LevelSelectedPopup/Leaders/Rows"));
        Assert.Contains("Place \"1\"|Name \"Anna\"|Score \"1800\"", board);
        Assert.Contains("Place \"3\"|Name \"You\"|Score \"1000\"|Avatar [avatar_me]", board);
        Assert.Equal(3, LeaderBoard.MyPlace);

        Run("click BaseUI/LevelSelectedPopup/Play", "wait 1");
        // Paint colours chip by chip as (x + 2y) mod 4. So (0,0)=0, (1,0)=1 (set to 0 here),
        // (2,0)=2 and (2,1)=(2+2) mod 4=0. Dragging (2,0) onto (2,1) brings a 0 into (2,0) and
        // makes one line of three along the bottom row.
        Paint();
        At(1, 0).id = 0;
        // The first target needs three and the second none, so that one match can finish the
        // level.
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        SessionAssistant.main.countOfEachTargetCount[1] = 0;
        // 1500 lies between 1800 and the 1200 row, so the player climbs to second with an up
        // arrow, and the 1200 row below drops with a down arrow.
        SessionAssistant.main.score = 1500;
        board = Flat(Run(Drag(2, 0, 2, 1), "wait 4", "show BaseUI/WinAward"));
        Assert.Contains("Place \"2\"|Name \"You\"", board);
        Assert.Contains("greenBg|arrowUp", board);
        Assert.Contains("Name \"Cleo\"|Score \"1200\"", board.Substring(board.IndexOf("Name \"You\"")));
        Assert.Contains("redBg|arrowDown", board);
        Assert.Contains("Share (button)", board);
        Assert.DoesNotContain("NewBest", board);

        ItemCounter.RefreshAll();
        Assert.Contains("Best \"1800\"", Run("show BaseUI/WinAward"));

        // With no gifts left for the day, the life button on a leader row answers with the
        // daily-limit cloud.
        GiftAssistant.main.giftsADay = 0;
        Run("click BaseUI/WinAward/Leaders/Rows/Leader(Clone)/SendLife", "wait 0.3");
        Assert.Contains("\"You have sent all your gifts for today.\"", Run("show BaseUI/DialogClouds"));
    }

    [Fact]
    public void TheBoardOfALevelNoFriendScoredShowsTheClimbToTheLastRow()
    {
        // Third on level 1's board; level 4's, with no score yet, keeps that place.
        ProfileAssistant.main.local_profile.levels[Level.GenerateLevelID(1, 0, 1)].Score = 1000;
        // Levels 1 to 3 are marked passed. Level 1's popup is opened and closed, then the tap at x
        // 450 opens level 4, which has three targets. All of them are set so the same single match
        // wins.
        OpenMap(3);
        Run("tap 0 0", "wait 1", "click BaseUI/LevelSelectedPopup/Close", "wait 0.5", "tap 450 0", "wait 1", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Paint();
        At(1, 0).id = 0;
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        SessionAssistant.main.countOfEachTargetCount[1] = SessionAssistant.main.countOfEachTargetCount[2] = 0;
        SessionAssistant.main.score = 500;
        var board = Flat(Run(Drag(2, 0, 2, 1), "wait 4", "show BaseUI/WinAward/Leaders/Rows"));
        Assert.Contains("Place \"1\"|Name \"You\"", board);
    }

    [Fact]
    public void SignsShowTheirModesChildren()
    {
        OpenMap();
        // While connected, the online sign shows Mail and the offline sign shows no text.
        Assert.Contains("Mail (button)", Run("show BaseUI/LevelList/LevelListUI/OnlineOnly"));
        Assert.DoesNotContain("Text", Run("show BaseUI/LevelList/LevelListUI/OfflineOnly"));
        // The file is replaced before the restart, so the restarted game reads itself as not
        // connected.
        File.WriteAllText(Path.Combine(DataPath, "social.json"), "{ \"connected\": false }");
        Restart();
        OpenMap();
        Assert.DoesNotContain("Mail", Run("show BaseUI/LevelList/LevelListUI/OnlineOnly"));
        Assert.Contains("\"Connect to see your friends.\"", Run("show BaseUI/LevelList/LevelListUI/OfflineOnly"));
    }

    [Fact]
    public void CoinsWindowOffersThePacksAroundTheNeedAndTheStoreRefusesThem()
    {
        // Four levels passed, then a 3-second wait on the map.
        OpenMap(4, 3);
        // The bridge's 100 seeds needed: a pack of just the need is shown as neither.
        var coins = Flat(Run("tap 450 200", "wait 1", "click BaseUI/BuyBuilding/BuyBuildings/Buy", "wait 0.3", "show BaseUI/win_BuyCoins"));
        Assert.Contains("YouNeed \"100\"", coins);
        Assert.DoesNotContain("Pack100", coins);
        Assert.Contains("Pack300", coins);
        Assert.DoesNotContain("Pack1000", coins);
        // The store refuses the pack, so the seed count stays 0.
        Run("click BaseUI/win_BuyCoins/Pack300/Buy");
        Assert.Equal(0, ProfileAssistant.main.local_profile["seed"]);
    }
}
