/*
 * Immutable snapshot of pitch, roll and throttle, with a Direction vector derived from them.
 * Multiplying by InputSettings rebuilds the snapshot with each axis clamped to its configured
 * range.
 */
using UnityEngine;

namespace Modules.Inputs
{
    public struct Inputs
    {
        public ThrottleInput Throttle { get; }
        public Vector3 Direction { get; }
        public AttitudeInput Roll { get; }
        public AttitudeInput Pitch { get; }
        
        public Inputs(AttitudeInput pitch, AttitudeInput roll, ThrottleInput throttle)
        {
            Throttle = throttle;
            Roll = roll;
            Pitch = pitch;
            // Direction is computed once, here. Pitch goes on x, roll on z, and y is always 0. For
            // example, pitch 0.5 and roll -1 give (0.5, 0, -1).
            Direction = new Vector3(Pitch, 0, Roll);
        }

        public static Inputs operator *(Inputs left, InputSettings inputSettings)
        {
            // Direction is recomputed from the clamped values because it goes back through the
            // constructor.
            return new Inputs(left.Pitch * inputSettings.PitchModifier, left.Roll * inputSettings.RollModifier,
                left.Throttle * inputSettings.ThrottleModifier);
        }

        public override string ToString()
        {
            return $"{nameof(Throttle)}: {Throttle}, {nameof(Roll)}: {Roll}, {nameof(Pitch)}: {Pitch}";
        }
    }
}
