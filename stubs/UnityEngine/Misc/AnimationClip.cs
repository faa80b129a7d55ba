// Stand-in for Unity's engine (UnityEngine): Motion and AnimationClip, blank animation placeholders (sampling changes nothing).
namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        // The clip is blank art: nothing to apply.
        public void SampleAnimation(GameObject go, float time) { }
    }
}
