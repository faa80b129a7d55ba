/*
 * Serializable options for showing a view: transition and intro/outro flags, whether the replaced
 * view stays loaded, which screen type to replace, and the names of the animation states.
 */
namespace Modules.UI
{
    [System.Serializable]
    public struct ShowViewParameters
    {
        public bool forceTransition;
        public bool keepReplacedViewLoaded;
        public bool skipIntro;
        public bool skipOutro;

        public string introAnimationState;
        public string outroAnimationState;

        /// <summary>
        /// This field is nullable, but the constructor always assigns it, by default
        /// SceneTransitionScreenView. It is null only in a default(ShowViewParameters) value or
        /// after a later assignment.
        /// </summary>
        public EScreen? typeToReplace;

        /// <summary>
        /// The parameter is a non-nullable EScreen, so a caller cannot pass null here.
        /// default(ShowViewParameters) also leaves both animation state strings null.
        /// </summary>
        public ShowViewParameters
            (
                bool forceTransition = false,
                bool keepReplacedViewLoaded = false,
                bool skipIntro = false,
                bool skipOutro = false,
                EScreen typeToReplace = EScreen.SceneTransitionScreenView,
                string introAnimationState = "Intro",
                string outroAnimationState = "Outro"
            )
        {
            this.forceTransition = forceTransition;
            this.keepReplacedViewLoaded = keepReplacedViewLoaded;
            this.skipIntro = skipIntro;
            this.skipOutro = skipOutro;

            this.typeToReplace = typeToReplace;

            this.introAnimationState = introAnimationState;
            this.outroAnimationState = outroAnimationState;
        }
    }
}
