// Stand-in for DOTween (DG.Tweening): transform tweens, their callbacks and the runner that advances them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Only ToPath exists here, so it is also the default of any OrientType field. DOTween's enum
    /// starts with None and also has look-at options.
    /// </summary>
    public enum OrientType { ToPath }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear exists in this stub; DOTween has many more eases.
    /// </summary>
    public enum Ease { Linear }

    /// <summary>
    /// Only Restart exists here; DOTween also has Yoyo and Incremental loops.
    /// </summary>
    public enum LoopType { Restart }

    /// <summary>Plays linearly over duration, restarting each loop (-1 loops forever).</summary>
    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal bool playing = true;
        internal TweenCallback onComplete;
        internal System.Action<float> apply;

        // Returns true once the tween is done or its target was destroyed.
        internal bool Step(float dt)
        {
            if (target == null)
            {
                return true;
            }
            if (!playing)
            {
                return false;
            }
            elapsed += dt;
            if (loops >= 0 && elapsed >= duration * loops)
            {
                apply(1);
                if (onComplete != null)
                {
                    onComplete();
                }
                return true;
            }
            apply(duration > 0 ? elapsed % duration / duration : 1);
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            DOTweenRunner.Add(this);
        }
    }

    class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.Step(Time.deltaTime))
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = t.localScale;
            return new Tweener(t, duration, f => t.localScale = Vector3.Lerp(from, endValue, f));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = t.localPosition;
            return new Tweener(t, duration, f => t.localPosition = Vector3.Lerp(from, endValue, f));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
