// Stand-in for the Umeng analytics SDK (Umeng.Analytics): prints each event instead of sending it.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void Start()
        {
            Console.WriteLine("[Umeng] start");
        }

        public static void Event(string eventId)
        {
            Console.WriteLine("[Umeng] event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Console.WriteLine("[Umeng] event " + eventId + " = " + label);
        }
    }
}
