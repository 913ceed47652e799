// Stand-in for DOTween (DG.Tweening), which no registry here serves: each tween moves its value from the
// current one to the end over the duration, on scaled time or, after SetUpdate(true), unscaled; then OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        readonly UnityEngine.Object target;
        readonly Action<float> setter;
        readonly float from, to, duration;
        float elapsed;
        bool isIndependentUpdate;
        TweenCallback onComplete;

        static Tween() => EngineHost.afterUpdate += UpdateAll;

        internal Tween(UnityEngine.Object target, float from, Action<float> setter, float to, float duration)
        {
            this.target = target;
            this.from = from;
            this.setter = setter;
            this.to = to;
            this.duration = duration;
            running.Add(this);
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            this.isIndependentUpdate = isIndependentUpdate;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        static void UpdateAll()
        {
            foreach (var t in running.ToArray())
            {
                if (t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                float k = t.duration > 0 ? Mathf.Clamp(t.elapsed / t.duration, 0, 1) : 1;
                // Progress is linear in this stub, whereas DOTween's default ease is OutQuad.
                t.setter(t.from + (t.to - t.from) * k);
                if (k < 1) continue;
                running.Remove(t);
                try
                {
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tween(target, target.alpha, v => target.alpha = v, endValue, duration);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) =>
            new Tween(target, target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue, duration);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            new Tween(target, target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration);
    }
}
