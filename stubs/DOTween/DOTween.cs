// Stand-in for DOTween (DG.Tweening): transform tweens with completion callbacks, run over game
// time (Time.deltaTime) by a persistent "[DOTween]" object, with DOTween's default OutQuad ease.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only DOScale, DOMove and OnComplete exist. Every tween is stepped from the Update of one
    /// hidden object that survives scene loads and is made on first use.
    /// </summary>
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal Action start;
        internal Action<float> update;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTweenComponent.Add(target, duration, () => from = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTweenComponent.Add(target, duration, () => from = target.position,
                t => target.position = Vector3.LerpUnclamped(from, endValue, t));
        }
    }

    /// <summary>
    /// Steps every running tween once a frame; a tween whose target is destroyed is dropped.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action start, Action<float> update)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }

            var tween = new Tweener { target = target, duration = duration, start = start, update = update };
            instance.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }

                if (!tween.started)
                {
                    tween.started = true;
                    tween.start();
                }

                tween.elapsed += Time.deltaTime;
                var t = tween.duration <= 0 ? 1 : Mathf.Clamp01(tween.elapsed / tween.duration);
                tween.update(t * (2 - t));
                if (t >= 1)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
