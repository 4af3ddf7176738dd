// Stand-in for DOTween (DG.Tweening): the tweens the game starts, with From, SetEase, SetDelay,
// SetLoops and OnComplete. A hidden object kept across scene loads advances them every frame in
// scaled time; a tween stops when its target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these five of DOTween's ease types exist here, with OutQuad as the default, as in
    /// DOTween.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, from;
        internal Action begin, swapForFrom;
        internal Action<float> apply;
        internal Action<object> setFrom;

        /// <summary>Jumps to the end and runs OnComplete; endless loops are left alone.</summary>
        internal void Complete()
        {
            if (loops < 0) return;
            if (!started) { started = true; begin(); }
            apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
            DOTween.s_tweens.Remove(this);
            if (onComplete != null) Engine.Guard(() => onComplete());
        }

        /// <summary>Advances by dt; false once it has finished.</summary>
        internal bool Tick(float dt)
        {
            if (target is UnityEngine.Object o && o == null) return false;
            elapsed += dt;
            if (elapsed < delay) return true;
            if (!started) { started = true; begin(); }
            float t = elapsed - delay;
            if (loops >= 0 && t >= duration * loops) { Complete(); return false; }
            int cycle = duration <= 0 ? 0 : (int)(t / duration);
            float p = duration <= 0 ? 1 : (t - cycle * duration) / duration;
            apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - p : p);
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static List<Tween> s_tweens = new List<Tween>();
        static GameObject s_driver;

        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in s_tweens.ToList())
                    if (s_tweens.Contains(t) && !t.Tick(Time.deltaTime)) s_tweens.Remove(t);
            }
        }

        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            if (s_driver == null)
            {
                // A new engine (a fresh start) gets a fresh list.
                s_tweens.Clear();
                s_driver = new GameObject("[DOTween]");
                s_driver.AddComponent<Driver>();
                UnityEngine.Object.DontDestroyOnLoad(s_driver);
            }
            T start = default;
            var tw = new Tweener { target = target, duration = duration };
            tw.begin = () => { if (!tw.from) start = get(); };
            tw.apply = p => set(lerp(start, end, Eval(tw.ease, p)));
            tw.swapForFrom = () => { start = end; end = get(); set(start); };
            tw.setFrom = v => { start = (T)v; set(start); };
            s_tweens.Add(tw);
            return tw;
        }

        static float Eval(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * (float)Math.Pow(t - 1, 3) + s * (float)Math.Pow(t - 1, 2);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Sends the target's tweens to their end and runs their OnComplete.</summary>
        public static int Complete(object targetOrId)
        {
            var list = s_tweens.Where(t => ReferenceEquals(t.target, targetOrId) && t.loops >= 0).ToList();
            foreach (Tween t in list) t.Complete();
            return list.Count;
        }

        /// <summary>Stops the target's tweens where they are.</summary>
        public static int Kill(object targetOrId)
        {
            // Only the tween's target is matched, by reference, whereas DOTween also matches ids
            // set with SetId, which this stub lacks.
            return s_tweens.RemoveAll(t => ReferenceEquals(t.target, targetOrId));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Goes from the given value to the current one, which is set at once to the given value.</summary>
        public static T From<T>(this T t) where T : Tweener { t.from = true; t.swapForFrom(); return t; }
        /// <summary>For a fade: goes from the given alpha, set at once, to the tween's end value.</summary>
        public static Tweener From(this Tweener t, float fromAlphaValue) { t.from = true; t.setFrom(fromAlphaValue); return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => Vector3.LerpUnclamped(a, b, p);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);

        /// <summary>
        /// The snapping argument is ignored, whereas DOTween would round the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(target, () => target.position, v => target.position = v, endValue, duration, Lerp);

        /// <summary>
        /// Vibrato, randomness and snapping are ignored, though DOTween uses them to shape the
        /// shake. Here each frame gets a fresh random offset in x and y only, scaled by strength
        /// and, with fadeOut, by the time left.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 origin = default;
            Tweener tw = DOTween.To(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration, (a, b, p) => a);
            tw.ease = Ease.Linear;
            tw.begin = () => origin = target.localPosition;
            tw.apply = p => target.localPosition = p >= 1 ? origin
                : origin + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * strength * (fadeOut ? 1 - p : 1);
            return tw;
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration) =>
            DOTween.To(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, Color.Lerp);

        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
