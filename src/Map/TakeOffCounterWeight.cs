/*
 * Plays the "Drop" trigger on this object's Animator when the active game instance raises the
 * "takeoffbegin" event. The event hub is fetched once in Awake, which runs before the first
 * OnEnable, and the listener follows the component's enabled state.
 */
using Modules.GameLoop;
using UnityEngine;
using Util;

namespace Map
{
    public class TakeOffCounterWeight : MonoBehaviour
    {
        private GlobalEvent gameStatusEvents;

        private void Awake()
        {
            this.gameStatusEvents = GameEngine.Module<IGameLoopModule>().ActiveInstance.GameStatus.Events;
        }

        private void OnEnable()
        {
            this.gameStatusEvents.AddListener(new EventId("takeoffbegin"), this.OnTakeOffBegin);
        }

        private void OnDisable()
        {
            this.gameStatusEvents.RemoveListener(new EventId("takeoffbegin"), this.OnTakeOffBegin);
        }

        private void OnTakeOffBegin()
        {
            GetComponent<Animator>().SetTrigger("Drop");
        }
    }
}
