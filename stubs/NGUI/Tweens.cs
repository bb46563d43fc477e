// Stand-in for NGUI's tweens: TweenAlpha, TweenPosition and TweenScale move a value from where it is to the
// target over the duration, frame by frame, after the delay; the finished callbacks run once at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1;
    float elapsed;
    List<Action> onFinished = new List<Action>();

    public void AddOnFinished(Action callback) { onFinished.Add(callback); }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    protected abstract void Apply(float factor);

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        // A zero duration reaches the target at the first Update past the delay; NGUI applies it
        // at once inside Begin.
        float factor = duration > 0 ? Mathf.Clamp((elapsed - delay) / duration, 0, 1) : 1;
        Apply(factor);
        if (factor < 1) return;
        enabled = false;
        var calls = onFinished;
        // The callbacks are dropped after running once, unlike NGUI, where those added by
        // AddOnFinished run again at each finish.
        onFinished = new List<Action>();
        foreach (var call in calls) call();
    }
}

public class TweenAlpha : UITweener
{
    public float from, to;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        tween.from = go.GetComponent<UIRect>().alpha;
        tween.to = alpha;
        return tween;
    }

    protected override void Apply(float factor) { GetComponent<UIRect>().alpha = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }

    protected override void Apply(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }

    protected override void Apply(float factor) { transform.localScale = from + (to - from) * factor; }
}
