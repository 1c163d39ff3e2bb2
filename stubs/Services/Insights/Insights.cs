// Stand-in for Xamarin.Insights: never initialized by the app, so reports are only recorded.
using System;
using System.Collections.Generic;

namespace Xamarin
{
    public static class Insights
    {
        public enum Severity
        {
            Warning,
            Error,
            Critical,
        }

        public static bool IsInitialized { get { return false; } }

        public static List<string> Reports { get; } = new List<string>();

        public static void Report(Exception exception, Severity warningLevel)
        {
            lock (Reports)
                Reports.Add(warningLevel + ": " + exception);
        }
    }
}
