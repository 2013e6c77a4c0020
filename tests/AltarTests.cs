/*
 * Drives altar buildings on the map with scripted taps, clicks and waits, then checks the shown UI
 * text, the profile's counters and the current page. Each test opens a map or sets profile values
 * first, because the altars read those when tapped. The gift altar pays once. The quest altar
 * takes its price and moves its stone. The chest charges its price or sends a short player to buy
 * coins. The trader swaps or shows a hint, and the hermit starts its level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AltarTests : Play
{
    [Fact]
    public void GiftAltarFillsItsPageAndGivesItsRewardOnce()
    {
        OpenMap(0);
        // A second reward goes to a second container once the first is full.
        var shrine = (AltarBuilding)LevelMap.main.mapBuildings.Find(x => x.name == "Shrine");
        // The first reward is kept and five gems are added, so the page has two items to place.
        shrine.RewardItems = new[] { shrine.RewardItems[0], new InventoryPrefabItemInfo { ItemID = "gem", Count = 5, ContentName = "AwardItem" } };
        var awards = UIAssistant.main.GetCPanelByName("AltarPresent").GetComponentInChildren<ItemUIContainer>(true);
        // With room for one item per container, the gems cannot sit beside the mana, so they must
        // go to the copy named More that is made under the same parent, as the asserted page text
        // shows.
        awards.ItemsMax = 1;
        Object.Instantiate(awards.gameObject, awards.transform.parent).name = "More";
        var page = Flat(Run("tap 0 400", "wait 0.5", "show BaseUI/AltarPresent"));
        Assert.Contains("TitleText \"The shrine\"", page);
        Assert.Contains("Awards|mana|Icon [mana]|Count \"20\"|More|gem|Icon [gem]|Count \"5\"", page);
        // Taking credits 20 mana and 5 gems, updates the level list's mana counter and returns to
        // the level list.
        Run("click BaseUI/AltarPresent/Take", "wait 3");
        Assert.Equal(20, Profile["mana"]);
        Assert.Equal(5, Profile["gem"]);
        Assert.Contains("Count \"20\"", Run("show BaseUI/LevelList/LevelListUI/Mana"));
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
        // A second tap on the shrine leaves the page and the mana unchanged, which shows that the
        // reward is given once.
        Run("tap 0 400", "wait 0.5");
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
        Assert.Equal(20, Profile["mana"]);
    }

    [Fact]
    public void QuestTakesItsPriceAndSendsTheStoneToItsAltar()
    {
        Profile["wood"] = 40;
        OpenMap(1);
        // The price of 30 taken from 40 wood leaves the 10 wood checked after Take.
        Assert.Contains("PriceItem|Icon [wood]|Count \"30\"", Flat(Run("tap 150 400", "wait 0.5", "show BaseUI/AltarQuest")));
        Run("click BaseUI/AltarQuest/Take", "wait 0.5");
        Assert.StartsWith("not active", Run("show BaseUI/AltarQuest"));
        Assert.Equal(10, Profile["wood"]);
        Assert.Equal(BuildingState.Finished, Profile.buildings.GetItemForWorld(1, "Quest").State);
        // The stone needs several seconds to reach its altar. The restart afterwards shows that
        // its placed state was saved, not only held live.
        Run("wait 7");
        Assert.Contains("\"The moon stone is home.\"", Run("show BaseUI/DialogClouds"));
        Assert.Contains("MoonStone|Placed", Flat(Run("show Map/World1/StoneAltar")));
        Restart();
        Assert.Equal(1, Profile.buildings.GetItemForWorld(1, "MoonStone").State);
    }

    [Fact]
    public void ChestIsPaidOpensAndItsRewardsLandOnTheCountersOrSendsAShortPlayerToBuyCoins()
    {
        Profile["seed"] = 30;
        OpenMap(1);
        // 30 seed is short of the chest's price of 50, so Open leads to the coin shop.
        Assert.Contains("Items|gem|Icon [gem]|Count \"5\"|mana|Icon [mana]|Count \"10\"|PriceText \"50\"", Flat(Run("tap 300 600", "wait 0.5", "show BaseUI/AltarChest")));
        Run("click BaseUI/AltarChest/Open", "wait 0.5");
        Assert.Equal("win_BuyCoins", UIAssistant.main.GetCurrentPage());
        Run("click BaseUI/win_BuyCoins/Close", "wait 0.3");
        // With 60 seed the same click pays 50, leaving 10, and triggers the chest's opening
        // animation; the rewards are credited only after OK.
        Profile["seed"] = 60;
        Run("click BaseUI/AltarChest/Open", "wait 0.3");
        Assert.Equal(10, Profile["seed"]);
        Assert.Contains("OpenChest", UIAssistant.main.GetCPanelByName("AltarChest").transform.Find("Chest").GetComponent<Animator>().played);
        Run("click BaseUI/AltarChest/OK", "wait 3");
        Assert.Equal(5, Profile["gem"]);
        Assert.Equal(10, Profile["mana"]);
    }

    [Fact]
    public void TraderSwapsWhenAffordableElseShowsItsHint()
    {
        Profile["wood"] = 10;
        OpenMap(1);
        var page = Flat(Run("tap 0 600", "wait 0.5", "show BaseUI/AltarTrading"));
        // 10 wood is too little, so Buy is off and the hint shows. With 25 wood the swap takes 20,
        // leaving 5, gives 3 gems and returns to the level list.
        Assert.Contains("Buy (button off)", page);
        Assert.Contains("NotEnoughResources", page);
        Run("click BaseUI/AltarTrading/Close", "wait 0.5");
        Profile["wood"] = 25;
        Run("tap 0 600", "wait 0.5", "click BaseUI/AltarTrading/Buy", "wait 4");
        Assert.Equal(5, Profile["wood"]);
        Assert.Equal(3, Profile["gem"]);
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void HermitOpensItsLevelsPageAndPlayStartsItsLevel()
    {
        OpenMap(2);
        var page = Flat(Run("tap 150 600", "wait 0.5", "show BaseUI/AltarPlayLevel"));
        Assert.Contains("TitleText \"The hermit\"", page);
        Assert.Contains("seed|Count \"40\"", page);
        Run("click BaseUI/AltarPlayLevel/CharactersLevels/Play", "wait 1");
        // Play loads the level whose ID is built from 1, 1 and 101 and switches to the field with
        // its 36 slots.
        Assert.Equal(Level.GenerateLevelID(1, 1, 101), LevelProfile.main.level);
        Assert.Equal("Field", UIAssistant.main.GetCurrentPage());
        Assert.Equal(36, Slot.all.Count);
    }
}
