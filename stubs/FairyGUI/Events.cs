// Stand-in for FairyGUI's event system: EventDispatcher (the owner of named listeners), EventListener
// (Add/Remove/AddCapture/Clear/Call with the no-argument and the EventContext forms) and EventContext.
// There is no input system: an event happens when something calls its listener (a click is onClick.Call()).
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventDispatcher
    {
        Dictionary<string, EventListener> _listeners;

        /// <summary>The listener of an event type, made the first time it is asked for.</summary>
        protected EventListener GetListener(string type)
        {
            if (_listeners == null) _listeners = new Dictionary<string, EventListener>();
            if (!_listeners.TryGetValue(type, out EventListener listener))
            {
                listener = new EventListener(this);
                _listeners[type] = listener;
            }
            return listener;
        }

        public void RemoveEventListeners()
        {
            if (_listeners == null) return;
            foreach (EventListener l in _listeners.Values) l.Clear();
        }
    }

    public class EventContext
    {
        internal bool _stopsPropagation;

        /// <summary>The dispatcher whose listener is being called.</summary>
        public EventDispatcher sender { get; internal set; }
        public object data;

        /// <summary>Events do not bubble here (a listener is called on its own dispatcher only), so stopping is only recorded.</summary>
        public void StopPropagation() { _stopsPropagation = true; }
    }

    public class EventListener
    {
        readonly EventDispatcher _owner;
        readonly List<Delegate> _captures = new List<Delegate>();
        readonly List<Delegate> _callbacks = new List<Delegate>();

        public EventListener(EventDispatcher owner)
        {
            _owner = owner;
        }

        public bool isEmpty => _callbacks.Count == 0 && _captures.Count == 0;

        public void AddCapture(EventCallback1 callback) { Put(_captures, callback); }
        public void RemoveCapture(EventCallback1 callback) { _captures.Remove(callback); }
        public void Add(EventCallback1 callback) { Put(_callbacks, callback); }
        public void Add(EventCallback0 callback) { Put(_callbacks, callback); }
        public void Remove(EventCallback1 callback) { _callbacks.Remove(callback); }
        public void Remove(EventCallback0 callback) { _callbacks.Remove(callback); }

        public void Clear()
        {
            _callbacks.Clear();
            _captures.Clear();
        }

        /// <summary>Calls the capture callbacks, then the others, in the order they were added.</summary>
        public void Call() { Call(null); }

        public void Call(object data)
        {
            if (isEmpty) return;
            EventContext context = new EventContext { sender = _owner, data = data };
            foreach (Delegate d in _captures.ToArray()) Invoke(d, context);
            foreach (Delegate d in _callbacks.ToArray()) Invoke(d, context);
        }

        static void Put(List<Delegate> list, Delegate callback)
        {
            if (callback == null) return;
            list.Remove(callback);
            list.Add(callback);
        }

        static void Invoke(Delegate d, EventContext context)
        {
            if (d is EventCallback1 c1) c1(context);
            else ((EventCallback0)d)();
        }
    }
}
