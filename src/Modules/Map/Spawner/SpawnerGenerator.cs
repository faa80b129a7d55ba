using System.Collections.Generic;
using Modules.GameLoop;
using Spawner;
using UnityEngine;
using Util;

namespace Modules.Map.Spawner
{
    /// <summary>
    /// While its map runs, places timer collectibles every spawnSpacing along z, up to
    /// spawnAheadDistance ahead of the aircraft and not past the map end, at random points of the
    /// corridor. A timer whose distance to the aircraft's path since the last frame is within
    /// collectRadius is collected ("TimerCollected" with timerData); one the aircraft passes by more
    /// than collectRadius is missed ("TimerMissed"). Timers are pooled under this transform.
    /// </summary>
    public class SpawnerGenerator : MonoBehaviour
    {
        [SerializeField] private GameObject timerPrefab;
        [SerializeField] private TimerData timerData = new TimerData();
        [SerializeField] private float spawnSpacing = 100f;
        [SerializeField] private float spawnAheadDistance = 400f;
        [SerializeField] private float collectRadius = 10f;

        private IGameStatus GameStatus { get; set; }
        private readonly List<GameObject> pool = new List<GameObject>();
        private readonly List<GameObject> activeTimers = new List<GameObject>();
        private bool isSpawning;
        private float nextSpawnZ;
        private Vector3 lastAircraftPosition;

        private void Awake()
        {
            // Stays disabled until the map enables it after Init.
            enabled = false;
        }

        public void Init(IGameStatus gameStatus)
        {
            GameStatus = gameStatus;
            ClearTimers();
            isSpawning = false;
        }

        private void Update()
        {
            // The map is done: what is left is neither collected nor missed.
            if (GameStatus.MapState == EMapState.Complete)
            {
                ClearTimers();
                enabled = false;
                return;
            }

            if (GameStatus.MapState != EMapState.Running)
                return;

            Vector3 aircraftPosition = GameStatus.Aircraft.Position;

            // The aircraft is at its spawn point on the first running frame, so spawning starts
            // one spacing ahead of it.
            if (!isSpawning)
            {
                isSpawning = true;
                nextSpawnZ = aircraftPosition.z + spawnSpacing;
                lastAircraftPosition = aircraftPosition;
            }

            while (nextSpawnZ <= aircraftPosition.z + spawnAheadDistance && nextSpawnZ <= GameStatus.MapSize.z)
            {
                SpawnTimer(nextSpawnZ);
                nextSpawnZ += spawnSpacing;
            }

            CheckTimers(lastAircraftPosition, aircraftPosition);
            lastAircraftPosition = aircraftPosition;
        }

        private void SpawnTimer(float z)
        {
            // The corridor is looked up at the timer's z, as the fly controller does for its aim.
            Rect corridor = GameStatus.CorridorBounds(z);
            var position = new Vector3(
                corridor.x + Random.Range(0f, corridor.width),
                corridor.y + Random.Range(0f, corridor.height),
                z);

            GameObject timer;
            if (pool.Count > 0)
            {
                timer = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                timer.SetActive(true);
            }
            else
            {
                timer = Instantiate(timerPrefab, transform);
            }

            timer.transform.position = position;
            activeTimers.Add(timer);
        }

        private void CheckTimers(Vector3 from, Vector3 to)
        {
            float radiusSqr = collectRadius * collectRadius;
            for (var i = activeTimers.Count - 1; i >= 0; i--)
            {
                GameObject timer = activeTimers[i];
                Vector3 timerPosition = timer.transform.position;

                if (SqrDistanceToSegment(timerPosition, from, to) <= radiusSqr)
                {
                    Release(timer);
                    GameStatus.Events.Trigger(new EventId("TimerCollected"), timerData);
                }
                else if (to.z > timerPosition.z + collectRadius)
                {
                    Release(timer);
                    GameStatus.Events.Trigger(new EventId("TimerMissed"));
                }
            }
        }

        /// <summary>
        /// Squared distance from point p to the segment a-b, so a fast aircraft cannot jump over
        /// a timer between two frames.
        /// </summary>
        private static float SqrDistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a, ap = p - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(ap, ab) / ab.sqrMagnitude) : 0;
            return (ap - ab * t).sqrMagnitude;
        }

        private void Release(GameObject timer)
        {
            timer.SetActive(false);
            activeTimers.Remove(timer);
            pool.Add(timer);
        }

        private void ClearTimers()
        {
            for (var i = activeTimers.Count - 1; i >= 0; i--)
            {
                Release(activeTimers[i]);
            }
        }
    }
}
