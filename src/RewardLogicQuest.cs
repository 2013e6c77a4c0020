/*
 * Reward component that holds a target quest building and checks it for null in Launch.
 */
using UnityEngine;

public class RewardLogicQuest : RewardLogicBase
{
    public QuestBuilding TargetQuestBuilding;
    public override void Launch ()
    {
        if (TargetQuestBuilding != null)
        {
        }

    }
}
