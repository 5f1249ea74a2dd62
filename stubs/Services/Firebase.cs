// Stand-in for Firebase Analytics (Firebase.Analytics): events are only recorded.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Every event logged, in order.</summary>
        public static readonly List<(string name, string parameterName, object parameterValue)> logged =
            new List<(string name, string parameterName, object parameterValue)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            UnityEngine.Engine.Cleared += () => logged.Clear();
        }

        /// <summary>
        /// Only an int overload here; Firebase also takes long, double and string.
        /// </summary>
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            logged.Add((name, parameterName, parameterValue));
        }
    }
}
