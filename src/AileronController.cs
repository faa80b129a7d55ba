/*
 * Rotates this transform about rotationAxis relative to the local rotation captured by Init,
 * scaling the input by ratio and smoothing it from the previous result. Init must run before
 * UpdateRotation.
 */
using DG.Tweening;
using UnityEngine;
using Util;

public class AileronController : MonoBehaviour {
    [SerializeField] private float ratio = 1f;
    [SerializeField] private Vector3 rotationAxis = Vector3.zero;

    private Quaternion startRotation;
    private float lastVel;
    private float smoothVelocity;

    #region Monobehaviour

    public void Init(){
        startRotation = transform.localRotation;
    }

    public void UpdateRotation(float velocity) {
        var vel = velocity * ratio;
        // smoothVelocity is passed by ref, so the smoothing state persists between calls.
        vel = SmoothFloat.Smooth(360, lastVel, vel, ref smoothVelocity, 0.01f);
        var value = new Vector3(rotationAxis.x * vel, rotationAxis.y * vel, rotationAxis.z * vel);
        // The smoothed, scaled value is the next smoothing start point.
        lastVel = vel;
        transform.localRotation = startRotation * Quaternion.Euler(value);
    }

    #endregion
}
