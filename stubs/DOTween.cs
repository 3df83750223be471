// Stand-in for DOTween: tweens and sequences that move their value linearly each frame.
// Written from what the game's scripts call; it is not DOTween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action begin;
        internal Action<float> apply;
        internal bool begun, finished;
        private Action onComplete;

        /// <summary>Puts the tween at that time since its start; it takes its start value the first time.</summary>
        internal virtual void Goto(float time)
        {
            if (!begun) { begun = true; begin?.Invoke(); }
            elapsed = time;
            float cycles = duration > 0 ? time / duration : 1;
            finished = loops >= 0 && cycles >= loops;
            int n = finished ? loops - 1 : (int)cycles;
            float p = finished ? 1 : cycles - n;
            apply?.Invoke(loopType == LoopType.Yoyo && n % 2 == 1 ? 1 - p : p);
        }

        internal void Complete() => onComplete?.Invoke();

        public Tween SetLoops(int count, LoopType type)
        {
            loops = count;
            loopType = type;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// The complete argument is ignored here: the tween is only dropped from the update list
        /// and its OnComplete never runs, whereas DOTween's Kill(true) first sends the tween to its
        /// end and fires its completion callback.
        /// </summary>
        public void Kill(bool complete = false) => DOTween.tweens.Remove(this);
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add((duration, tween));
            duration += tween.duration * Math.Max(tween.loops, 1);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Goto(float time)
        {
            elapsed = time;
            finished = time >= duration;
            foreach (var (at, tween) in items)
                if (time >= at && !tween.finished) tween.Goto(Math.Min(time - at, tween.duration));
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0;
            // Progress reaches the setter unchanged, so every tween here is linear, whereas
            // DOTween's default ease is OutQuad unless another ease or default is set.
            var tween = new Tweener { duration = duration, begin = () => start = getter(), apply = p => setter(start + (endValue - start) * p) };
            tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            tweens.Add(sequence);
            return sequence;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (!tweens.Contains(tween)) continue;
                tween.Goto(tween.elapsed + deltaTime);
                if (!tween.finished) continue;
                tweens.Remove(tween);
                tween.Complete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = default;
            var tween = new Tweener
            {
                duration = duration,
                begin = () => start = target.localScale,
                apply = p => target.localScale = Vector3.Lerp(start, Vector3.one * endValue, p),
            };
            DOTween.tweens.Add(tween);
            return tween;
        }
    }
}
