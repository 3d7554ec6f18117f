// Stand-in for Unity Analytics (not here): events are accepted and go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult GameOver(string levelName = null, IDictionary<string, object> eventData = null) => AnalyticsResult.Ok;

        public static AnalyticsResult LevelComplete(int levelIndex, IDictionary<string, object> eventData = null) => AnalyticsResult.Ok;
    }
}
