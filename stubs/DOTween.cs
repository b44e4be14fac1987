// Stand-in for the DOTween tweening library (DG.Tweening): tweens advance on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only float, position, scale, anchored-position, alpha and punch-scale tweens exist here,
    /// with six eases and two loop types, a subset of DOTween. A tween registers with
    /// DOTweenManager as soon as it is built. The manager's Update then advances it, completes it
    /// and removes it.
    /// </summary>
    public delegate void TweenCallback();
    public delegate void DOSetter<T>(T pNewValue);

    public enum Ease { Linear, OutSine, InOutSine, OutQuad, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float delay, duration, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, killed, started, complete;
        internal TweenCallback onComplete, onUpdate;
        internal Sequence parent;
        internal DOTweenManager owner;

        protected Tween() { owner = DOTweenManager.Instance; owner.tweens.Add(this); }

        internal float Span => delay + (loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1));
        public bool IsActive() => !killed && (parent != null ? parent.IsActive() : owner != null);
        public bool IsComplete() => complete;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops >= 0 && !this.complete) Goto(Span);
            killed = true;
            if (this is Sequence s) foreach (var it in s.items) it.tween.Kill();
        }

        internal void Goto(float t)
        {
            if (killed) return;
            const float eps = 1e-4f;
            if (t < delay - eps) { if (started && !Apply(0, 0)) Die(); return; }
            if (!started) { started = true; if (!Startup()) { Die(); return; } }
            float p = Math.Max(0, t - delay);
            bool end = loops >= 0 && p >= duration * Math.Max(loops, 1) - eps;
            int idx = 0; float frac = 1;
            if (end) idx = Math.Max(loops, 1) - 1;
            else if (duration > 0) { idx = (int)(p / duration); frac = (p - idx * duration) / duration; }
            if (!Apply(idx, frac)) { Die(); return; }
            onUpdate?.Invoke();
            if (end && !complete) { complete = true; onComplete?.Invoke(); }
        }

        internal float Progress(int idx, float frac) => loopType switch
        {
            LoopType.Yoyo => idx % 2 == 1 ? Eval(ease, 1 - frac) : Eval(ease, frac),
            _ => Eval(ease, frac),
        };

        void Die() { var r = this; while (r.parent != null) r = r.parent; r.Kill(); }
        internal virtual bool Startup() => true;
        internal abstract bool Apply(int idx, float frac);

        internal static float Eval(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (e)
            {
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1) / 2;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * MathF.Pow(t - 1, 3) + c1 * (t - 1) * (t - 1);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> startup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        { this.target = target; this.duration = duration; this.startup = startup; }

        bool Alive => (object)target == null || (target != null && (!(target is Component c) || c.gameObject != null));
        internal override bool Startup() { if (!Alive) return false; apply = startup?.Invoke(); return true; }
        internal override bool Apply(int idx, float frac)
        {
            if (!Alive) return false;
            apply?.Invoke(Progress(idx, frac));
            return true;
        }
    }

    public class Sequence : Tween
    {
        internal struct Item { public Tween tween; public float start; }
        internal readonly List<Item> items = new List<Item>();
        float length, lastStart, prevLocal;
        int prevIdx;

        internal Sequence() { ease = Ease.Linear; }

        Sequence Add(Tween t, float at)
        {
            t.owner?.tweens.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { tween = t, start = at });
            lastStart = at;
            length = Math.Max(length, at + t.Span);
            duration = length;
            return this;
        }

        public Sequence Append(Tween t) => Add(t, length);
        public Sequence Join(Tween t) => Add(t, lastStart);
        public Sequence AppendInterval(float interval) { lastStart = length; length += interval; duration = length; return this; }

        internal override bool Apply(int idx, float frac)
        {
            float local = (loopType == LoopType.Yoyo && idx % 2 == 1 ? Eval(ease, 1 - frac) : Eval(ease, frac)) * length;
            if (idx != prevIdx && loopType != LoopType.Yoyo)
            {
                Render(prevLocal, length);
                for (int i = items.Count - 1; i >= 0; i--) { items[i].tween.complete = false; items[i].tween.Goto(-1); }
                prevLocal = 0;
            }
            prevIdx = idx;
            Render(prevLocal, local);
            prevLocal = local;
            return !killed;
        }

        void Render(float from, float to)
        {
            float lo = Math.Min(from, to), hi = Math.Max(from, to);
            bool fwd = to >= from;
            for (int k = 0; k < items.Count; k++)
            {
                var it = items[fwd ? k : items.Count - 1 - k];
                if (killed) return;
                if (it.start <= hi && (it.start + it.tween.Span > lo || !it.tween.complete)) it.tween.Goto(to - it.start);
            }
        }
    }

    internal class DOTweenManager : MonoBehaviour
    {
        static DOTweenManager instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenManager>();
                }
                return instance;
            }
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.killed)
                {
                    t.time += t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
                    t.Goto(t.time);
                }
                if (t.complete) t.killed = true;
                if (t.killed) tweens.Remove(t);
            }
        }
    }

    internal sealed class TweenWait : CustomYieldInstruction
    {
        readonly Tween t;
        internal TweenWait(Tween t) { this.t = t; }
        public override bool keepWaiting => t.IsActive() && !t.IsComplete();
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => new Tweener(null, duration, () => s => setter(startValue + (endValue - startValue) * s));
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
            => new Tweener(null, 0, null) { delay = delay, onComplete = callback, independent = ignoreTimeScale, ease = Ease.Linear };
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        /// <summary>
        /// This returns a CustomYieldInstruction that stops waiting once the tween completes or
        /// stops being active, whereas DOTween's WaitForCompletion returns a YieldInstruction.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float s) => new Vector3(a.x + (b.x - a.x) * s, a.y + (b.y - a.y) * s, a.z + (b.z - a.z) * s);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => new Tweener(target, duration, () => { Vector3 a = target.position; return s => target.position = Lerp(a, endValue, s); });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => new Tweener(target, duration, () => { Vector3 a = target.localScale; return s => target.localScale = Lerp(a, endValue, s); });

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
            => new Tweener(target, duration, () =>
            {
                float prev = 0;
                return s => { Vector3 p = target.position; target.position = new Vector3(p.x + byValue.x * (s - prev), p.y + byValue.y * (s - prev), p.z + byValue.z * (s - prev)); prev = s; };
            });

        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
            => new Tweener(target, duration, () =>
            {
                float prev = 0;
                return s => { Vector3 p = target.localScale; target.localScale = new Vector3(p.x + byValue.x * (s - prev), p.y + byValue.y * (s - prev), p.z + byValue.z * (s - prev)); prev = s; };
            });

        /// <summary>
        /// Here vibrato and elasticity must be passed, whereas DOTween's DOPunchScale gives them
        /// defaults of 10 and 1.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return s =>
                {
                    float x = Math.Clamp(s, 0, 1) * n;
                    int k = Math.Min((int)x, n - 1);
                    float f = Key(k, n, elasticity) + (Key(k + 1, n, elasticity) - Key(k, n, elasticity)) * (x - k);
                    target.localScale = new Vector3(a.x + punch.x * f, a.y + punch.y * f, a.z + punch.z * f);
                };
            });
        }

        static float Key(int k, int n, float elasticity)
            => k <= 0 || k >= n ? 0 : (1 - (k - 1f) / (n - 1)) * (k % 2 == 1 ? 1 : -elasticity);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => new Tweener(target, duration, () =>
            {
                Vector2 a = target.anchoredPosition;
                return s =>
                {
                    float x = a.x + (endValue.x - a.x) * s, y = a.y + (endValue.y - a.y) * s;
                    target.anchoredPosition = snapping ? new Vector2(MathF.Round(x), MathF.Round(y)) : new Vector2(x, y);
                };
            });

        public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
            => new Tweener(target, duration, () =>
            {
                float a = target.color.a;
                return s => { Color c = target.color; c.a = a + (endValue - a) * s; target.color = c; };
            });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => new Tweener(target, duration, () => { float a = target.alpha; return s => target.alpha = a + (endValue - a) * s; });
    }
}
