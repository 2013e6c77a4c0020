using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The map tutorials of an object; each shows once, remembered in the profile.
/// </summary>
public class CallMapTutorial : MonoBehaviour
{
    [Serializable]
    public class TutorialItem
    {
        public MapCutScene.MapTutorialType tutorialType;
    }

    public TutorialItem[] tutorialArray = new TutorialItem[0];

    // The tutorials not yet shown at the index; -1 stands for the whole array.
    List<MapCutScene.MapTutorialType> NotShown(int index)
    {
        var items = index < 0 ? tutorialArray : tutorialArray.Skip(index).Take(1);
        return items.Select(x => x.tutorialType).Where(x => !MapCutScene.main.IsDeactivated(x)).ToList();
    }

    public bool CanShowTutorial(int index)
    {
        return MapCutScene.main && !MapCutScene.isPlaying && NotShown(index).Count > 0;
    }

    /// <summary>
    /// The tutorials at the indexes, one after the other.
    /// </summary>
    public void OpenMapObjTutorCustomSequence(List<int> indexes)
    {
        var types = indexes.SelectMany(NotShown).ToList();
        types.ForEach(MapCutScene.main.DeactivateTutorial);
        MapCutScene.main.PlayScenario(types);
    }

    public void OpenMapObjTutorial(int index)
    {
        var types = NotShown(index);
        types.ForEach(MapCutScene.main.DeactivateTutorial);
        MapCutScene.main.PlayScenario(types);
    }
}
