/*
 * Serializable min/max pair, edited in the inspector, that the input types use as the clamp bounds
 * for one axis.
 */
using UnityEngine;

namespace Modules.Inputs
{
    [System.Serializable]
    public struct InputModifier
    {
        public float Min => min;
        public float Max => max;
        
        [SerializeField]
        private float min;
        [SerializeField]
        private float max;
    }
}
