/*
 * Counts a bomb chip's remaining moves down, draws them as rotated sector objects and ends the
 * game through a queued map event when the count runs out. The listeners added in OnEnable work as
 * a pair: MovesCounterWasChanged sets a flag, and DecreaseCurrTimerVal uses that flag up, so there
 * is at most one decrement per move change. At zero, when uniqueSolutionId is 0, a popup event is
 * queued. Its routine waits for other activity to finish, plays the destroying animation, returns
 * the chip to its Awake animation and calls TimeBombFinishGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using Berry.Utils;

[RequireComponent(typeof(Chip))]
public class TimeBomb : IRealBomb, IAnimateChip
{
    #region Parameters

    /// <summary>
    /// Holds the session event count taken in Awake, so Destroying can ignore a destruction that
    /// arrives in the same event in which the bomb appeared.
    /// </summary>
    int birth = 0;

    #endregion

    #region Variables
    //счётчик времени
    public int timerCount = 0;

    /// <summary>
    /// A decrease message changes nothing unless a moves-counter change has come in since the last
    /// decrement.
    /// </summary>
    bool movesCounterWasChanged = false;

    int _currTimerVal = 0;
    public int currTimeVal { get { return _currTimerVal; } }

    /// <summary>
    /// Sets both the counter cap and how many sectors are used, so BombSectors needs at least this
    /// many children or ShowCurrTimeVal will index past the end of the list.
    /// </summary>
    int _timerCountMax = 10;

    List<Transform> _tickObjList = new List<Transform>();
    #endregion

    #region Main
    void Awake()
    {
        _chip = GetComponent<Chip>();
        chip.chipType = "TimeBomb";
        _currTimerVal = timerCount;
        birth = SessionAssistant.main.eventCount;

        //звуки
        InitSounds();

        //тик индикаторы
        float angle = 270 + (360 / _timerCountMax * 0.5f);
        // 360 / _timerCountMax is integer division, so with 10 the step is 36 and the start angle
        // is 270 + 18 = 288.
        int count = _timerCountMax;
        var tickObjParent = transform.FindDeepChild("BombSectors", true);
        foreach (Transform tickObj in tickObjParent)
        {
            tickObj.gameObject.SetActive(true);
            tickObj.localRotation = Quaternion.identity;
            // Each sector is reset and then turned one step further than the last one: 324, 360,
            // 396 and so on.
            angle += 360 / _timerCountMax;
            tickObj.Rotate(0, 0, angle);
            _tickObjList.Add(tickObj);

            // Only the first _timerCountMax children are collected; any further children are left
            // untouched.
            count--;
            if (count <= 0)
                break;
        }
    }

    void InitSounds()
    {
        chip.AddSounds(new Dictionary<string, string>() {
            { "Show", "CreateBomb" },
        });
    }

    void OnEnable()
    {
        Messenger.AddListener("MovesCounterWasChanged", MovesCounterWasChanged);
        Messenger.AddListener("CanDecreaseTimeBombCounter", DecreaseCurrTimerVal);
        Timing.RunCoroutine(ShowCurrTimeVal().CancelWith(gameObject));
    }

    void OnDisable()
    {
        Messenger.RemoveListener("MovesCounterWasChanged", MovesCounterWasChanged);
        Messenger.RemoveListener("CanDecreaseTimeBombCounter", DecreaseCurrTimerVal);
    }

    public override IEnumerator<float> Destroying()
    {
        // A destruction in the bomb's birth event is cancelled: the destroying flag is cleared and
        // the bomb stays.
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroying = false;
            yield break;
        }

        chip.destroying = true;
        chip.busy = true;
        yield return Timing.WaitForSeconds(0.1f);
        chip.Play("Destroying");
        ShowScore();

        AudioAssistant.Shot("BombCrush");
        yield return Timing.WaitForSeconds(0.05f);
        AnimationAssistant.main.Explode(transform.position, 5, 3);

        yield return 0;

        // A second, larger explosion happens only if the timer has already run out.
        if (_currTimerVal <= 0)
        {
            AnimationAssistant.main.Explode(transform.position, 5, 5);
        }

        yield return Timing.WaitForSeconds(0.1f);
        Timing.RunCoroutine(ParentRemoveCoroutine().CancelWith(gameObject));

        while (chip.IsPlaying("Destroying"))
            yield return 0;

        // Waits until the animation ends and the slot is released before removing the popup event
        // and the object.
        while (chip.slot != null)
            yield return 0;

        //убираем событие TimeBombPopup
        MapEventAssistant.main.RemoveEvent(MapEventNames.TimeBombPopup, true);
        Destroy(gameObject);
    }
    #endregion

    #region GetDangeredChips
    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        // The visited check stops neighbouring bombs from recursing into each other forever; each
        // chip is added once, then its neighbours on all sides are visited.
        if (stack.Contains(chip))
            return stack;

        stack.Add(chip);

        foreach (var side in Utils.allSides)
        {
            Slot neib = chip.slot[side];
            if (neib != null && neib.chip != null)
            {
                stack = neib.chip.GetDangeredChips(stack);
            }
        }

        return stack;
    }
    #endregion

    #region Payload
    void MovesCounterWasChanged()
    {
        movesCounterWasChanged = true;
    }

    void DecreaseCurrTimerVal()
    {
        // Example: with a value of 3, a move change followed by a decrease gives 2, and a second
        // decrease without a new move change leaves it at 2.
        if (movesCounterWasChanged && _currTimerVal > 0)
        {
            _currTimerVal--;
            movesCounterWasChanged = false;

            if (_currTimerVal == 0
                && chip.uniqueSolutionId == 0)
            {
                //если опоздать и появится второе событие - будут проблемы с его очередью.
                MapEventAssistant.main.AddEvent(MapEventNames.TimeBombPopup, ShowTimeBombFinishPopup, 0, true, true, true);
            }
            else
            {
                Timing.RunCoroutine(ShowCurrTimeVal().CancelWith(gameObject));
            }
        }
    }

    void ShowTimeBombFinishPopup()
    {
        SessionAssistant.main.interaction = false;
        Timing.RunCoroutine(ShowTimeBombFinishPopupRoutine());
    }

    IEnumerator<float> ShowTimeBombFinishPopupRoutine()
    {
        // Waits while counters and ladybirds are both active, then on CanIWait, then until no
        // ladybird targets this bomb.
        while (SessionAssistant.main.CanStopGameCounter > 0
            && Ladybird.BirdsInAir.Count > 0)
        {
            yield return 0;
        }

        yield return Timing.WaitUntilDone(Utils.WaitForAction(SessionAssistant.main.CanIWait, 0.1f));

        while (Ladybird.TargetExists(this))
        {
            yield return 0;
        }

        // If the bomb is gone or already being destroyed, input is given back and the game is not
        // ended.
        if (this == null
            || chip == null
            || chip.destroying)
        {
            SessionAssistant.main.interaction = true;
            yield break;
        }

        Timing.RunCoroutine(ShowCurrTimeVal().CancelWith(() => { return this != null; }));
        chip.Play("Destroying");
        AudioAssistant.Shot("BombCrush");
        Timing.RunCoroutine(SaveBomb().CancelWith(() => { return this != null; }));

        ZXInteraction.SetGlobalInteraction(true, true);
        SessionAssistant.main.TimeBombFinishGame();
    }

    IEnumerator<float> SaveBomb()
    {
        while (chip.IsPlaying("Destroying"))
        {
            yield return 0;
        }

        // After the destroying animation the bomb shows Awake again instead of being removed, and
        // a pending move change is dropped.
        chip.Play("Awake");
        movesCounterWasChanged = false;
    }

    /// <summary>
    /// Caps the result at _timerCountMax: 8 plus 5 gives 10.
    /// </summary>
    public void IncreaseCurrTimerVal(int plusVal)
    {
        //при попадании в бомбу Юнона, количество ходов бомбы увеличивается
        _currTimerVal = _currTimerVal + plusVal > _timerCountMax ? _timerCountMax : _currTimerVal + plusVal;

        //если значение было уже проверено при этом ходе, то на следующем его не будем увеличивать
        movesCounterWasChanged = false;

        //показываем, что счетчик был увеличен
        Timing.RunCoroutine(ShowCurrTimeVal().CancelWith(() => { return this != null; }));
    }

    IEnumerator<float> ShowCurrTimeVal()
    {
        yield return Timing.WaitForSeconds(0.5f);

        if (chip)
        {
            // Example: with a max of 10 and a value of 4, fromIndex is 6, so sectors 6 to 9 are
            // shown and four sectors stay visible.
            int fromIndex = _timerCountMax - _currTimerVal;

            for (int i = 0; i < _timerCountMax; i++)
            {
                _tickObjList[i].gameObject.SetActive(i >= fromIndex);
            }
        }
    }

    //не предусмотрен
    public void SimpleMix(Chip secondary)
    {
        DebugHelper.Log(DebugName.ChipDestroying, "микс тайм бомбы не предусмотрен");
        return;
    }

    public void Crush(int2 coord)
    {
        Slot slot = Slot.GetSlot(coord);

        // Crushes the block and jelly at the cell, jams the slot with the bomb's jam type and
        // destroys any chip there after giving it that jam type.
        FieldAssistant.main.CrushBlockAndJelly(coord, false, DestroyByWho.BombExplotion, false);

        if (slot)
            Jam.JamIt(slot, chip.jamType);

        if (slot && slot.chip)
        {
            Chip chip = slot.chip;
            chip.jamType = this.chip.jamType;
            chip.DestroyChip();
        }
    }
    #endregion

    public string[] GetClipNames()
    {
        return new string[] { "Destroying" };
    }

    public override int GetPotencial()
    {
        return 7;
    }
}
