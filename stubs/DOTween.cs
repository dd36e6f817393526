// Plain stand-in for the tween library: a small working replacement driven by the engine's frame step.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only these two eases, while the library has many; OutQuad is the library's
    /// default as well.
    /// </summary>
    public enum Ease { OutQuad, Linear }

    public enum RotateMode { Fast }

    /// <summary>
    /// Unlike the library, whose Init returns a settings object, this Init returns nothing, and the
    /// stub has no sequences or global settings.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static void Init() { Hook(); }

        // Re-subscribing (remove, then add) keeps exactly one subscription even if the engine
        // dropped its subscribers on a reset.
        static void Hook()
        {
            UnityEngine.Engine.Tick -= Update;
            UnityEngine.Engine.Tick += Update;
            UnityEngine.Engine.Resetting -= Clear;
            UnityEngine.Engine.Resetting += Clear;
        }

        internal static void Add(Tween t) { Hook(); tweens.Add(t); }

        static void Clear() { foreach (var t in tweens) t.active = false; tweens.Clear(); }

        // Tweens created during this update (e.g. by an onComplete) first run in the next frame.
        static void Update(float dt)
        {
            var now = tweens.ToArray();
            foreach (var t in now)
            {
                try { t.Advance(dt); }
                catch (Exception e) { t.active = false; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        // The default ease slows towards the end.
        internal static float Evaluate(Ease ease, float t) => ease == Ease.Linear ? t : 1f - (1f - t) * (1f - t);
    }

    public class Tween
    {
        public TweenCallback onComplete;
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, loopsDone;
        internal bool active = true, paused, started;
        internal Action startup;          // reads the start value
        internal Action<float> apply;     // eased progress 0..1; exactly 1 sets the end value

        bool TargetAlive() => !(target is UnityEngine.Object o) || o;

        internal void Advance(float dt)
        {
            if (!active || paused) return;
            if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
            if (!TargetAlive()) { active = false; return; }
            if (!started) { started = true; startup?.Invoke(); }
            elapsed += dt;
            if (duration > 0f && elapsed < duration) { apply(DOTween.Evaluate(ease, elapsed / duration)); return; }
            bool looped = false;
            while (duration > 0f && elapsed >= duration && (loops < 0 || loopsDone + 1 < loops)) { elapsed -= duration; loopsDone++; looped = true; }
            if (looped && elapsed < duration) { apply(DOTween.Evaluate(ease, elapsed / duration)); return; }
            Complete();
        }

        void Complete()
        {
            apply(1f);
            active = false;
            onComplete?.Invoke();
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && TargetAlive())
            {
                if (!started) { started = true; startup?.Invoke(); }
                Complete();
            }
            active = false;
        }
    }

    /// <summary>
    /// Tweener adds nothing to Tween here, so the library's Tweener calls such as ChangeEndValue
    /// are not available.
    /// </summary>
    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Here SetLoops takes no loop type and every loop restarts from the start, which matches
        /// the library's default loop type.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        // Play and Pause on a null tween do nothing and return it.
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.paused = true; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.paused = false; return t; }
    }

    public static class ShortcutExtensions
    {
        static float L(float a, float b, float t) => t >= 1f ? b : a + (b - a) * t;
        static Vector3 L(Vector3 a, Vector3 b, float t) => t >= 1f ? b : new Vector3(L(a.x, b.x, t), L(a.y, b.y, t), L(a.z, b.z, t));

        static Tweener Make(object target, float duration, Action startup, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup, apply = apply };
            DOTween.Add(t);
            return t;
        }

        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = get(), p => set(L(from, end, p)));
        }

        static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var from = Vector3.zero;
            return Make(target, duration, () => from = get(), p => set(L(from, end, p)));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            Vec(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Vec(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            Float(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Float(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Vec(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Float(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration);

        // Fast: each Euler angle takes the shorter way (an exact half turn goes forward).
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var fromE = Vector3.zero; var toE = endValue;
            Action startup = () =>
            {
                fromE = t.localEulerAngles;
                toE = fromE + new Vector3(Delta(fromE.x, endValue.x), Delta(fromE.y, endValue.y), Delta(fromE.z, endValue.z));
            };
            return Make(t, duration, startup, p => t.localRotation = Quaternion.Euler(p >= 1f ? endValue : L(fromE, toE, p)));
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f; else if (d <= -180f) d += 360f;
            return d;
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Float(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Float(r, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            Float(g, () => g.alpha, a => g.alpha = a, endValue, duration);

        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float endValue, float duration) =>
            Float(s, () => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v, endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
