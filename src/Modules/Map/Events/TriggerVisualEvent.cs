/*
 * Map event that spawns the visual event's prefab at its spawn point, using the prefab's own
 * rotation, and hands the new instance the game status.
 */
using System.Collections;
using Modules.GameLoop;
using UnityEngine;
using VisualEvents;

namespace Modules.Map.Events
{
    public class TriggerVisualEvent : BaseEvent
    {
        [SerializeField] private VisualEvent visualEvent;

        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            GameObject visualEventInstance = Object.Instantiate(visualEvent.Prefab, visualEvent.SpawnPoint, visualEvent.Prefab.transform.rotation);
            // The prefab must carry VisualEventBehaviour on its root, or this line throws.
            visualEventInstance.GetComponent<VisualEventBehaviour>().GameStatus = gameStatus;
            yield break;
        }
    }
}
