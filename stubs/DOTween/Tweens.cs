// Replacement for DOTween: a small working stand-in of the DG.Tweening members the game calls (not
// DOTween's code). Tweens run on the Unity stand-in's clock, once a frame after Update: scaled time,
// or unscaled time after SetUpdate(true). They follow DOTween's default ease (OutQuad) and end
// exactly on the end value.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool isIndependentUpdate;
        internal float duration;
        internal float elapsed;

        // Moves the tween on by dt; returns false once it has ended.
        internal bool Update(float dt)
        {
            elapsed += dt;
            float t = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
            if (!Apply(t < 1f ? 1f - (1f - t) * (1f - t) : 1f)) return false;
            return t < 1f;
        }

        // Sets the target at eased progress p; returns false when the target is gone.
        internal abstract bool Apply(float p);
    }

    public abstract class Tweener : Tween
    {
    }

    sealed class ScaleTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3 from;
        readonly Vector3 to;

        internal ScaleTweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.from = target.localScale;
            this.to = to;
            this.duration = duration;
        }

        internal override bool Apply(float p)
        {
            if (target == null) return false;
            target.localScale = p >= 1f ? to : new Vector3(from.x + (to.x - from.x) * p, from.y + (to.y - from.y) * p, from.z + (to.z - from.z) * p);
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            ScaleTweener tween = new ScaleTweener(target, new Vector3(endValue, endValue, endValue), duration);
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
    }

    static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            Engine.OnFrame += Update;
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (!tween.Update(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(tween);
        }
    }
}
