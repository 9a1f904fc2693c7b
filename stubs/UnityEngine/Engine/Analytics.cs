// Stand-in for Unity's UnityEngine.Analytics (engine not available here): events are logged and kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        /// <summary>
        /// CustomEvent returns nothing here, while Unity's returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
