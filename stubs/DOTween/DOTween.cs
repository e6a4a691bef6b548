// Stand-in for DOTween (DG.Tweening): only what the game calls. Tweens run on scaled game time, once a frame
// after Update; values move linearly to their end value (the ease is accepted, not applied), then OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { InSine, InOutSine, InExpo, InCirc, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public delegate void TweenCallback();

    /// <summary>One running tween: moves its value from start (0) to end (1) over its duration, looping as told.</summary>
    public sealed class Tweener
    {
        internal readonly Object target;
        private readonly float duration;
        private readonly Action<float> apply;
        private readonly float startTime;
        private float elapsed;
        private int loops = 1;
        private LoopType loopType;
        private TweenCallback onComplete;
        internal bool killed;

        internal Tweener(Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            startTime = Time.time;
        }

        /// <summary>
        /// Tweens with no SetEase call also move linearly here, whereas DOTween eases them with its
        /// default ease, OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }

        /// <summary>loops = -1 repeats forever; Yoyo runs every other loop backwards.</summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Moves the tween on by dt; true once it has reached its end (the end value is then set exactly).</summary>
        internal bool Advance(float dt)
        {
            if (startTime == Time.time) return false; // made during this frame: it starts with the next one
            elapsed += dt;
            if (loops > 0 && elapsed >= duration * loops - 1e-5f)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                return true;
            }
            if (duration <= 0f) return false;
            int cycle = (int)Math.Floor(elapsed / duration);
            float part = (elapsed - cycle * duration) / duration;
            apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1f - part : part);
            return false;
        }

        internal void Complete() { onComplete?.Invoke(); }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static bool hooked;

        /// <summary>True while a tween on the target runs (killed and finished ones do not count).</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            // This ignores alsoCheckIfIsPlaying and matches only the target itself, by reference,
            // while DOTween also matches tweens by their id and, with that flag, skips paused
            // ones.
            return tweens.Any(t => !t.killed && ReferenceEquals(t.target, targetOrId));
        }

        internal static Tweener Add(Object target, float duration, Action<float> apply)
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.AfterUpdate += Update;
            }
            var tween = new Tweener(target, duration, apply);
            tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target)
        {
            foreach (Tweener t in tweens.Where(t => ReferenceEquals(t.target, target)).ToList())
            {
                t.killed = true;
                tweens.Remove(t);
            }
        }

        private static void Update(float dt)
        {
            if (dt < 0f)
            {
                foreach (Tweener t in tweens) t.killed = true;
                tweens.Clear();
                return;
            }
            foreach (Tweener t in tweens.ToList())
            {
                if (t.killed) continue;
                if (t.target == null)
                {
                    t.killed = true;
                    tweens.Remove(t);
                    continue;
                }
                if (!t.Advance(dt)) continue;
                t.killed = true;
                tweens.Remove(t);
                t.Complete();
            }
        }
    }

    /// <summary>The DO... shortcuts the game calls on engine objects.</summary>
    public static class DOTweenShortcuts
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, p => target.localScale = Lerp(start, endValue, p));
        }

        public static Tweener DOLocalMoveX(this Transform target, float value, float duration)
        {
            float start = target.localPosition.x;
            return DOTween.Add(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(Lerp(start, value, p), v.y, v.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return DOTween.Add(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(v.x, Lerp(start, endValue, p), v.z);
            });
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            float start = target.position.z;
            return DOTween.Add(target, duration, p =>
            {
                Vector3 v = target.position;
                target.position = new Vector3(v.x, v.y, Lerp(start, endValue, p));
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, duration, mode, endValue, target.rotation, target.eulerAngles, r => target.rotation = r);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, duration, mode, endValue, target.localRotation, target.localEulerAngles, r => target.localRotation = r);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.anchoredPosition;
            return DOTween.Add(target, duration, p => target.anchoredPosition = new Vector2(Lerp(start.x, endValue.x, p), Lerp(start.y, endValue.y, p)));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return DOTween.Add(target, duration, p => target.alpha = Lerp(start, endValue, p));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target, duration, p =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, Lerp(start, endValue, p));
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = target.color;
            return DOTween.Add(target, duration, p => target.color = new Color(Lerp(start.r, endValue.r, p),
                Lerp(start.g, endValue.g, p), Lerp(start.b, endValue.b, p), Lerp(start.a, endValue.a, p)));
        }

        /// <summary>Stops every tween on the target where it is (OnComplete is not called).</summary>
        public static void DOKill(this Component target)
        {
            // Unlike DOTween's DOKill, this has no complete argument that jumps the tweens to
            // their end before they are killed.
            DOTween.Kill(target);
        }

        /// <summary>Fast: the shortest way to the end rotation; FastBeyond360: the euler angles as given, full turns
        /// included; LocalAxisAdd: the angles are added around the object's own axes.</summary>
        private static Tweener Rotate(Transform target, float duration, RotateMode mode, Vector3 endValue,
            Quaternion start, Vector3 startEuler, Action<Quaternion> set)
        {
            Quaternion end = mode == RotateMode.LocalAxisAdd ? start * Quaternion.Euler(endValue) : Quaternion.Euler(endValue);
            return DOTween.Add(target, duration, p =>
            {
                if (p >= 1f) set(end);
                else if (mode == RotateMode.LocalAxisAdd) set(start * Quaternion.Euler(endValue * p));
                else if (mode == RotateMode.FastBeyond360) set(Quaternion.Euler(Lerp(startEuler, endValue, p)));
                else set(Slerp(start, end, p));
            });
        }

        private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1f - t, wb = t;
            if (dot < 0.9995f)
            {
                double angle = Math.Acos(dot);
                double sin = Math.Sin(angle);
                wa = (float)(Math.Sin((1f - t) * angle) / sin);
                wb = (float)(Math.Sin(t * angle) / sin);
            }
            var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        private static float Lerp(float a, float b, float p) { return p >= 1f ? b : a + (b - a) * p; }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p)); }
    }
}
