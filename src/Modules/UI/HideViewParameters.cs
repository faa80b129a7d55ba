/*
 * Serializable options for hiding a view, with both flags defaulting to false and the outro state
 * to "Outro".
 */
namespace Modules.UI
{
    [System.Serializable]
    public struct HideViewParameters
    {
        public bool forceTransition;
        public bool skipOutro;

        public string outroAnimationState;

        /// <summary>
        /// A default(HideViewParameters) value bypasses these defaults and leaves
        /// outroAnimationState null.
        /// </summary>
        public HideViewParameters
            (
                bool forceTransition = false,
                bool skipOutro = false,
                string outroAnimationState = "Outro"
            )
        {
            this.forceTransition = forceTransition;
            this.skipOutro = skipOutro;
            this.outroAnimationState = outroAnimationState;
        }
    }
}
