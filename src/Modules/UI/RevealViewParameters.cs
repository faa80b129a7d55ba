/*
 * Serializable options for revealing a view. The constructor defaults the three flags to false and
 * the animation states to "Intro" and "Outro".
 */
namespace Modules.UI
{
    [System.Serializable]
    public struct RevealViewParameters
    {
        public bool forceTransition;
        public bool skipIntro;
        public bool skipOutro;

        public string introAnimationState;
        public string outroAnimationState;

        /// <summary>
        /// A default(RevealViewParameters) value skips this constructor and leaves both animation
        /// state strings null.
        /// </summary>
        public RevealViewParameters
        (
            bool forceTransition = false,
            bool skipIntro = false,
            bool skipOutro = false,
            string introAnimationState = "Intro",
            string outroAnimationState = "Outro"
        )
        {
            this.forceTransition = forceTransition;
            this.skipIntro = skipIntro;
            this.skipOutro = skipOutro;
            this.introAnimationState = introAnimationState;
            this.outroAnimationState = outroAnimationState;
        }
    }
}
