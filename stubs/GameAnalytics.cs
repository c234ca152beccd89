// Stand-in for the GameAnalytics SDK, which is not reachable here: it prints each event.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start
    }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Console.WriteLine("Analytics: " + progressionStatus + " \"" + progression01 + "\"");
        }
    }
}
