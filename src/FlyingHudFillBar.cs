/*
 * Caches the required Animator in Awake and sets its Show bool through Toggle.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class FlyingHudFillBar : MonoBehaviour {
    public Animator Animator { get; private set; }

    private void Awake() {
        Animator = GetComponent<Animator>();
    }

    public void Toggle(bool isFilled) {
        Animator.SetBool("Show", isFilled);
    }
}
