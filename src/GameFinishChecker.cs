using System.Linq;

/// <summary>
/// Shows the game's end page once every level is open and every gate bought.
/// </summary>
public static class GameFinishChecker
{
    public static void CheckGameCompletion()
    {
        int last = Level.all.Values.Where(x => x.FirstStageProfile.path == 0).Max(x => x.FirstStageProfile.levelNumber);
        bool gatesBought = LevelMap.main.mapBuildings.OfType<OpenLevelBuilding>().All(x => x.IsBuildingScenarioDone());
        if (ProfileAssistant.main.local_profile.last_open_level > last && gatesBought)
        {
            UIAssistant.main.ShowPage("GameFinished", false, true);
        }
    }
}
