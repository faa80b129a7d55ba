/*
 * Concrete analytics events. Each one overrides GetEventNames with one fixed name and, where it
 * carries data, overrides Arguments with a string dictionary built from values captured in its
 * constructor. Ints and floats are converted to strings, and the game-completed event buckets its
 * times into 15-second steps.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.Analytics
{
    public class AnalyticsStartEvent : AnalyticEvent
    {
        public override string[] GetEventNames()
        {
            return new string[] {"start"};
        }
    }

    public class AnalyticsBriefingSkippedEvent : AnalyticEvent
    {
        public override string[] GetEventNames()
        {
            return new string[] {"briefing_skipped"};
        }
    }

    public class AnalyticsBriefingContinueEvent : AnalyticEvent
    {
        public override string[] GetEventNames()
        {
            return new string[] {"briefing_continue"};
        }
    }

    public class AnalyticsMilestoneReachedEvent : AnalyticEvent
    {
        private readonly string aircraftYear;
        private readonly string aircraftName;

        public AnalyticsMilestoneReachedEvent(string aircraftYear, string aircraftName)
        {
            this.aircraftYear = aircraftYear;
            this.aircraftName = aircraftName;
        }

        public override Dictionary<string, string> Arguments()
        {
            // Sends one argument that joins year and name with an underscore: year "1950" and name
            // "Jet" give milestones = 1950_Jet.
            return new Dictionary<string, string>()
            {
                {"milestones", aircraftYear + "_" + aircraftName}
            };
        }

        public override string[] GetEventNames()
        {
            return new string[] {"milestone_reached"};
        }
    }

    public class AnalyticsMilestoneTimeEvent : AnalyticEvent
    {
        private readonly string aircraftYear;
        private readonly string aircraftName;
        private readonly float seconds;

        public AnalyticsMilestoneTimeEvent(string aircraftYear, string aircraftName, float seconds)
        {
            this.aircraftYear = aircraftYear;
            this.aircraftName = aircraftName;
            this.seconds = seconds;
        }

        public override Dictionary<string, string> Arguments()
        {
            // Unlike the milestone-reached event, the joined year_name becomes the argument key
            // and the seconds become the value, for example {"1950_Jet": "42"}.
            var aircraftParamName = aircraftYear + "_" + aircraftName;
            return new Dictionary<string, string>()
            {
                {aircraftParamName, seconds.ToString()}
            };
        }

        public override string[] GetEventNames()
        {
            return new string[] {"milestone_time"};
        }
    }

    public class AnalyticsGameCompletedEvent : AnalyticEvent
    {
        private readonly int totalScore;
        private readonly int distanceScore;
        private readonly int takeOffScore;
        private readonly int landingScore;
        /// <summary>
        /// Stored already rounded to a multiple of 15 seconds; see the constructor.
        /// </summary>
        private readonly int timeLeft;
        /// <summary>
        /// Session length in whole seconds, rounded to a multiple of 15.
        /// </summary>
        private readonly int sessionTime;
        private readonly string milestoneReached;


        public AnalyticsGameCompletedEvent(int totalScore, int takeOffScore, int landingScore, float timeLeft,
            long sessionTime, string milestoneReached)
        {
            this.totalScore = totalScore;
            this.takeOffScore = takeOffScore;
            this.landingScore = landingScore;
            this.milestoneReached = milestoneReached;

            // Mathf.Round picks the nearest count of 15-second steps, and the int cast comes
            // before the multiply: 37.4 / 15 = 2.49 rounds to 2, giving 30.
            this.timeLeft = (int) Mathf.Round(timeLeft / 15) * 15;

            // The incoming sessionTime is in milliseconds: 95,500 ms floors to 95 s, 95 / 15 =
            // 6.33 rounds to 6, giving 90.
            var seconds = Mathf.Floor(sessionTime / 1000f);
            this.sessionTime = (int) Mathf.Round(seconds / 15) * 15;
        }

        /// <summary>
        /// Every value is sent as a string. milestoneReached passes through unchanged, so a null
        /// stays null.
        /// </summary>
        public override Dictionary<string, string> Arguments()
        {
            return new Dictionary<string, string>()
            {
                {"total_score", totalScore.ToString()},
                {"take_off_score", takeOffScore.ToString()},
                {"landing_score", landingScore.ToString()},
                {"time_left", timeLeft.ToString()},
                {"session_time", sessionTime.ToString()},
                {"milestone_reached", milestoneReached},
            };
        }

        public override string[] GetEventNames()
        {
            return new string[] {"game_completed"};
        }
    }

    public class AnalyticsReplayEvent : AnalyticEvent
    {
        public override string[] GetEventNames()
        {
            return new string[] {"replay"};
        }
    }

    public class AnalyticsUnboardEvent : AnalyticEvent
    {
        public override string[] GetEventNames()
        {
            return new string[] {"unboard"};
        }
    }

    public class AnalyticsMusicEvent : AnalyticEvent
    {
        private readonly string toggle;
        private readonly string source;

        /// <summary>
        /// Has the same argument shape as the sound-effect event; only the event name differs.
        /// </summary>
        public AnalyticsMusicEvent(string toggle, string source)
        {
            this.toggle = toggle;
            this.source = source;
        }

        public override Dictionary<string, string> Arguments()
        {
            return new Dictionary<string, string>()
            {
                {"toggle", toggle},
                {"source", source}
            };
        }

        public override string[] GetEventNames()
        {
            return new string[] {"music"};
        }
    }

    public class AnalyticsSoundEffectEvent : AnalyticEvent
    {
        private readonly string toggle;
        private readonly string source;

        public AnalyticsSoundEffectEvent(string toggle, string source)
        {
            this.toggle = toggle;
            this.source = source;
        }

        public override Dictionary<string, string> Arguments()
        {
            return new Dictionary<string, string>()
            {
                {"toggle", toggle},
                {"source", source}
            };
        }

        public override string[] GetEventNames()
        {
            return new string[] {"sound_effects"};
        }
    }

    public class AnalyticsPauseEvent : AnalyticEvent
    {
        /// <summary>
        /// Keeps the base behaviour of sending no arguments.
        /// </summary>
        public override Dictionary<string, string> Arguments()
        {
            return base.Arguments();
        }

        public override string[] GetEventNames()
        {
            return new string[] {"pause"};
        }
    }

    public class AnalyticsSettingsEvent : AnalyticEvent
    {
        private readonly string menuTap;

        public AnalyticsSettingsEvent(string menuTap)
        {
            this.menuTap = menuTap;
        }

        public override Dictionary<string, string> Arguments()
        {
            return new Dictionary<string, string>()
            {
                {"menutap", menuTap},
            };
        }

        public override string[] GetEventNames()
        {
            return new string[] {"settings"};
        }
    }
}
