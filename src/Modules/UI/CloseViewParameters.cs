/*
 * Serializable options for closing a view. The constructor defaults every flag to false and the
 * outro animation state to "Outro".
 */
namespace Modules.UI
{
    [System.Serializable]
    public struct CloseViewParameters
    {
        public bool forceTransition;
        public bool keepViewLoaded;
        public bool skipOutro;

        public string outroAnimationState;

        /// <summary>
        /// A default(CloseViewParameters) value skips this constructor, which leaves
        /// outroAnimationState null rather than "Outro".
        /// </summary>
        public CloseViewParameters
            (
                bool forceTransition = false,
                bool keepViewLoaded = false,
                bool skipOutro = false,
                string outroAnimationState = "Outro"
            )
        {
            this.forceTransition = forceTransition;
            this.keepViewLoaded = keepViewLoaded;
            this.skipOutro = skipOutro;
            this.outroAnimationState = outroAnimationState;
        }
    }
}
