// Stand-in for the iTween tweening library: moves, scales, turns and fades an object over time
// after a delay, eased, then sends onComplete to it by name.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutQuad,
        easeInCubic,
        easeInOutCubic,
        easeInOutQuad
    }

    enum Kind { MoveTo, MoveBy, ScaleTo, ScaleFrom, ScaleBy, RotateTo, FadeTo }

    Kind mKind;
    Hashtable mArgs;
    float mElapsed;
    bool mStarted;
    Vector3 mFrom;
    Vector3 mTo;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, Kind.MoveTo, args); }
    public static void MoveBy(GameObject target, Hashtable args) { Add(target, Kind.MoveBy, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, Kind.ScaleTo, args); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Add(target, Kind.ScaleFrom, args); }
    public static void ScaleBy(GameObject target, Hashtable args) { Add(target, Kind.ScaleBy, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Add(target, Kind.RotateTo, args); }
    public static void FadeTo(GameObject target, Hashtable args) { Add(target, Kind.FadeTo, args); }

    static void Add(GameObject target, Kind kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = args;
        // ScaleFrom jumps to its start at once, as iTween does.
        if (kind == Kind.ScaleFrom)
            tween.Begin();
    }

    float Number(string key, float otherwise)
    {
        return mArgs.ContainsKey(key) ? Convert.ToSingle(mArgs[key]) : otherwise;
    }

    bool Local
    {
        get { return mArgs.ContainsKey("islocal") && (bool)mArgs["islocal"]; }
    }

    Vector3 Position
    {
        get { return Local ? transform.localPosition : transform.position; }
        set
        {
            if (Local)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    void Begin()
    {
        mStarted = true;
        switch (mKind)
        {
            case Kind.MoveTo:
                mFrom = Position;
                mTo = mArgs.ContainsKey("position") ? (Vector3)mArgs["position"] : new Vector3(Number("x", mFrom.x), Number("y", mFrom.y), Number("z", mFrom.z));
                break;
            case Kind.MoveBy:
                mFrom = Position;
                mTo = mFrom + new Vector3(Number("x", 0f), Number("y", 0f), Number("z", 0f));
                break;
            case Kind.ScaleTo:
                mFrom = transform.localScale;
                mTo = mArgs.ContainsKey("scale") ? (Vector3)mArgs["scale"] : new Vector3(Number("x", mFrom.x), Number("y", mFrom.y), Number("z", mFrom.z));
                break;
            case Kind.ScaleFrom:
                mTo = transform.localScale;
                mFrom = mArgs.ContainsKey("scale") ? (Vector3)mArgs["scale"] : new Vector3(Number("x", mTo.x), Number("y", mTo.y), Number("z", mTo.z));
                transform.localScale = mFrom;
                break;
            case Kind.ScaleBy:
                mFrom = transform.localScale;
                mTo = Vector3.Scale(mFrom, new Vector3(Number("x", 1f), Number("y", 1f), Number("z", 1f)));
                break;
            case Kind.RotateTo:
                // Rotation always works on local angles here, ignoring islocal, while iTween turns
                // world angles unless islocal is set.
                mFrom = transform.localEulerAngles;
                mTo = new Vector3(Number("x", mFrom.x), Number("y", mFrom.y), Number("z", mFrom.z));
                break;
            case Kind.FadeTo:
                mFrom = new Vector3(Alpha(), 0f, 0f);
                mTo = new Vector3(Number("alpha", 0f), 0f, 0f);
                break;
        }
    }

    float Alpha()
    {
        var sprite = GetComponentInChildren<SpriteRenderer>();
        if (sprite)
            return sprite.color.a;
        var graphic = GetComponentInChildren<Graphic>();
        return graphic ? graphic.color.a : 1f;
    }

    void Apply(float t)
    {
        var value = Vector3.LerpUnclamped(mFrom, mTo, Ease(t));
        switch (mKind)
        {
            case Kind.MoveTo:
            case Kind.MoveBy:
                Position = value;
                break;
            case Kind.ScaleTo:
            case Kind.ScaleFrom:
            case Kind.ScaleBy:
                transform.localScale = value;
                break;
            case Kind.RotateTo:
                transform.localEulerAngles = value;
                break;
            case Kind.FadeTo:
                foreach (var sprite in GetComponentsInChildren<SpriteRenderer>())
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value.x);
                foreach (var graphic in GetComponentsInChildren<Graphic>())
                    graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, value.x);
                break;
        }
    }

    float Ease(float t)
    {
        // With no easeType, this stub eases out quadratically, while iTween's default is
        // easeOutExpo.
        var ease = mArgs.ContainsKey("easeType") ? (EaseType)mArgs["easeType"] : EaseType.easeOutQuad;
        switch (ease)
        {
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
            default:
                return t;
        }
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float delay = Number("delay", 0f);
        if (mElapsed < delay)
            return;
        if (!mStarted)
            Begin();
        float time = Number("time", 1f);
        float t = time > 0f ? Mathf.Clamp01((mElapsed - delay) / time) : 1f;
        Apply(t);
        if (t < 1f)
            return;
        Destroy(this);
        if (mArgs.ContainsKey("onComplete"))
            gameObject.SendMessage((string)mArgs["onComplete"], mArgs["onCompleteParams"], SendMessageOptions.DontRequireReceiver);
    }
}
