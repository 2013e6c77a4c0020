/*
 * Launches boosters out of the slot of the field object this generator sits on. GenerateAndLaunch
 * can first play a waiting animation and poll SessionAssistant.CanIWait every 0.1 s; it then calls
 * Generate on the object's current slot, re-initialises the chip's destroy state, waits one second
 * and hits the object. Generate starts GenQuantity LaunchCoroutine runs. Each run waits for CPanel
 * UI animations to finish, creates a booster at this transform's position and hands it to
 * CollapsePowerupsAndContinue. Each public method returns early once the limitation or target
 * routine is over, and every coroutine is tied to this game object with CancelWith.
 */
using System;
using MEC;
using System.Collections.Generic;
using UnityEngine;
using Berry.Utils;
using Random = UnityEngine.Random;
using Debug = UnityEngine.DebugHelper;

public class ObjGeneratorInThisSlotToLaunch : ObjectGenerator
{// генератор существующих обьектов типа обезьянок, начинается с вылета из данного слота

    /// <summary>
    /// Takes effect only if the object has a Chip; launched boosters then get that chip's id as
    /// their color, otherwise -1 is passed.
    /// </summary>
    public bool GenerateSameColor = false;
    [Range(0, 10)]
    public int GenQuantity = 1;

    #region states
    public void GenerateAndLaunch(bool waitBusyList)
    {
        if (SessionAssistant.main.limitationRoutineIsOver || SessionAssistant.main.targetRoutineIsOver)
            return;

        Timing.RunCoroutine(GenerateAndLaunchRoutine(waitBusyList).CancelWith(gameObject));
    }
    IEnumerator<float> GenerateAndLaunchRoutine(bool waitBusyList)
    {
        Debug.Log(DebugName.ObjectGenerator, "--- BEGIN GenerateAndLaunchArcRoutine source slot" + mFieldObject.GetSlot().coord);

        if (waitBusyList)
        {
            // The wait animation plays before the polling starts, so it shows during the whole
            // wait.
            mFieldObject.ObjectAnimation.Play(waitBusyListAnimation);
            // ждем когда часики закончат свое движение и есть свободный слот 
            yield return Timing.WaitUntilDone(Berry.Utils.Utils.WaitForAction(SessionAssistant.main.CanIWait, 0.1f).CancelWith(gameObject));
        }
        // запоминаем место вылета
        Slot sourceSlot = mFieldObject.GetSlot();
        // This passes false for destroyTarget, and the launches it starts run on their own without
        // being awaited.
        Generate(sourceSlot, false);

        // сбрасываем разрушение компонента фейсесса
        ChipStateController stateController = mFieldObject.GetComponent<ChipStateController>();
        // The destroy state is re-initialised and the destroying flag cleared before the Hit
        // below.
        ChipStateBase destroyState = stateController.DestroyState;
        if (destroyState)
        {
            destroyState.Initialize(stateController);
            mFieldObject.destroying = false;
        }
        // The Hit comes one second after generation has started.
        yield return Timing.WaitForSeconds(1.0f);
        Debug.Log(DebugName.ObjectGenerator, "--- GenerateAndLaunchArcRoutine mFieldObject.Hit");
        mFieldObject.Hit(false);
    }

    #endregion   

    public override void Generate(Slot sourceSlot, bool destroyTarget, Action<FieldObject, Slot> onFinish = null)
    {
        if (SessionAssistant.main.limitationRoutineIsOver || SessionAssistant.main.targetRoutineIsOver)
            return;

        if (!string.IsNullOrEmpty(StartAnimation))
        {
            mFieldObject.ObjectAnimation.Play(StartAnimation);
            if (!string.IsNullOrEmpty(IdleAnimation))
            {
                mFieldObject.ObjectAnimation.PlayQueued(IdleAnimation);
            }
        }
        Debug.LogFormat(DebugName.ObjectGenerator, "Generate count {0}, Name {1}", GenQuantity, ContentForGeneration);
        for (int i = 0; i < GenQuantity; i++)
        {
            Launch(ContentForGeneration);
        }
        // The field object argument is always null, because the boosters are only created later
        // inside LaunchCoroutine.
        onFinish?.Invoke(null, sourceSlot);
        FinishGenerationEvent.Invoke();
    }

    public void Launch(string boosterPrefabName)
    {
        if (SessionAssistant.main.limitationRoutineIsOver || SessionAssistant.main.targetRoutineIsOver)
            return;

        Timing.RunCoroutine(LaunchCoroutine(boosterPrefabName).CancelWith(gameObject));
    }
    IEnumerator<float> LaunchCoroutine(string boosterPrefabName)
    {
        Debug.LogFormat(DebugName.ObjectGenerator, "LaunchCoroutine1");
        // Waits one frame at a time while any UI animation counter is above zero.
        while (CPanel.uiAnimation > 0)
            yield return 0;
        Debug.LogFormat(DebugName.ObjectGenerator, "LaunchCoroutine after anim");

        Chip chip = mFieldObject.GetComponent<Chip>();
        int colorToCreate;
        if (chip != null && GenerateSameColor)
        {
            colorToCreate = chip.id;
        }
        else
        {
            colorToCreate = -1;
        }
        Chip booster = null;
        var pos = transform.position;
        // Only the exact name "Ladybird" goes to AddFreeBirdFromPosition; any other name is
        // treated as a powerup prefab.
        if (boosterPrefabName == "Ladybird")
        {
            booster = FieldAssistant.main.AddFreeBirdFromPosition(pos, colorToCreate);
        }
        else
        {
            booster = FieldAssistant.main.AddPowerupFromPosition(boosterPrefabName, pos, null, colorToCreate);
        }
        Debug.LogFormat(DebugName.ObjectGenerator, "LaunchCoroutine3 created");
        FieldObjectAnimation anim = booster.GetComponent<FieldObjectAnimation>();
        if (anim)
        {
            // The Awake, Show, Idle and Flying animations are deleted so that GenerationStart
            // plays, with GenerationAfter queued after it.
            anim.DeleteAnimByKey("Awake");
            anim.DeleteAnimByKey("Show");
            anim.DeleteAnimByKey("Idle");
            anim.DeleteAnimByKey("Flying");
            anim.Play("GenerationStart");
            anim.PlayQueued("GenerationAfter");
        }
        var powerUps = new List<Chip>();
        powerUps.Add(booster);
        Debug.LogFormat(DebugName.ObjectGenerator, "LaunchCoroutine4 команда на CollapsePowerups");
        // Each booster goes into its own one-element list, so GenQuantity launches make that many
        // separate calls.
        SessionAssistant.main.CollapsePowerupsAndContinue(powerUps, false);
        Debug.LogFormat(DebugName.ObjectGenerator, "LaunchCoroutine5 CollapsePowerups пройдено");
    }
}
