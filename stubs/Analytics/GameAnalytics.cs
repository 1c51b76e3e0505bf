// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): prints each design event once started; nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics : MonoBehaviour
    {
        static bool started;

        public void CustomAwake()
        {
            started = true;
            Debug.Log("GameAnalytics: started");
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log(started ? "GameAnalytics: design " + eventName : "GameAnalytics: not started, design event refused: " + eventName);
        }
    }
}
