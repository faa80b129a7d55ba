using Modules.GameLoop;
using UnityEngine;

namespace TimeManagement
{
    /// <summary>
    /// Countdown for one run. It starts at startTime, runs only between BeginTimer and EndTimer
    /// (game time, so it follows Time.timeScale), gains time from collected timers, and once it
    /// reaches zero it stays at zero with TimeOut set.
    /// </summary>
    [CreateAssetMenu(fileName = "TimeManager")]
    public class TimeManager : ScriptableObject
    {
        [SerializeField] private float startTime = 60f;

        private float remainingTime;
        private float lastUpdateTime;
        private bool isRunning;
        private bool timeOut;

        public float RemainingTime
        {
            get
            {
                UpdateCountdown();
                return remainingTime;
            }
        }

        public bool TimeOut
        {
            get
            {
                UpdateCountdown();
                return timeOut;
            }
        }

        public void Init(IGameStatus status)
        {
            remainingTime = startTime;
            isRunning = false;
            timeOut = false;
        }

        public void BeginTimer()
        {
            // A running timer keeps its start point, and a timed-out one cannot restart.
            if (isRunning || timeOut)
                return;

            lastUpdateTime = Time.time;
            isRunning = true;
        }

        public void EndTimer()
        {
            UpdateCountdown();
            isRunning = false;
        }

        /// <summary>
        /// Adds the timer's seconds, unless the time has already run out.
        /// </summary>
        public void TimerCollected(float time)
        {
            UpdateCountdown();
            if (timeOut)
                return;

            remainingTime += time;
        }

        private void UpdateCountdown()
        {
            if (!isRunning)
                return;

            float now = Time.time;
            remainingTime -= now - lastUpdateTime;
            lastUpdateTime = now;

            if (remainingTime <= 0)
            {
                remainingTime = 0;
                timeOut = true;
                isRunning = false;
            }
        }
    }
}
