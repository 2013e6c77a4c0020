using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene singleton; every static method does nothing until Awake has set main.
/// </summary>
public class TrailerAssistant : MonoBehaviour
{
    public static TrailerAssistant main;

    public Trailer[] trailers;

    private void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Попытка создать новый trailer на заданный объект
    /// </summary>
    public static bool TryCreateNewTrailer(FieldObject fieldObject, string itemId = null, bool usePercentOnField = true)
    {
        if (!main)
        {
            return false;
        }
        // An anchor holds at most one trailer, so an occupied anchor or a missing one is refused.
        if (!fieldObject.TrailerAnchor || fieldObject.TrailerAnchor.childCount > 0)
        {
            return false;
        }
        var levelProfile = Level.all[LevelProfile.main.level].FirstStageProfile;
        if (usePercentOnField)
        {
            var percent = levelProfile.GetTrailersPercentOnField() / 100f;
            int currentCount = ObjectBuffer.main.GetObjectsOfType<Trailer>().Count;
            // The cap is slot count times the level percent, truncated. For example, 45 slots at
            // 10% gives 4.5, so at most 4 trailers.
            if (currentCount >= (int)(Slot.all.Count * percent))
            {
                return false;
            }
        }
        var trailerGroupItemInfo = TrailerGroupsAssistant.main.GetGroupForLevelProfile(levelProfile);
        // A level in no group gets no trailers.
        if (trailerGroupItemInfo == null)
        {
            return false;
        }
        if (string.IsNullOrEmpty(itemId))
        {
            var ignore = fieldObject.GetResourceIgnoreList();
            var candidates = trailerGroupItemInfo.TrailerItemInfoArray.Where(x => !ignore.Contains(x.ItemId)).ToList();

            // Weighted pick: shares are summed in order until the running total exceeds the random
            // number. If every item is ignored, the total is 0, no id is chosen, and the prefab
            // search below fails with false.
            var overallPortions = candidates.Sum(x => x.FieldPortion); // общее число долей
            var portion = Random.Range(0, overallPortions); // случайное число попавших в эту сумму
            // определим, какая фишка должна наступить
            var portionSum = 0;
            foreach (var info in candidates)
            {
                portionSum += info.FieldPortion; // сумма долей всех фишек до текущей включительно
                if (portion < portionSum) // случайное число из всего разброса < сумме долей фишек до этой
                {
                    itemId = info.ItemId;
                    break;
                }
            }
        }

        // A mismatch is only logged; creation still goes on with that id.
        if (!trailerGroupItemInfo.TrailerItemInfoArray.Exists(x => x.ItemId == itemId))
        {
            Debug.LogErrorFormat("Установленная на слоте подфишка {0} не соответствует группе подфишек {1} для уровня",
                itemId, trailerGroupItemInfo.Name);

        }
        // Выбираем случайный ресурс подфишки
        var prefabGeneratorsList = new List<TrailerGenerator>();
        // Candidates are prefabs whose names start with "Trailer" and whose ItemID matches; one is
        // picked at random.
        var names = ContentAssistant.main.GetPrefabsNamesByPrefix("Trailer");
        foreach (var name in names)
        {
            var item = ContentAssistant.main.GetPrefab<TrailerGenerator>(name);
            if (item && item.ItemID == itemId)
            {
                prefabGeneratorsList.Add(item);
            }
        }

        if (prefabGeneratorsList.Count == 0)
        {
            Debug.LogErrorFormat("Добавьте ContentAssistant подфишки для ресурса {0}", itemId);
            return false;
        }

        //подфишки с детьми
        var prefabGenerator = prefabGeneratorsList[Random.Range(0, prefabGeneratorsList.Count)];
        // Keeps the prefab's own scale and centers the copy on the anchor.
        var trailerActualScale = prefabGenerator.transform.localScale;
        var trailer = Instantiate(prefabGenerator, fieldObject.TrailerAnchor);
        trailer.transform.localScale = trailerActualScale;
        trailer.transform.localPosition = Vector3.zero;
        return true;
    }

    /// <summary>
    /// Создание новых имеющийся подфишек по квоте
    /// </summary>
    public static void CreateNewTrailers()
    {
        if (!main)
        {
            return;
        }
        var levelProfile = Level.all[LevelProfile.main.level].FirstStageProfile;
        var percent = levelProfile.GetTrailersPercentOnField() / 100f;
        // This cap limits the number of new sources only. Trailers already on the field are not
        // counted, and the per-field check is skipped for each source.
        int maxTrailersCount = (int)(Slot.all.Count * percent);
        var sourceObjectsList = Slot.all.Values.Select(slot => slot.GetTopFieldObject()).Where(fo => fo != null && fo.TrailerAnchor != null && fo.TrailerAnchor.childCount == 0).ToList();

        while (sourceObjectsList.Count > maxTrailersCount)
        {
            int index = Random.Range(0, sourceObjectsList.Count);
            sourceObjectsList.RemoveAt(index);
        }

        foreach (var source in sourceObjectsList)
        {
            TryCreateNewTrailer(source, null, false);
        }
    }

    /// <summary>
    /// Moves only the first trailer, and only into an empty anchor; otherwise both objects stay as
    /// they are.
    /// </summary>
    public static void TryReplaceTrailers(FieldObject sourceObj, FieldObject destObj)
    {
        if (!main)
        {
            return;
        }
        if (sourceObj.TrailerAnchor && sourceObj.TrailerAnchor.childCount > 0 &&
            destObj.TrailerAnchor && destObj.TrailerAnchor.childCount == 0)
        {
            var trailer = sourceObj.TrailerAnchor.GetChild(0);
            trailer.SetParent(destObj.TrailerAnchor);
            trailer.localPosition = Vector3.zero;
        }
    }
}
