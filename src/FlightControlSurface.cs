/*
 * Rotates a control surface relative to the start rotation captured by Init. UpdateRotation scales
 * each input component by ratio and smooths each one with SmoothDampAngle from the previous
 * result. It then maps the smoothed values onto the x and z Euler angles. Init must be called
 * first.
 */
using DG.Tweening;
using UnityEngine;

public class FlightControlSurface : MonoBehaviour {
    [SerializeField] private Vector3 ratio = Vector3.zero;
    [SerializeField] private Vector3 rotationAxis = Vector3.zero;

    private Quaternion startRotation;
    private Vector3 lastVel = Vector3.zero;

    #region Monobehaviour

    public void Init(){
        startRotation = transform.localRotation;
    }

    float xVelocity;
    float yVelocity;
    float zVelocity;

    public void UpdateRotation(Vector3 rotation){
        var velocity = rotation;
        // Component-wise product: input (10, 20, 30) with ratio (1, 0.5, 0) gives (10, 10, 0).
        velocity.Scale(ratio);
        velocity = SmoothAngleVec3(lastVel, velocity, 0.01f);
        // The x angle sums the x and y components, each weighted by its axis factor, and the y
        // angle is always zero.
        var euler = new Vector3(rotationAxis.x * velocity.x + rotationAxis.y * velocity.y, 
                                0,
                                rotationAxis.z * velocity.z);
        // The smoothed, scaled rotation becomes the next smoothing start point.
        lastVel = velocity;
        transform.localRotation = startRotation * Quaternion.Euler(euler);
    }

    /// <summary>
    /// The xVelocity to zVelocity fields carry SmoothDampAngle velocity state between frames, one per axis.
    /// </summary>
    private Vector3 SmoothAngleVec3(Vector3 currentValue, Vector3 target, float smoothTime) {
        target.x = Mathf.SmoothDampAngle(currentValue.x, target.x, ref xVelocity, smoothTime);
        target.y = Mathf.SmoothDampAngle(currentValue.y, target.y, ref yVelocity, smoothTime);
        target.z = Mathf.SmoothDampAngle(currentValue.z, target.z, ref zVelocity, smoothTime);

        return target;
    }


    #endregion
}
