// Small working replacement of the DOTween library (DG.Tweening): only the members GameManager calls.
// Tweens run on the stand-in engine's frames, from an object of their own in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { FastBeyond360 = 1 }

    public enum Ease { Linear = 1 }

    public class Tweener
    {
        // Takes the start value as the tween starts and gives the setter for a progress of 0 to 1.
        readonly Func<Tweener, Action<float>> _begin;
        readonly float _duration;
        Action<float> _set;
        Action _onStart, _onComplete;
        float _delay, _elapsed;
        int _loops = 1;
        internal bool relative, done;

        internal Tweener(float duration, Func<Tweener, Action<float>> begin)
        {
            _duration = duration;
            _begin = begin;
            TweenRunner.Add(this);
        }

        public Tweener SetRelative(bool isRelative = true)
        {
            relative = isRelative;
            return this;
        }

        // Linear is the only ease.
        public Tweener SetEase(Ease ease) => this;

        // -1 loops for ever; each loop restarts from the start value.
        public Tweener SetLoops(int loops)
        {
            _loops = loops;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            _delay = delay;
            return this;
        }

        public Tweener OnStart(Action action)
        {
            _onStart = action;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        internal void Step(float deltaTime)
        {
            if (_delay > 0)
            {
                _delay -= deltaTime;
                if (_delay > 0) return;
                deltaTime = -_delay;
            }
            if (_set == null)
            {
                _set = _begin(this);
                _onStart?.Invoke();
            }
            _elapsed += deltaTime;
            while (!done && _elapsed >= _duration)
            {
                _set(1);
                _elapsed -= _duration;
                done = _loops > 0 && --_loops == 0;
            }
            if (done) _onComplete?.Invoke();
            else _set(_elapsed / _duration);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner _runner;
        readonly List<Tweener> _tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (!_runner) _runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            _runner._tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in _tweens.ToArray()) tween.Step(Time.deltaTime);
            _tweens.RemoveAll(t => t.done);
        }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random _random = new System.Random();

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        // Moves by what it has not moved yet, so blendable moves on one transform add up.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(duration, tween =>
            {
                var moved = Vector3.zero;
                return p =>
                {
                    target.position += byValue * p - moved;
                    moved = byValue * p;
                };
            });
        }

        // Vibrato, randomness and snapping are left out: a random offset each frame, back where it began at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return new Tweener(duration, tween =>
            {
                var from = target.localPosition;
                return p => target.localPosition = p >= 1 ? from : from + new Vector3(Shake(), Shake(), Shake()) * strength * (fadeOut ? 1 - p : 1);
            });
        }

        static float Shake() => (float)(_random.NextDouble() * 2 - 1);

        static Tweener To(float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return new Tweener(duration, tween =>
            {
                var from = get();
                var to = tween.relative ? from + endValue : endValue;
                return p => set(from + (to - from) * p);
            });
        }
    }
}
