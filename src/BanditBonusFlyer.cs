/*
 * Spawns a booster's chips at this object's position, hands them to the session to collapse, and
 * then shrinks and destroys itself. Launch starts a coroutine that waits for CPanel.uiAnimation to
 * reach zero and then reads the powerups list from the named booster prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanditBonusFlyer : MonoBehaviour
{
    public void Launch(string boosterPrefabName)
    {
        StartCoroutine(LaunchCoroutine(boosterPrefabName));
    }

    IEnumerator LaunchCoroutine(string boosterPrefabName)
    {
        // Waits one frame per pass while any UI animation count is positive.
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }

        SUBoosterBase boosterPrefab = ContentAssistant.main.GetPrefab<SUBoosterBase>(boosterPrefabName);
        List<Chip> powerUps = new List<Chip>();
        foreach (string chipName in boosterPrefab.powerups)
        {
            // Ladybird entries go through the free-bird spawner, and every other name goes through
            // the powerup spawner.
            if (chipName == "Ladybird")
            {
                // Treats transform.position as screen coordinates for the field camera.
                Vector3 locationPosition = SessionAssistant.main.FieldCamera.ScreenToWorldPoint(transform.position);
                Chip freebird = FieldAssistant.main.AddFreeBirdFromPosition(locationPosition, -1);
                powerUps.Add(freebird);
            }
            else
            {
                Vector3 locationPosition = SessionAssistant.main.FieldCamera.ScreenToWorldPoint(transform.position);
                Chip powerup = FieldAssistant.main.AddPowerupFromPosition(chipName, locationPosition, null, -1);
                powerUps.Add(powerup);
            }
        }

        // After a 0.3 s delay and a 2.5 s linear shrink, iTween calls CleanUp on this object.
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", Vector3.zero,
            "delay", 0.3f,
            "time", 2.5f,
            "easeType", iTween.EaseType.linear,
            "onComplete", "CleanUp"
        ));

        // Starts collapsing the spawned chips right away, without waiting for the shrink.
        SessionAssistant.main.CollapsePowerupsAndContinue(powerUps , true);
    }

    void CleanUp()
    {
        Destroy(gameObject);
    }
}
