/*
 * Serializable value type for one attitude axis. The constructor clamps every constructed value to
 * -1..1, and the `*` operator narrows a value further to an InputModifier's range.
 */
using UnityEngine;

namespace Modules.Inputs
{
    [System.Serializable]
    public struct AttitudeInput
    {
        public const float MinValue = -1;
        public const float MaxValue = 1;
        
        [SerializeField]
        private float value;
        
        public AttitudeInput(float value)
        {
            this.value = Mathf.Clamp(value, MinValue, MaxValue);
        }
        
        /// <summary>
        /// The value is clamped to the modifier's range first, and the constructor then clamps it
        /// to -1..1 again. For example, 0.8 with Min -0.5 and Max 0.5 gives 0.5, and a modifier of
        /// -3..3 still caps at ±1.
        /// </summary>
        public static AttitudeInput operator *(AttitudeInput left, InputModifier mod)
        {
            return new AttitudeInput(Mathf.Clamp(left.value, mod.Min, mod.Max));
        }
        
        public static implicit operator float(AttitudeInput input)
        {
            return input.value;
        }
        
        public override string ToString()
        {
            return $"{value}";
        }
    }
}
