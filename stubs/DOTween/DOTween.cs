// Stand-in for DOTween (namespace DG.Tweening), the tween engine: DOTween.To tweens a value through a
// getter / setter, DOTween.Sequence() lines tweens and callbacks up on a timeline (Append, Join,
// AppendCallback, AppendInterval), with eases, loops and OnUpdate / OnComplete callbacks.
// Tweens advance with the frame loop: a DontDestroyOnLoad GameObject holding DOTweenComponent, made at the
// first tween, moves every playing tween by Time.deltaTime.
// A tween starts on the frame loop's next update after it is made and reads its start value then.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only OutQuad and InExpo exist in this stub, while DOTween's Ease also has Linear, the Sine,
    /// Cubic, Elastic and Bounce families and more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InExpo,
    }

    public static class DOTween
    {
        /// <summary>The ease a Tweener gets unless SetEase says otherwise.</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static readonly List<Tween> playing = new List<Tween>();
        static DOTweenComponent _component;

        internal static void Add(Tween t)
        {
            if (_component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _component = go.AddComponent<DOTweenComponent>();
            }
            playing.Add(t);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t));
        }

        static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            Tweener<T> t = new Tweener<T>(getter, setter, endValue, duration, lerp);
            Add(t);
            return t;
        }

        /// <summary>Kills every tween whose target (SetTarget) is the given object.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in playing.ToArray())
            {
                if (t.active && Equals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Each tween moves by plain Time.deltaTime in Update, while DOTween also applies
        /// DOTween.timeScale and each tween's timeScale, and offers other update types through
        /// SetUpdate; this stub has none of these.
        /// </summary>
        internal static void Update()
        {
            foreach (Tween t in playing.ToArray())
            {
                if (!t.active || t.owner != null) continue;
                t.Advance(Time.deltaTime);
            }
            playing.RemoveAll(t => !t.active || t.owner != null);
        }
    }

    /// <summary>The frame loop's hook: moves every playing tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }

    public abstract class Tween
    {
        internal bool active = true;
        internal Sequence owner;
        internal int loops = 1;
        internal int completedLoops;
        internal float position;
        internal bool started;
        internal bool completed;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        public object target;

        /// <summary>One loop's length, in seconds.</summary>
        internal abstract float LoopDuration { get; }

        /// <summary>Puts the tween at this point of one loop (0 .. LoopDuration).</summary>
        internal abstract void Evaluate(float loopPosition);

        /// <summary>Back to the start of a loop (a Sequence re-arms its callbacks).</summary>
        internal virtual void RestartLoop() { }

        public float Duration()
        {
            if (loops < 0) return float.PositiveInfinity;
            return LoopDuration * loops;
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed)
            {
                if (loops > 0) completedLoops = loops - 1;
                Advance(float.PositiveInfinity);
            }
            active = false;
        }

        /// <summary>Moves the tween on by dt seconds: evaluates it, runs OnUpdate,
        /// goes round its loops and runs OnComplete at the end of the last one.</summary>
        internal void Advance(float dt)
        {
            if (!active || completed) return;
            started = true;
            float length = LoopDuration;
            position += dt;
            while (true)
            {
                if (position < length)
                {
                    Evaluate(position);
                    onUpdate?.Invoke();
                    return;
                }
                Evaluate(length);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    completed = true;
                    onUpdate?.Invoke();
                    onComplete?.Invoke();
                    // A finished top-level tween is always dropped, as DOTween does by default;
                    // SetAutoKill(false), which keeps a tween alive for replay in DOTween, does
                    // not exist in this stub.
                    if (owner == null) active = false;
                    return;
                }
                position = length > 0 ? position - length : 0;
                RestartLoop();
                if (length <= 0 || float.IsInfinity(position)) { onUpdate?.Invoke(); return; }
            }
        }

        /// <summary>A Sequence puts its nested tween at this point of the tween's own timeline (loops included).</summary>
        internal void GotoFromOwner(float time)
        {
            if (completed) return;
            float advance = time - (completedLoops * LoopDuration + position);
            if (advance > 0 || !started) Advance(Math.Max(0, advance));
        }

        /// <summary>A Sequence starting a new loop puts its nested tweens back at their start.</summary>
        internal void RewindFromOwner()
        {
            completedLoops = 0;
            position = 0;
            completed = false;
            if (started) Evaluate(0);
            RestartLoop();
        }
    }

    public abstract class Tweener : Tween
    {
        internal Ease ease = DOTween.defaultEaseType;
    }

    sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> _getter;
        readonly DOSetter<T> _setter;
        readonly T _endValue;
        readonly float _duration;
        readonly Func<T, T, float, T> _lerp;
        T _startValue;
        bool _hasStartValue;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
            _lerp = lerp;
        }

        internal override float LoopDuration => _duration;

        internal override void Evaluate(float loopPosition)
        {
            if (!_hasStartValue)
            {
                _startValue = _getter();
                _hasStartValue = true;
            }
            float t = _duration <= 0 ? 1f : Math.Min(1f, loopPosition / _duration);
            _setter(_lerp(_startValue, _endValue, EaseMath.Evaluate(ease, t)));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> _items = new List<Item>();
        float _duration;
        float _lastTweenInsertTime;

        internal Sequence() { }

        internal override float LoopDuration => _duration;

        internal void AddTween(float time, Tween t)
        {
            if (t.owner == null) DOTween.playing.Remove(t);
            t.owner = this;
            _items.Add(new Item { time = time, tween = t });
            _duration = Math.Max(_duration, time + t.Duration());
        }

        internal void AddCallback(float time, TweenCallback callback)
        {
            _items.Add(new Item { time = time, callback = callback });
            _duration = Math.Max(_duration, time);
        }

        internal void AppendTween(Tween t)
        {
            _lastTweenInsertTime = _duration;
            AddTween(_duration, t);
        }

        internal void JoinTween(Tween t)
        {
            AddTween(_lastTweenInsertTime, t);
        }

        internal void AddInterval(float interval)
        {
            _duration += interval;
        }

        internal override void Evaluate(float loopPosition)
        {
            bool atEnd = loopPosition >= _duration;
            foreach (Item item in _items.ToArray())
            {
                if (loopPosition < item.time) continue;
                if (item.callback != null)
                {
                    if (item.fired) continue;
                    item.fired = true;
                    item.callback();
                }
                else
                {
                    item.tween.GotoFromOwner(atEnd ? float.PositiveInfinity : loopPosition - item.time);
                }
            }
        }

        internal override void RestartLoop()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Item item = _items[i];
                item.fired = false;
                if (item.tween != null) item.tween.RewindFromOwner();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.AppendTween(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.JoinTween(t); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(s.LoopDuration, callback); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        /// <summary>
        /// Every loop here restarts from the start value, the same as DOTween's default
        /// LoopType.Restart; the overload taking a LoopType (Yoyo, Incremental) does not exist in
        /// this stub.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        /// <summary>
        /// This stub allows an ease only on a Tweener, while DOTween's SetEase also accepts a
        /// Sequence.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.ease = ease; return t; }
    }

    static class EaseMath
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                default: return -t * (t - 2f);
            }
        }
    }
}
