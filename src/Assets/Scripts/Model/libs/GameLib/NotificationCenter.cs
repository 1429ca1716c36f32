/*
 * Maps each notification name to an ordered list of observers, each a target plus a callback, and
 * delivers Post calls synchronously in registration order. Register appends unless the same
 * target/callback pair is already there. RemoveRegister deletes entries, marks them removed and
 * drops names whose lists become empty. Post iterates a snapshot and skips entries marked removed
 * during delivery, so callbacks can register or unregister while a post is running without
 * disturbing its loop.
 */
using System;
using System.Collections.Generic;

namespace GameLib.NotificationCenter
{
    /// <summary>
    /// 通知中心：按通知名注册观察者，发送时依注册顺序同步回调
    /// </summary>
    public class NotificationCenter
    {
        private class Observer
        {
            public object target;
            public Action<NotificationMessage> callback;
            /// <summary>
            /// Set when the entry is unregistered, so a Post already iterating a snapshot that
            /// still holds the entry skips it.
            /// </summary>
            public bool removed;
        }

        private static NotificationCenter _default;

        /// <summary>
        /// 全局通知中心
        /// </summary>
        public static NotificationCenter Default
        {
            get
            {
                // The instance is created lazily on first access, without locking.
                if (_default == null)
                {
                    _default = new NotificationCenter();
                }
                return _default;
            }
        }

        private readonly Dictionary<string, List<Observer>> _observers = new Dictionary<string, List<Observer>>();

        /// <summary>
        /// 注册通知，同一观察者的同一回调只注册一次
        /// </summary>
        public void Register(string name, object target, Action<NotificationMessage> callback)
        {
            if (name == null || callback == null)
            {
                return;
            }
            List<Observer> list;
            if (!_observers.TryGetValue(name, out list))
            {
                list = new List<Observer>();
                _observers[name] = list;
            }
            foreach (Observer observer in list)
            {
                // Targets are compared with Equals and callbacks with delegate equality, so the
                // same method on the same instance counts as a duplicate even when wrapped in a
                // new delegate object; a null target matches only a null target.
                if (Equals(observer.target, target) && observer.callback == callback)
                {
                    return;
                }
            }
            list.Add(new Observer { target = target, callback = callback });
        }

        /// <summary>
        /// 移除观察者在该通知上的注册；callback 为空时移除它在该通知上的所有回调
        /// </summary>
        public void RemoveRegister(string name, object target, Action<NotificationMessage> callback = null)
        {
            List<Observer> list;
            if (name == null || !_observers.TryGetValue(name, out list))
            {
                return;
            }
            // A null target matches only entries registered with a null target.
            list.RemoveAll(observer =>
            {
                bool match = Equals(observer.target, target) && (callback == null || observer.callback == callback);
                if (match)
                {
                    observer.removed = true;
                }
                return match;
            });
            // Names left with no observers are removed from the map.
            if (list.Count == 0)
            {
                _observers.Remove(name);
            }
        }

        /// <summary>
        /// 移除观察者在所有通知上的注册
        /// </summary>
        public void RemoveRegister(object target)
        {
            // Keys are copied first because the inner call can remove names from the dictionary
            // during the loop.
            foreach (string name in new List<string>(_observers.Keys))
            {
                RemoveRegister(name, target);
            }
        }

        /// <summary>
        /// 发送通知：依注册顺序回调，回调中移除的观察者不再收到本次通知
        /// </summary>
        public void Post(string name, object source = null, object userInfo = null, bool log = false)
        {
            List<Observer> list;
            if (name == null || !_observers.TryGetValue(name, out list))
            {
                return;
            }
            NotificationMessage message = new NotificationMessage(name, source, userInfo);
            // ToArray takes a snapshot: observers added by a callback wait for the next Post, and
            // those removed are skipped through their removed flag. An exception from a callback
            // stops delivery to the observers after it.
            foreach (Observer observer in list.ToArray())
            {
                if (!observer.removed)
                {
                    observer.callback(message);
                }
            }
        }
    }
}
