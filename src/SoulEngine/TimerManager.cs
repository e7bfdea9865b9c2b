using System;
using System.Collections.Generic;
using UnityEngine;

namespace SoulEngine
{
    /// <summary>
    /// Delayed calls grouped by key. Several calls may share a key; CancleInvoke drops all of them.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        private class Timer
        {
            public string Key;
            public float Time;
            public Action Action;
        }

        private readonly List<Timer> timers = new List<Timer>();

        public static void Invoke(string key, float time, Action action)
        {
            UnitySingleton<TimerManager>.Instance.timers.Add(new Timer() { Key = key, Time = time, Action = action });
        }

        public static void CancleInvoke(string key)
        {
            // Looks the manager up without making one, as nothing is pending when there is none.
            TimerManager manager = FindObjectOfType<TimerManager>();
            if (manager != null)
            {
                manager.timers.RemoveAll(item => item.Key == key);
            }
        }

        void Update()
        {
            foreach (Timer item in timers.ToArray())
            {
                item.Time -= UnityEngine.Time.deltaTime;
                if (item.Time <= 0 && timers.Remove(item))
                {
                    item.Action();
                }
            }
        }
    }
}
