/*
 * Subscribes in Awake to a configured event of the active game-loop instance. When that event
 * fires, it triggers the Landed animation and enables the fireworks object.
 */
using Modules.GameLoop;
using UnityEngine;
using Util;

public class LandingVfxToggle : MonoBehaviour {
    [SerializeField] private EventId eventId;
    [SerializeField] private GameObject fireworks;
    private Animator animator;

    private void Awake() {
        animator = GetComponent<Animator>();

        GameEngine.Module<IGameLoopModule>().ActiveInstance.GameStatus.Events.AddListener(eventId, OnLanding);
    }

    private void OnLanding() {
        animator.SetTrigger("Landed");

        fireworks.SetActive(true);
    }
}
