using System;
using System.Collections.Generic;

namespace SoulEngine
{
    /// <summary>
    /// Named game events. Listeners are kept per owner so an owner can drop all of its own at once.
    /// </summary>
    public static class EventControl
    {
        private class Listener
        {
            public object Owner;
            public string Name;
            public Action Callback;
        }

        private static readonly List<Listener> listeners = new List<Listener>();

        public static void AddListener(object owner, string name, Action callback)
        {
            listeners.Add(new Listener() { Owner = owner, Name = name, Callback = callback });
        }

        public static void RemvoeListener(object owner, string name, Action callback)
        {
            listeners.RemoveAll(item => item.Owner == owner && item.Name == name && item.Callback == callback);
        }

        public static void RemvoeListener(object owner)
        {
            listeners.RemoveAll(item => item.Owner == owner);
        }

        public static void DispatchEvent(string name)
        {
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (Listener item in listeners.ToArray())
            {
                if (item.Name == name)
                {
                    item.Callback();
                }
            }
        }
    }
}
