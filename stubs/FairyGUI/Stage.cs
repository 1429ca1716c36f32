// Stand-in for FairyGUI's Stage, Timers, UIConfig and the engine behaviour that drives them. The frame loop
// is the UnityEngine stand-in's (EngineLoop.RunFrame): the first touch of Stage / GRoot / Timers makes a
// GameObject "Stage" (kept across scene loads) holding a StageEngine, whose Update runs, each frame with
// Time.deltaTime, the timers, the tweens and the playing transitions, and whose LateUpdate calls OnUpdate
// of every component on stage (GRoot's tree, top-down).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public static class UIConfig
    {
        /// <summary>The modal layer's colour.</summary>
        public static Color modalLayerColor = new Color(0f, 0f, 0f, 0.4f);
        /// <summary>Pixels a touch must move before a scroll starts (no touches here: kept for the game's setting).</summary>
        public static int touchScrollSensitivity = 20;
        /// <summary>Pixels a touch must move before a drag starts (no touches here: kept for the game's setting).</summary>
        public static int touchDragSensitivity = 10;
        /// <summary>The font name text fields use when they name none (nothing is drawn: kept for the game's setting).</summary>
        public static string defaultFont = "";
    }

    public class Stage : Container
    {
        static Stage _inst;
        StageEngine _engine;
        GObject _focus;

        public static Stage inst
        {
            get
            {
                if (_inst == null) _inst = new Stage();
                _inst.EnsureEngine();
                return _inst;
            }
        }

        /// <summary>Whether UI sounds are on (GRoot.EnableSound / DisableSound).</summary>
        internal bool soundEnabled { get; set; } = true;

        /// <summary>The object holding the focus; the former holder gets onFocusOut, the new one onFocusIn.</summary>
        public GObject focus
        {
            get => _focus;
            set
            {
                if (_focus == value) return;
                GObject old = _focus;
                _focus = value;
                old?.onFocusOut.Call();
                value?.onFocusIn.Call();
            }
        }

        internal void EnsureEngine()
        {
            if (_engine != null) return;
            GameObject go = new GameObject("Stage");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _engine = go.AddComponent<StageEngine>();
        }
    }

    /// <summary>Drives FairyGUI from the frame loop.</summary>
    public class StageEngine : MonoBehaviour
    {
        /// <summary>Timers, tweens and transitions run as three engines, as in Unity: an exception in one (logged) stops the rest of that one's frame only.</summary>
        void Update()
        {
            Run(() => Timers.inst.Update(Time.deltaTime));
            Run(() => GTween.Update(Time.deltaTime));
            Run(() =>
            {
                foreach (Transition t in Transition.active.ToArray())
                    if (t.playing) t.Update();
            });
        }

        static void Run(Action part)
        {
            try
            {
                part();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        void LateUpdate()
        {
            GRoot.inst.UpdateTree();
        }
    }

    public delegate void TimerCallback(object param);

    public class Timers
    {
        class Anymous_T
        {
            public float interval;
            public int repeat;
            public TimerCallback callback;
            public object param;
            public float elapsed;
            public bool deleted;
        }

        static Timers _inst;
        readonly Dictionary<TimerCallback, Anymous_T> _items = new Dictionary<TimerCallback, Anymous_T>();
        readonly List<Anymous_T> _order = new List<Anymous_T>();

        public static Timers inst
        {
            get
            {
                if (_inst == null) _inst = new Timers();
                Stage.inst.EnsureEngine();
                return _inst;
            }
        }

        /// <summary>Calls callback every interval seconds, repeat times (0 or less: until removed). Adding a callback
        /// already added changes its interval, repeat and param and restarts its count.</summary>
        public void Add(float interval, int repeat, TimerCallback callback) { Add(interval, repeat, callback, null); }

        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            // A null callback is dropped silently here; FairyGUI logs a warning before returning.
            if (callback == null) return;
            if (_items.TryGetValue(callback, out Anymous_T t))
            {
                t.interval = interval;
                t.repeat = repeat;
                t.param = callbackParam;
                t.elapsed = 0;
                t.deleted = false;
                return;
            }
            t = new Anymous_T { interval = interval, repeat = repeat, callback = callback, param = callbackParam };
            _items[callback] = t;
            _order.Add(t);
        }

        /// <summary>Calls callback every frame until removed.</summary>
        public void AddUpdate(TimerCallback callback) { Add(0, 0, callback); }

        public void Remove(TimerCallback callback)
        {
            if (!_items.TryGetValue(callback, out Anymous_T t)) return;
            t.deleted = true;
            _items.Remove(callback);
            _order.Remove(t);
        }

        internal void Update(float dt)
        {
            foreach (Anymous_T t in _order.ToArray())
            {
                if (t.deleted) continue;
                t.elapsed += dt;
                if (t.elapsed < t.interval) continue;
                t.elapsed -= t.interval;
                if (t.interval <= 0 || t.elapsed > t.interval) t.elapsed = 0;
                if (t.repeat > 0)
                {
                    t.repeat--;
                    if (t.repeat == 0) Remove(t.callback);
                }
                // An exception from the callback reaches StageEngine.Run, which logs it and skips
                // the remaining timers for this frame. FairyGUI instead catches it per timer,
                // marks that timer deleted and logs a warning.
                t.callback(t.param);
            }
        }
    }
}
