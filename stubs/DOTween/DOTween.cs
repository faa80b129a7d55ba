// Stand-in for DOTween (DG.Tweening): tweens that really run with the simulated frames, driven by a hidden runner object.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The hidden object whose Update advances every tween (created on demand, DontDestroyOnLoad).</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.RunnerDestroyed(this);
        }
    }
}

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal bool active = true;
        internal bool started;

        internal abstract void Startup();
        internal abstract void Apply(float easedPosition);

        /// <summary>Advances by dt seconds with DOTween's default ease (OutQuad); returns false once the tween is dead.</summary>
        internal bool Advance(float dt)
        {
            if (!active) return false;
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return false;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            float position = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            Apply(position >= 1f ? 1f : 1f - (1f - position) * (1f - position));
            if (position >= 1f) active = false;
            return active;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float easedPosition)
        {
            setter(easedPosition >= 1f ? endValue : lerp(startValue, endValue, easedPosition));
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        }

        /// <summary>
        /// Unlike DOTween, where the float and Color overloads of To are public, here only the int
        /// overload is public; the float and Color ones serve the shortcut extensions below.
        /// </summary>
        internal static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        internal static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, endValue, duration, Color.LerpUnclamped));
        }

        private static Tweener Add(Tweener tween)
        {
            EnsureRunner();
            tweens.Add(tween);
            return tween;
        }

        private static void EnsureRunner()
        {
            if (runner != null) return;
            // A new world (or the runner destroyed): tweens of the old one are dropped.
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        internal static void RunnerDestroyed(DOTweenComponent component)
        {
            if (runner != component) return;
            runner = null;
            tweens.Clear();
        }

        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                bool alive;
                try
                {
                    alive = tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.active = false;
                    alive = false;
                }
                if (!alive) tweens.Remove(tween);
            }
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// DOTween's Kill takes an optional complete flag that first jumps the tween to its end
        /// value; this one takes none and only stops the tween where it is, and Step drops it on
        /// the next frame.
        /// </summary>
        public static void Kill(this Tween t) { t.active = false; }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Tweener tween = DOTween.To(() => target.color, x => target.color = x, endValue, duration);
            tween.target = target;
            return tween;
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            Tweener tween = DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration);
            tween.target = target;
            return tween;
        }
    }
}
