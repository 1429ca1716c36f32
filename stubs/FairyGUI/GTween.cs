// Stand-in for FairyGUI's tween engine (GTween / GTweener / EaseType): a GObject's TweenMove, TweenFade,
// TweenScale, TweenResize... change its value from the start to the end over the duration, in game time,
// advanced by the frame loop (StageEngine), then call OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Tweeners sit in a static active list that Update walks each step: a tweener first uses up
    /// its delay, carrying any leftover time into elapsed, then sets one property of its GObject to
    /// the start-to-end value, eased by QuadOut (the default) or QuintOut, and at the end it is
    /// flagged killed, calls OnComplete and is dropped. This stub has only those two ease types,
    /// unlike FairyGUI's full EaseType set.
    /// </summary>
    public delegate void GTweenCallback1(GTweener tweener);

    public enum EaseType { QuadOut, QuintOut }

    public enum TweenPropType { X, Y, XY, Scale, ScaleX, Size, Alpha }

    public static class GTween
    {
        internal static readonly List<GTweener> active = new List<GTweener>();

        internal static GTweener To(GObject target, TweenPropType prop, Vector2 start, Vector2 end, float duration)
        {
            GTweener t = new GTweener(target, prop, start, end, duration);
            active.Add(t);
            return t;
        }

        /// <summary>Kills the tweens of a target (completing them first when complete is set).</summary>
        public static void Kill(object target, bool complete = false)
        {
            foreach (GTweener t in active.ToArray())
                if (t.target == target) t.Kill(complete);
        }

        internal static void Update(float dt)
        {
            foreach (GTweener t in active.ToArray())
                if (!t.killed) t.Update(dt);
            active.RemoveAll(t => t.killed);
        }
    }

    public class GTweener
    {
        readonly TweenPropType _prop;
        readonly Vector2 _start;
        readonly Vector2 _end;
        readonly float _duration;
        float _delay;
        float _elapsed;
        EaseType _ease = EaseType.QuadOut;
        GTweenCallback1 _onComplete;

        internal GTweener(GObject target, TweenPropType prop, Vector2 start, Vector2 end, float duration)
        {
            this.target = target;
            _prop = prop;
            _start = start;
            _end = end;
            _duration = duration;
        }

        public GObject target { get; }
        public bool killed { get; private set; }

        public GTweener SetDelay(float value) { _delay = value; return this; }
        public GTweener SetEase(EaseType value) { _ease = value; return this; }
        public GTweener OnComplete(GTweenCallback1 callback) { _onComplete = callback; return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                Apply(1f);
                killed = true;
                CallComplete();
            }
            killed = true;
        }

        internal void Update(float dt)
        {
            if (target.isDisposed) { killed = true; return; }
            if (_delay > 0)
            {
                _delay -= dt;
                if (_delay > 0) return;
                dt = -_delay;
                _delay = 0;
            }
            _elapsed += dt;
            bool done = _elapsed >= _duration;
            Apply(done ? 1f : Ease(_elapsed / _duration));
            if (!done) return;
            killed = true;
            CallComplete();
        }

        void CallComplete()
        {
            _onComplete?.Invoke(this);
        }

        float Ease(float t)
        {
            switch (_ease)
            {
                case EaseType.QuintOut: { float u = 1f - t; return 1f - u * u * u * u * u; }
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        void Apply(float ratio)
        {
            Vector2 v = _start + (_end - _start) * ratio;
            switch (_prop)
            {
                case TweenPropType.X: target.x = v.x; break;
                case TweenPropType.Y: target.y = v.x; break;
                case TweenPropType.XY: target.xy = v; break;
                case TweenPropType.Scale: target.SetScale(v.x, v.y); break;
                case TweenPropType.ScaleX: target.scaleX = v.x; break;
                case TweenPropType.Size: target.SetSize(v.x, v.y); break;
                case TweenPropType.Alpha: target.alpha = v.x; break;
            }
        }
    }
}
