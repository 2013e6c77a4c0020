using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Базовый класс для всех игровых объектов, которые находятся на карте уровня или физически передвигаются с удочкой
/// </summary>
public abstract class FieldObject : MonoBehaviour, IFieldObjectName
{
    public delegate void DestroyDelegate();
    public event DestroyDelegate OnStartDestroy;
    public event DestroyDelegate OnEndDestroy;
    public enum CreationTypes
    {
        Default,
        Generation
    }
    public bool Destroyable = true;
    public bool CanJellyBeCrushed = true;
    [HideInInspector]
    public int ChipObjectCounter = -1;
    // уровни у объекта
    public int Levels = 1;
    // текущий уровень
    protected int mLevel = 1;

    [HideInInspector] public Transform TrailerAnchor;
    public bool CanBeCrushedByNearSlot;
    [HideInInspector] public CreationTypes CreationType;

    protected ScoreAssistant.DestroyByWhoData mScoreByWhoData;
    protected int mScoreComboLevel;
    private FieldObjectAnimation mObjectAnimation;
    protected TargetSelectorBase mTargetSelector;

    /// <summary>
    /// Текущий уровень
    /// </summary>
    public int Level
    {
        // Clamped to 1..Levels on both read and write, so a later change to Levels still keeps it
        // in range. With Levels = 3, setting 5 gives 3 and setting 0 gives 1. It is never below 1,
        // even if Levels is 0.
        get { return Mathf.Max(1, Mathf.Min(mLevel, Levels)); }
        set { mLevel = Mathf.Max(1, Mathf.Min(value, Levels)); }
    }

    public bool destroyed { get; set; }

    public FieldObjectAnimation ObjectAnimation
    {
        get
        {
            // Looked up lazily and cached. Unity's null check makes a destroyed component count as
            // missing, so it is searched again.
            if (!mObjectAnimation)
            {
                mObjectAnimation = GetComponentInChildren<FieldObjectAnimation>();
            }
            return mObjectAnimation;
        }
    }

    #region Abstract Methodes

    public abstract void Initialize();

    public abstract Slot GetSlot();

    public abstract void SetSlot(Slot s);

    public abstract void Hit(bool force);

    public abstract void HideAndDestroy(bool needRemoveFromSlot);

    public abstract bool destroying { get; set; }

    public abstract string ObjectName { get; }

    public abstract bool Freezed { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// By default the object adds no endangered slots and returns the given list unchanged.
    /// </summary>
    public virtual List<Slot> GetDangeredSlots(List<Slot> stack, Slot targetSlot = null)
    {
        return stack;
    }

    public void SendStartDestructionEvent()
    {
        // Raised only when someone is subscribed, so calling with no listeners is a no-op.
        if (OnStartDestroy != null)
        {
            OnStartDestroy();
        }
    }

    public void SendFinishDestructionEvent()
    {
        if (OnEndDestroy != null)
        {
            OnEndDestroy();
        }
    }

    protected void InitTargetSelector()
    {
        mTargetSelector = GetComponent<TargetSelectorBase>();
    }

    /// <summary>
    /// Установить тип, которым был уничтожен объект
    /// </summary>
    public void SetScoreForShow(DestroyByWho byWho, int comboLevel = 1)
    {
        SetScoreForShow(new ScoreAssistant.DestroyByWhoData(byWho), comboLevel);
    }

    /// <summary>
    /// Установить тип, которым был уничтожен объект
    /// </summary>
    public void SetScoreForShow(ScoreAssistant.DestroyByWhoData byWho, int comboLevel = 1)
    {
        // Kept until ShowScore, which reports who destroyed the object; the combo level defaults
        // to 1.
        mScoreByWhoData = byWho;
        mScoreComboLevel = comboLevel;
    }

    /// <summary>
    /// Get color of score bubble
    /// </summary>
    /// <returns> ids from ScoreAssistant ScorePopupColors </returns>
    public virtual int GetColorIdForScoreBubble()
    {
        // -1 means the object asks for no particular bubble color.
        return -1;
    }

    /// <summary>
    /// Показать разлетающиеся очки в месте взрыва 
    /// </summary>
    public void ShowScore()
    {
        ScoreAssistant.main.ShowScoreForFieldObject(this, mScoreByWhoData);
    }

    /// <summary>
    /// Список ресурсов, с которыми данный фишка не генерирует подфишки
    /// </summary>
    public virtual List<string> GetResourceIgnoreList()
    {
        // A fresh list on each call; by default no resource is ignored.
        return new List<string>();
    }

    /// <summary>
    /// Для фишек, которые использую Trailer, запуск самого Trailer.
    /// </summary>
    public void LaunchTrailer()
    {
        // Only the first Trailer under the anchor is hit. Nothing happens without an anchor or a
        // trailer.
        if (TrailerAnchor)
        {
            Trailer trailer = TrailerAnchor.GetComponentInChildren<Trailer>();
            if (trailer)
            {
                trailer.Hit();
            }
        }
    }

    #endregion
}
