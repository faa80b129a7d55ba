/*
 * Keyboard controller. Throttle steps by 0.1 each time its up or down key is released, kept within
 * 0..1. Pitch and roll each use an AxisInput that tracks held keys and ramps its value at one unit
 * per second, snapping back to 0 once no key is held.
 */
using UnityEngine;

namespace Modules.Inputs.Listeners
{
    [CreateAssetMenu(menuName = "Input/GameController/KeyboardInputController", fileName = "KeyboardInputController")]
    public class KeyboardInputController : BaseInputController
    {
        /// <summary>
        /// Held state changes only on the key-down and key-up events of the frame in which Evaluate
        /// runs, so Evaluate has to be called every frame or a press or release is missed.
        /// </summary>
        private class AxisInput
        {
            private KeyCode positive;
            private KeyCode negative;
            private bool positivePressed;
            private bool negativePressed;

            private float value;
            
            public AxisInput(KeyCode positive, KeyCode negative)
            {
                this.positive = positive;
                this.negative = negative;
            }

            public float Evaluate()
            {
                if (Input.GetKeyDown(positive))
                {
                    positivePressed = true;
                }

                if (Input.GetKeyDown(negative))
                {
                    negativePressed = true;
                }
                
                if (Input.GetKeyUp(positive))
                {
                    positivePressed = false;
                }

                if (Input.GetKeyUp(negative))
                {
                    negativePressed = false;
                }

                // With neither key held, the value resets to 0 immediately rather than ramping
                // back.
                if (!positivePressed && !negativePressed)
                {
                    return value = 0;
                }

                // Holding both keys freezes the value. Holding one key for half a second adds
                // about 0.5, and reaching ±1 from 0 takes one second.
                var toAdd = positivePressed && negativePressed ? 
                    0 : 
                    positivePressed ? 
                        1 * Time.deltaTime : 
                        negativePressed ? 
                            -1 * Time.deltaTime :
                            0;
                    
                value = Mathf.Clamp(value + toAdd, -1, 1);
                return value;
            }
        }

        [SerializeField]
        private KeyCode throttleUp = KeyCode.F1;
        [SerializeField]
        private KeyCode throttleDown = KeyCode.F2;
        [SerializeField]
        private KeyCode pitchUp = KeyCode.W;
        [SerializeField]
        private KeyCode pitchDown = KeyCode.S;
        [SerializeField]
        private KeyCode rollLeft = KeyCode.A;
        [SerializeField]
        private KeyCode rollRight = KeyCode.D;

        private float throttle;

        private AxisInput rollAxis;
        private AxisInput pitchAxis;

        /// <summary>
        /// The axis trackers are built from the serialized key fields. Update reads them, so they
        /// must exist before the first Update.
        /// </summary>
        private void Awake()
        {
            // The first key passed is the positive side, so holding right gives positive roll and
            // holding up gives positive pitch.
            rollAxis = new AxisInput(rollRight, rollLeft);
            pitchAxis = new AxisInput(pitchUp, pitchDown);
        }

        public override void Init() { }

        public override void Update()
        {
            // Stepping on release means one press is one step, and holding the key does not
            // repeat. For example, three releases from 0 give about 0.3, and ten reach the clamp
            // at 1.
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

            currentPitch = new AttitudeInput(pitchAxis.Evaluate());
            currentRoll = new AttitudeInput(rollAxis.Evaluate());
            currentThrottle = new ThrottleInput(throttle);
        }
    }
}
