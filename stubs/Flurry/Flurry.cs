// Stand-in for the Flurry analytics SDK (FlurrySDK): events are written as log lines, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FlurrySDK
{
    public class Flurry
    {
        public enum LogLevel { WARN = 5 }

        public enum EventRecordStatus
        {
            FlurryEventRecorded,
        }

        public class Builder
        {
            private bool crashReporting = true;
            private bool logEnabled;
            private LogLevel logLevel = LogLevel.WARN;

            public Builder WithCrashReporting(bool crashReporting)
            {
                this.crashReporting = crashReporting;
                return this;
            }

            public Builder WithLogEnabled(bool enableLog)
            {
                logEnabled = enableLog;
                return this;
            }

            public Builder WithLogLevel(LogLevel logLevel)
            {
                this.logLevel = logLevel;
                return this;
            }

            /// <summary>
            /// Unlike the Flurry SDK, whose Build starts the analytics session with these options,
            /// this only keeps the key; the crash-reporting and log settings are never read.
            /// </summary>
            public void Build(string apiKey)
            {
                ApiKey = apiKey;
            }
        }

        /// <summary>The key the session was started with (null before Build).</summary>
        public static string ApiKey { get; private set; }

        /// <summary>Writes <c>[flurry] event {k=v, ...}</c>.</summary>
        public static EventRecordStatus LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            string args = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[flurry] " + eventId + " {" + args + "}");
            return EventRecordStatus.FlurryEventRecorded;
        }
    }
}
