/*
 * Starts the Flurry SDK when the module initializes and forwards analytics events to it.
 * Initialization builds the SDK session with crash reporting and warning-level logging using the
 * Android token. TrackEvent then sends each event under its first name together with its
 * arguments.
 */
using System.Collections;
using Torrotor.Unity.AssetBundle;
using FlurrySDK;
using UnityEngine;

namespace Modules.Analytics
{
    public class AnalyticsModule : BaseModule, IAnalyticsModule
    {
        public static string flurryAndroidAppToken = "YOUR_FLURRY_ANDROID_API_KEY";
        public static string flurryiOSAppToken = "YOUR_FLURRY_IOS_API_KEY";
        
        private string flurryToken;

        public AnalyticsModule(AssetPath moduleConfigPath) : base(null)
        {
            flurryToken = flurryAndroidAppToken;
        }

        protected override IEnumerator Initialize_Internal()
        {
            StartTracking();
            yield break;
        }
        

        private void StartTracking()
        {
            new Flurry.Builder()
                .WithCrashReporting(true)
                .WithLogEnabled(true)
                .WithLogLevel(Flurry.LogLevel.WARN)
                .Build(flurryToken);
        }

        public void TrackEvent(AnalyticEvent analyticEvent)
        {
            var actionNames = analyticEvent.GetEventNames();

            // An event with no names is dropped, and only the first name is sent even when several
            // are returned.
            if (actionNames.Length == 0)
            {
                return;
            }

            var actionName = actionNames[0];
            // A null argument set is replaced with an empty one, so LogEvent always receives a
            // dictionary.
            var parameters = analyticEvent.Arguments() ?? new System.Collections.Generic.Dictionary<string, string>();

            Debug.Log($"ANALYTICS -- Sending analytic event {actionName} with args: {parameters}");
            
            Flurry.LogEvent(actionName, parameters);
        }
    }
}
