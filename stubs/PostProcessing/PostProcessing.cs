// Stand-in for Unity's Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): profile and volume, kept and not drawn.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessProfile : ScriptableObject
    {
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;

        // Unity's getter clones the shared profile; the placeholder profile has no settings, so it is shared as is.
        public PostProcessProfile profile
        {
            get => sharedProfile;
            set => sharedProfile = value;
        }
    }
}
