/*
 * Reads pitch, roll and throttle from named Unity input axes. Each reading is scaled separately on
 * its negative and positive side. Throttle is inverted, so an axis at rest means full throttle.
 */
using UnityEngine;

namespace Modules.Inputs.Listeners
{
    [CreateAssetMenu(menuName = "Input/GameController/GamepadInputController", fileName = "GamepadInputController")]
    public class GamepadInputController : BaseInputController
    {
        [SerializeField]
        private string pitchAxisName = "Vertical";
        [SerializeField]
        private string rollAxisName = "Horizontal";
        [SerializeField]
        private string throttleAxisName = "Analog3_Joy1";
        [SerializeField]
        private Vector2 pitchAxisRange = new Vector2(1, 1);
        [SerializeField]
        private Vector2 rollAxisRange = new Vector2(1, 1);
        [SerializeField]
        private Vector2 throttleAxisRange = new Vector2(1, 1);
        
        public override void Init() { }

        public override void Update()
        {
            currentPitch = new AttitudeInput(ReadInput(pitchAxisName, pitchAxisRange));
            currentRoll = new AttitudeInput(ReadInput(rollAxisName, rollAxisRange));
            // 1 - reading maps 0 to 1 and 1 to 0. A reading of -1 gives 2, because ThrottleInput
            // does not clamp; only an InputSettings multiply limits it.
            currentThrottle = new ThrottleInput((1 - ReadInput(throttleAxisName, throttleAxisRange)));
        }
        
        float ReadInput(string axis, Vector2 range)
        {
            float result = Input.GetAxis(axis);
            // Negative readings are divided by range.y and positive ones by range.x, so the
            // default (1, 1) leaves them unchanged. With range.x = 0.5, a reading of 0.4 becomes
            // 0.8. Both components must be non-zero: a zero reading falls into the else branch, so
            // range.x = 0 gives 0/0.
            if (result < 0) result /= range.y;
            else result /= range.x;
            return result;
        }
    }
}
