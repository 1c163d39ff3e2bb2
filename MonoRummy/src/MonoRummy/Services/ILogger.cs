/*
 * Declares the logging contract: exception reports with an optional tag, analytics hits and
 * events, text written to a file under a tag, and the app version.
 */
using System;
using System.Collections.Generic;

namespace MonoRummy.Services
{
    public interface ILogger
    {
        void ReportException(Exception ex, string tag = "Logger Exception");
        void DispatchGoogleHits(string UserName, string appKey, string eventName);
        void WriteToFile(string tagName, string text);
        string GetAppVersion();
        void RegisterFirebaseEvent(string eventName, Dictionary<string, string> eventParams);
    }
}
