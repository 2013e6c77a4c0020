using System.Collections.Generic;
using System.Linq;
using Berry.Utils;
using UnityEngine;

/// <summary>
/// A chip on the field: its colour and type, the slot it sits in (as the slot's child), falling to
/// that slot, and its destruction through its logic.
/// </summary>
public class Chip : MonoBehaviour
{
    static int counter;

    public static List<Chip> busyList
    {
        get { return ObjectBuffer.main.GetObjectsOfType<Chip>().FindAll(x => x.busy); }
    }

    // The colours' names, by colour index: the suffix of a coloured power-up's content name.
    public static string[] chipTypes = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };

    // Colour index into the level's colours; -1 for an uncoloured chip.
    public int id = -1;
    public string chipType = "SimpleChip";
    public bool busy;
    public bool destroying;
    public bool destroyable = true;
    public bool activePhysics = true;
    public bool gravity = true;
    public string jamType = string.Empty;
    public int mObjectCounter;
    public int uniqueSolutionId;
    // World units a second.
    public float speed = 1500f;
    public ChipPhysics explosionPhys;

    Slot mSlot;
    Dictionary<string, string> mSounds = new Dictionary<string, string>();

    public AChipBase logic
    {
        get { return GetComponent<AChipBase>(); }
    }

    public bool FreeForCatch
    {
        get { return !busy && !destroying; }
    }

    /// <summary>
    /// In its slot and not moving.
    /// </summary>
    public bool IsResting
    {
        get { return mSlot && transform.localPosition == Vector3.zero; }
    }

    public Slot slot
    {
        get { return mSlot; }
        set
        {
            if (mSlot == value)
            {
                return;
            }
            var old = mSlot;
            mSlot = value;
            if (old && old.chip == this)
            {
                old.chip = null;
            }
            if (value)
            {
                value.chip = this;
                transform.SetParent(value.transform, true);
            }
        }
    }

    void Awake()
    {
        mObjectCounter = ++counter;
        explosionPhys = GetComponentInChildren<ChipPhysics>();
        ObjectBuffer.main.AddObject(this);
    }

    void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
        slot = null;
    }

    void Update()
    {
        if (mSlot && activePhysics && gravity && !destroying)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, speed * Time.deltaTime);
        }
    }

    public bool IsColored()
    {
        return id >= 0;
    }

    public void Play(string clip)
    {
        var animation = GetComponent<Animation>();
        if (animation && animation.GetClip(clip) != null)
        {
            animation.Play(clip);
        }
    }

    public bool IsPlaying(string clip)
    {
        var animation = GetComponent<Animation>();
        return animation && animation.IsPlaying(clip);
    }

    public void AddSounds(Dictionary<string, string> sounds)
    {
        foreach (var sound in sounds)
        {
            mSounds[sound.Key] = sound.Value;
        }
    }

    void PlaySound(string key)
    {
        string sound;
        if (mSounds.TryGetValue(key, out sound))
        {
            AudioAssistant.Shot(sound);
        }
    }

    /// <summary>
    /// Scores the chip, counts it for the goals and hits its logic; once only.
    /// </summary>
    public void DestroyChip()
    {
        if (destroying || !destroyable)
        {
            return;
        }
        destroying = true;
        PlaySound("Destroy");
        logic.ShowScore();
        SessionAssistant.main.OnChipDestroyed(this);
        logic.SendStartDestructionEvent();
        if (logic.TrailerAnchor && logic.TrailerAnchor.childCount > 0)
        {
            // The trailer fires and rides on to another object of the field.
            logic.LaunchTrailer();
            var next = Slot.all.Values.Select(x => x.GetTopFieldObject()).Where(x => x && !x.destroying && x.TrailerAnchor && x.TrailerAnchor.childCount == 0).ToList().GetRandom();
            if (next)
            {
                TrailerAssistant.TryReplaceTrailers(logic, next);
            }
        }
        logic.Hit();
    }

    public void HideChip(bool removeFromSlot)
    {
        if (removeFromSlot)
        {
            RemoveFromSlot();
        }
        Destroy(gameObject);
    }

    public void RemoveFromSlot()
    {
        slot = null;
    }

    public List<Chip> GetDangeredChips(List<Chip> stack)
    {
        return logic.GetDangeredChips(stack);
    }

    public void DisableGravity()
    {
        gravity = false;
    }

    public void EnableGravity()
    {
        gravity = true;
    }
}
