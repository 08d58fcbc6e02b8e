// Stand-in for the LeanTween tweening library: moves a transform frame by frame in game time.
using System.Collections;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public class LTDescr
{
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }
}

public static class LeanTween
{
    /// <summary>
    /// Moves transform.position; LeanTween's move on a RectTransform tweens its anchored position
    /// instead.
    /// </summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        var tween = new LTDescr();
        Engine.Start(Move(rectTrans, to, time, tween));
        return tween;
    }

    static IEnumerator Move(Transform transform, Vector3 to, float time, LTDescr tween)
    {
        var from = transform.position;
        for (float elapsed = 0; elapsed < time; )
        {
            yield return null;
            elapsed += Time.deltaTime;
            float t = elapsed / time;
            transform.position = t < 1 ? from + (to - from) * (tween.ease == LeanTweenType.easeOutQuad ? t * (2 - t) : t) : to;
        }
    }
}
