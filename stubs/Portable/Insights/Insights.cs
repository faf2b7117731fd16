// Stands in for Xamarin.Insights (crash reporting and analytics): it records what the app
// reports and tracks, in memory, and sends nothing.
using System;
using System.Collections.Generic;

namespace Xamarin
{
    public enum ReportSeverity
    {
        Error
    }

    public static class Insights
    {
        public static bool IsInitialized { get; set; }

        public static string ApiKey { get; private set; }

        public static List<KeyValuePair<Exception, ReportSeverity>> Reports { get; } = new List<KeyValuePair<Exception, ReportSeverity>>();

        public static List<KeyValuePair<string, Dictionary<string, string>>> Tracked { get; } = new List<KeyValuePair<string, Dictionary<string, string>>>();

        /// <summary>appContext is the platform's application context (Android: Application.Context).</summary>
        public static void Initialize(string apiKey, object appContext)
        {
            ApiKey = apiKey;
            IsInitialized = true;
        }

        public static void Report(Exception exception, ReportSeverity severity)
        {
            lock (Reports)
                Reports.Add(new KeyValuePair<Exception, ReportSeverity>(exception, severity));
        }

        public static void Track(string trackIdentifier, Dictionary<string, string> table)
        {
            lock (Tracked)
                Tracked.Add(new KeyValuePair<string, Dictionary<string, string>>(trackIdentifier, table));
        }
    }
}
