/*
 * Asset holding per-axis clamp ranges for throttle, roll and pitch, applied by multiplying an
 * Inputs value by it, plus a flag for showing a cinematic bar.
 */
using UnityEngine;

namespace Modules.Inputs
{
    [CreateAssetMenu(fileName = "InputSettings")]
    public class InputSettings : ScriptableObject
    {
        /// <summary>
        /// A modifier left at its defaults has Min and Max both 0, so multiplying by it collapses
        /// that axis to 0.
        /// </summary>
        public InputModifier ThrottleModifier => throttleModifier;
        public InputModifier RollModifier => rollModifier;
        public InputModifier PitchModifier => pitchModifier;
        public bool ShowCinematicBar => showCinematicBar;
        
        [SerializeField]
        private InputModifier throttleModifier;
        [SerializeField]
        private InputModifier rollModifier;
        [SerializeField]
        private InputModifier pitchModifier;
        [SerializeField]
        private bool showCinematicBar;
    }
}
