// Stand-in for DOTween (DG.Tweening): a small working tween library. Tweens advance once a frame
// with the engine stand-in's time; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuad,
        InOutSine,
        OutQuint,
        InOutQuint
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        internal Action<float> apply;
        internal float duration;
        internal UnityEngine.Object target;
        float elapsed;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        LoopType loopType;
        TweenCallback onUpdate, onComplete;

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Advances by dt; true once the tween is finished (loops -1 never finishes).</summary>
        internal bool Step(float dt)
        {
            if (!ReferenceEquals(target, null) && target == null) return true;
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= duration * loops;
            float cycles = duration > 0 ? elapsed / duration : 1;
            int cycle = done ? Math.Max(loops, 1) - 1 : (int)cycles;
            float t = done ? 1 : cycles - cycle;
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) t = 1 - t;
            Host.Run(() =>
            {
                apply(Eased(t));
                onUpdate?.Invoke();
                if (done) onComplete?.Invoke();
            });
            return done;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutSine: return (1 - (float)Math.Cos(Math.PI * t)) / 2;
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
                default: return t < 0.5f ? 16 * (float)Math.Pow(t, 5) : 1 - 16 * (float)Math.Pow(1 - t, 5);
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        internal static Tween Add(float duration, Action<float> apply, UnityEngine.Object target = null)
        {
            var tween = new Tween { duration = duration, apply = apply, target = target };
            tweens.Add(tween);
            return tween;
        }

        internal static float Lerp(float from, float to, float t) => from + (to - from) * t;

        internal static Tween Float(float from, float endValue, float duration, Action<float> setter, UnityEngine.Object target = null) =>
            Add(duration, t => setter(Lerp(from, endValue, t)), target);

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Float(getter(), endValue, duration, value => setter(value));

        /// <summary>Reveals the end text from its start, writing over the start text.</summary>
        public static Tween To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            string from = getter();
            return Add(duration, t =>
            {
                int shown = (int)Math.Round(endValue.Length * t);
                setter(endValue.Substring(0, shown) + (shown < from.Length ? from.Substring(shown) : ""));
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.Float(target.position.y, endValue, duration, y => target.position = new Vector3(target.position.x, y, target.position.z), target);

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion from = target.rotation;
            return DOTween.Add(duration, t => target.rotation = Quaternion.Lerp(from, endValue, t), target);
        }

        // Parents do not rotate in the engine stand-in, so local and world rotation are one.
        public static Tween DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) => target.DORotateQuaternion(endValue, duration);

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector3 from = target.sizeDelta;
            return DOTween.Add(duration, t => target.sizeDelta = Vector3.Lerp(from, endValue, t), target);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.Add(duration, t => target.color = Color.Lerp(from, endValue, t), target);
        }

        public static Tween DOFontSize(this TextMeshProUGUI target, float endValue, float duration) =>
            DOTween.Float(target.fontSize, endValue, duration, value => target.fontSize = value, target);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Float(target.alpha, endValue, duration, value => target.alpha = value, target);

        public static Tween DOValue(this Slider target, float endValue, float duration) =>
            DOTween.Float(target.value, endValue, duration, value => target.value = value, target);

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration) =>
            DOTween.Float(target.fieldOfView, endValue, duration, value => target.fieldOfView = value, target);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    // The namespace that DialogueDirector imports; nothing in it is called.
    public struct NoOptions
    {
    }
}
