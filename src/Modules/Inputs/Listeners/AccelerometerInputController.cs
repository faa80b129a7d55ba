/*
 * Reads the device accelerometer on each Update. Pitch comes from the z component: it is clamped
 * to a tilt window set by the two offsets, remapped to -1..1 and negated. Roll is taken straight
 * from the configured component. Throttle is read with axis -1, so it is always 0. The results go
 * into the base class's current fields, which Inputs packs on demand.
 */
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Inputs.Listeners
{
    public class AccelerometerInputController : BaseInputController
    {
        /// <summary>
        /// Used as an index into Input.acceleration: 0, 1 and 2 pick x, y and z.
        /// </summary>
        [SerializeField]
        private int rollAxisName;
        [SerializeField]
        private Vector2 rollAxisRange = new Vector2(1, 1);
        [SerializeField]
        private Vector2 throttleAxisRange = new Vector2(1, 1);
        [SerializeField]
        private float deviceAngleOffset;
        [SerializeField, Range(0, 1)]
        private float downPitchAxisOffset;
        [SerializeField, Range(0, 1)]
        private float upPitchAxisOffset = 0.3f;

        private Vector2 gameRange = new Vector2(-1, 1);
        private Vector2 controlGameRange;

        public override void Init()
        {
            
        }

        public override void Update()
        {
            currentPitch = new AttitudeInput(ReadPitch(downPitchAxisOffset, upPitchAxisOffset));
            currentRoll = new AttitudeInput(ReadInput(rollAxisName, rollAxisRange));
            currentThrottle = new ThrottleInput(ReadInput(-1, throttleAxisRange));
        }
        
        float ReadInput(int axis, Vector2 range)
        {
            // Index -1 means "no axis" and yields 0. Any index outside -1..2 makes the Vector3
            // indexer throw.
            return axis == -1 ? 0 : Input.acceleration[axis];
        }

        float ReadPitch(float downOffset, float upOffset)
        {
            var readAngle = Input.acceleration[2];
            // The window runs from -1 + downOffset to -upOffset. With the defaults 0 and 0.3, z =
            // -1 gives +1, z = -0.65 gives 0, and any z of -0.3 or above gives -1. The two offsets
            // must sum to less than 1, or the window has no width and the remap divides by zero.
            var pitchAxis = Mathf.Clamp(readAngle, -1 + downOffset, 0 - upOffset);
            pitchAxis = RemapValue(pitchAxis, new Vector2(-1 + downOffset, 0 - upOffset), gameRange);
            return -pitchAxis;
        }

        float RemapValue(float value, Vector2 fromRange, Vector2 toRange)
        {
            // Linear map from one range to another. For example, -0.65 mapped from (-1, -0.3) to
            // (-1, 1) gives 0.35 / 0.7 * 2 - 1 = 0.
            return (value - fromRange.x) / (fromRange.y - fromRange.x) * (toRange.y - toRange.x) + toRange.x;
        }

        float RadiansToDegrees(float rad)
        {
            return rad * Mathf.Rad2Deg;
        }
    }
}
