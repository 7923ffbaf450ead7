// Stand-in for the LeanTween package: tweens of position, rotation, scale and UI color that run
// frame by frame on scaled time, with easing, a completion callback and clamped loops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only two ease types exist in this stub; LeanTween's own LeanTweenType has many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutQuad
}

public class LTDescr
{
    internal UnityEngine.Object target;
    internal Action<float> apply;
    internal float time;
    internal float passed;
    internal bool loop;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>
    /// Starts over from the beginning each time it ends, for ever.
    /// </summary>
    public LTDescr setLoopClamp()
    {
        loop = true;
        return this;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.position;
        return Add(gameObject, time, t => gameObject.transform.position = Vector3.Lerp(from, to, t));
    }

    /// <summary>
    /// Moves a UI element's anchored position.
    /// </summary>
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        Vector3 from = rectTransform.anchoredPosition;
        return Add(rectTransform, time, t => rectTransform.anchoredPosition = Vector3.Lerp(from, to, t));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        var from = gameObject.transform.position.y;
        return Add(gameObject, time, t =>
        {
            var position = gameObject.transform.position;
            position.y = from + (to - from) * t;
            gameObject.transform.position = position;
        });
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        var forward = gameObject.transform.localRotation * Vector3.forward;
        var from = (float) (Math.Atan2(forward.x, forward.z) * 180 / Math.PI);
        return Add(gameObject, time, t => gameObject.transform.localRotation = Quaternion.Euler(0, from + (to - from) * t, 0));
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        var from = rectTransform.localScale;
        return Add(rectTransform, time, t => rectTransform.localScale = Vector3.Lerp(from, to, t));
    }

    /// <summary>
    /// Tweens the color of the graphic on that UI element.
    /// </summary>
    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        var graphic = rectTransform.GetComponent<Graphic>();
        var from = graphic.color;
        return Add(rectTransform, time, t => graphic.color = Color.Lerp(from, to, t));
    }

    /// <summary>
    /// Stops every tween of the object and of its components, where they are; no completion runs.
    /// </summary>
    public static void cancel(GameObject gameObject)
    {
        _tweens.RemoveAll(t => t.target == gameObject || t.target is Component c && c.gameObject == gameObject);
    }

    /// <summary>
    /// In this stub the caller drives tweens by passing deltaTime; LeanTween itself advances them
    /// from its own component's Update each frame.
    /// </summary>
    internal static void Update(float deltaTime)
    {
        foreach (var tween in _tweens.ToList())
        {
            if (!tween.target)
            {
                _tweens.Remove(tween);
                continue;
            }

            tween.passed += deltaTime;
            var done = tween.passed >= tween.time;
            var t = done ? 1 : tween.passed / tween.time;
            try
            {
                tween.apply(tween.ease == LeanTweenType.easeOutQuad ? t * (2 - t) : t);
                if (!done) continue;
                if (tween.loop)
                {
                    tween.passed = 0;
                    continue;
                }

                _tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                _tweens.Remove(tween);
                Engine.Report(e);
            }
        }
    }

    internal static void Reset()
    {
        _tweens.Clear();
    }

    private static LTDescr Add(UnityEngine.Object target, float time, Action<float> apply)
    {
        var tween = new LTDescr {target = target, time = time, apply = apply};
        _tweens.Add(tween);
        return tween;
    }
}
