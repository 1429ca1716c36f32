// Stand-in for FairyGUI's Transition: a component's named animation. Nothing is animated on screen: a
// transition lasts its described duration (see UIPackage.cs: <transition name duration> with optional
// <label name time> children), advanced by the frame loop in game time (scaled by timeScale; engine
// time scale ignored when ignoreEngineTimeScale), fires the hooks set on its labels as their time passes,
// and calls the play callback when the last run ends.
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();
    public delegate void TransitionHook();

    public class Transition
    {
        internal static readonly List<Transition> active = new List<Transition>();

        readonly float _duration;
        readonly List<KeyValuePair<string, float>> _labels = new List<KeyValuePair<string, float>>();
        readonly Dictionary<string, TransitionHook> _hooks = new Dictionary<string, TransitionHook>();
        PlayCompleteCallback _onComplete;
        int _totalTimes;
        float _delay;
        float _elapsed;

        public bool playing { get; private set; }
        public float timeScale { get; set; } = 1f;
        public bool ignoreEngineTimeScale { get; set; }
        /// <summary>FairyGUI re-batches every frame while playing when set; nothing is drawn here.</summary>
        public bool invalidateBatchingEveryFrame;

        internal Transition(XML xml)
        {
            _duration = xml.GetAttributeFloat("duration");
            foreach (XML label in xml.Elements("label"))
                _labels.Add(new KeyValuePair<string, float>(label.GetAttribute("name"), label.GetAttributeFloat("time")));
        }

        public void Play() { Play(1, 0, null); }
        public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }

        /// <summary>Plays the transition times times (a negative count loops for ever) after delay seconds.</summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            _totalTimes = times;
            _delay = delay;
            _elapsed = 0f;
            _onComplete = onComplete;
            playing = true;
            active.Add(this);
            if (_delay <= 0) FireHooks(-1f, 0f);
        }

        public void Stop() { Stop(true, false); }

        /// <summary>Stops playing; the callback is called when processCallback is set.</summary>
        public void Stop(bool setToComplete, bool processCallback)
        {
            // setToComplete is ignored here. FairyGUI uses it to apply the transition's final
            // values when stopping.
            if (!playing) return;
            playing = false;
            active.Remove(this);
            PlayCompleteCallback func = _onComplete;
            _onComplete = null;
            if (processCallback) func?.Invoke();
        }

        /// <summary>Calls callback each time the play passes the label's time.</summary>
        public void SetHook(string label, TransitionHook callback)
        {
            // A label the transition lacks is stored without complaint here. FairyGUI logs a
            // warning that the label does not exist.
            if (callback == null) _hooks.Remove(label);
            else _hooks[label] = callback;
        }

        public void ClearHooks() { _hooks.Clear(); }

        public void Dispose()
        {
            if (playing)
            {
                playing = false;
                active.Remove(this);
            }
            _onComplete = null;
            _hooks.Clear();
        }

        internal void Update()
        {
            float dt = (ignoreEngineTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
            if (_delay > 0)
            {
                _delay -= dt;
                if (_delay > 0) return;
                dt = -_delay;
                _delay = 0;
                FireHooks(-1f, 0f);
            }
            float before = _elapsed;
            _elapsed += dt;
            FireHooks(before, Mathf.Min(_elapsed, _duration));
            while (playing && _elapsed >= _duration)
            {
                if (_totalTimes > 0) _totalTimes--;
                if (_totalTimes == 0)
                {
                    playing = false;
                    active.Remove(this);
                    PlayCompleteCallback func = _onComplete;
                    _onComplete = null;
                    func?.Invoke();
                    return;
                }
                if (_duration <= 0) return;
                _elapsed -= _duration;
                FireHooks(-1f, _elapsed);
            }
        }

        /// <summary>Fires the hooks of the labels whose time is in (from, to].</summary>
        void FireHooks(float from, float to)
        {
            foreach (KeyValuePair<string, float> label in _labels)
            {
                if (!playing) return;
                if (label.Value > from && label.Value <= to && _hooks.TryGetValue(label.Key, out TransitionHook hook)) hook();
            }
        }
    }
}
