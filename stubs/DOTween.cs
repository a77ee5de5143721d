// Stand-in for DOTween (DG.Tweening), not DOTween's code: the shortcuts that src/ calls, eased out
// and ended on the target, advanced each frame by Time.deltaTime by a runner object in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween : CustomYieldInstruction
    {
        internal Component target;
        internal Action<float> apply;
        internal float duration, elapsed;

        public override bool keepWaiting => elapsed < duration;

        public CustomYieldInstruction WaitForCompletion() => this;
    }

    public static class ShortcutExtensions
    {
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.eulerAngles;
            static float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;
            var turn = new Vector3(Turn(start.x, endValue.x), Turn(start.y, endValue.y), Turn(start.z, endValue.z));
            return Play(target, duration, p => target.rotation = Quaternion.Euler(start.x + turn.x * p, start.y + turn.y * p, start.z + turn.z * p));
        }

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration)
        {
            float start = target.fieldOfView;
            return Play(target, duration, p => target.fieldOfView = start + (endValue - start) * p);
        }

        /// <summary>Removes the target's tweens where they stand, without ending them.</summary>
        public static void DOKill(this Component target) => TweenRunner.Current().tweens.RemoveAll(t => t.target == target);

        static Tween Play(Component target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            TweenRunner.Current().tweens.Add(tween);
            return tween;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner _current;
        internal readonly List<Tween> tweens = new();

        internal static TweenRunner Current()
        {
            if (_current == null || !_current.gameObject.activeInHierarchy)
                _current = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            return _current;
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed = Math.Min(tween.elapsed + Time.deltaTime, tween.duration);
                float p = tween.keepWaiting ? tween.elapsed / tween.duration : 1f;
                tween.apply(1f - (1f - p) * (1f - p));
                if (!tween.keepWaiting)
                    tweens.Remove(tween);
            }
        }
    }
}
