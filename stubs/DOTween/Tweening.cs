// Stand-in for the DOTween plug-in (DG.Tweening), written from the project's calls. Tweens really
// run over the engine's frames: text is typed out, alpha fades, loops repeat, OnComplete is called.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuart, OutQuad }

    public enum ScrambleMode { None }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;
        bool begun;

        /// <summary>Moves the tween on by dt; true when it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!begun)
            {
                begun = true;
                begin?.Invoke();
            }
            float t = elapsed - delay;
            bool done = duration <= 0 || t >= duration * loops;
            float inLoop = done ? 1f : (t % duration) / duration;
            apply(Eased(inLoop));
            if (done) onComplete?.Invoke();
            return done;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuart: return t * t * t * t;
                default: return -t * (t - 2);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Unlike DOTween, where SetLoops(-1) repeats forever and never completes, any count below
        /// 1 becomes a single run here, so such a tween ends and calls OnComplete.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 1 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>Runs the tweens once a frame from an object kept across scenes.</summary>
    public class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static T Play<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[Tweens]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>Types endValue out over duration; with rich text a tag appears whole.</summary>
        public static Tween DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            Tween t = new Tween { target = target, duration = duration };
            t.apply = p =>
            {
                int n = (int)Math.Round(p * endValue.Length);
                int open = n > 0 ? endValue.LastIndexOf('<', n - 1) : -1;
                if (richTextEnabled && open >= 0 && endValue.IndexOf('>', open) >= n) n = endValue.IndexOf('>', open) + 1;
                target.text = endValue.Substring(0, n);
            };
            return TweenRunner.Play(t);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            Tween t = new Tween { target = target, duration = duration };
            float from = 1f;
            t.begin = () => from = target.color.a;
            t.apply = p =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * p;
                target.color = c;
            };
            return TweenRunner.Play(t);
        }
    }

    /// <summary>The animation component that a prefab may carry; the project only looks it up.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
    }
}
