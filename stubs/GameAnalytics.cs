// Stand-in for the GameAnalytics Unity SDK: events are logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics : MonoBehaviour
    {
        public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics design event " + eventName); }
        public static void NewDesignEvent(string eventName, float value) { Debug.Log("GameAnalytics design event " + eventName + " " + value); }
    }
}
