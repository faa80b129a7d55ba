/*
 * Wraps a throttle value without clamping on construction. Only multiplying by an InputModifier
 * bounds it, and the value is read through the implicit float conversion.
 */
using UnityEngine;

namespace Modules.Inputs
{
    public struct ThrottleInput
    {
        private float Throttle { get; }

        public ThrottleInput(float throttle)
        {
            Throttle = throttle;
        }
        
        /// <summary>
        /// Clamps to the modifier's range only. For example, 1.5 with Min 0 and Max 1 gives 1, but
        /// with a modifier of 0..2 it stays 1.5.
        /// </summary>
        public static ThrottleInput operator *(ThrottleInput left, InputModifier mod)
        {
            return new ThrottleInput(Mathf.Clamp(left.Throttle, mod.Min, mod.Max));
        }

        public static implicit operator float(ThrottleInput input)
        {
            return input.Throttle;
        }
        
        public override string ToString()
        {
            return $"{Throttle}";
        }
    }
}
