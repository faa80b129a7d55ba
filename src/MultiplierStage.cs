/*
 * Inspector-editable pair of a timers-collected count and a multiplier, read-only from code.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiplierStage {
    [SerializeField] private int timersCollected;
    [SerializeField] private int multiplier;
    public int TimersCollected => timersCollected;
    public int Multiplier => multiplier;
}
