// Stand-in for the Umeng analytics SDK: nothing is sent; each event is logged while logging is enabled.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        static bool logEnabled;

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }

        public static void SetLogEnabled(bool value) { logEnabled = value; }

        public static void Event(string eventId) { Event(eventId, null); }

        public static void Event(string eventId, string label)
        {
            if (logEnabled) Debug.Log("Analytics: " + eventId + (label == null ? "" : " " + label));
        }
    }
}
