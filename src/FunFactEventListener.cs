/*
 * Forwards calls to CanSwitchFunFact and ChangeFunFact to the matching events, doing nothing when
 * no handler is subscribed.
 */
using System;
using UnityEngine;

public class FunFactEventListener : MonoBehaviour {
    public event Action OnCanSwitchFunFact;
    public event Action OnChangeFunFact;

    public void CanSwitchFunFact() {
        OnCanSwitchFunFact?.Invoke();
    }

    public void ChangeFunFact() {
        OnChangeFunFact?.Invoke();
    }
}
