/*
 * Steps throttle by 0.1 on each release of its keys, within 0..1. Pitch and roll come from the
 * frame's mouse movement on Y and X, so they fall back to 0 whenever the mouse is still and
 * AttitudeInput caps them at ±1.
 */
using UnityEngine;

namespace Modules.Inputs.Listeners
{
    [CreateAssetMenu(menuName = "Input/GameController/MouseInputController", fileName = "MouseInputController")]
    public class MouseInputController : BaseInputController
    {
        [SerializeField]
        private KeyCode throttleUp = KeyCode.F1;
        [SerializeField]
        private KeyCode throttleDown = KeyCode.F2;

        private float throttle;

        public override void Init() { }

        public override void Update()
        {
            // Acts on release, so each press changes the throttle by one step. For example, from 1
            // a release of throttleDown gives 0.9.
            if (Input.GetKeyUp(throttleUp))
            {
                throttle += 0.1f;
                throttle = Mathf.Clamp(throttle, 0, 1);
            }

            if (Input.GetKeyUp(throttleDown))
            {
                throttle -= 0.1f;
                throttle = Mathf.Clamp(throttle, 0, 1);
            }

            currentPitch = new AttitudeInput(Input.GetAxis("Mouse Y"));
            currentRoll = new AttitudeInput(Input.GetAxis("Mouse X"));
            currentThrottle = new ThrottleInput(throttle);
        }
    }
}
