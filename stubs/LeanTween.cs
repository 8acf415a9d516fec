// Stand-in for LeanTween, a Unity tweening asset: moveX moves an object's x to a value over a time, with the frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject m_target;
    internal float m_from;
    internal float m_to;
    internal float m_time;
    internal float m_elapsed;
    internal Action m_onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        m_onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> s_tweens = new List<LTDescr>();

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        LTDescr tween = new LTDescr { m_target = gameObject, m_from = gameObject.transform.position.x, m_to = to, m_time = time };
        s_tweens.Add(tween);
        return tween;
    }

    internal static void Update()
    {
        foreach (LTDescr tween in s_tweens.ToArray())
        {
            if (!tween.m_target)
            {
                s_tweens.Remove(tween);
                continue;
            }
            tween.m_elapsed += Time.deltaTime;
            float done = tween.m_time <= 0 ? 1 : Math.Min(tween.m_elapsed / tween.m_time, 1);
            Vector3 position = tween.m_target.transform.position;
            position.x = tween.m_from + (tween.m_to - tween.m_from) * done;
            tween.m_target.transform.position = position;
            if (done >= 1)
            {
                s_tweens.Remove(tween);
                tween.m_onComplete?.Invoke();
            }
        }
    }
}
