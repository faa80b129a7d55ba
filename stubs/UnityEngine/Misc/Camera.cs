// Stand-in for Unity's engine (UnityEngine): Camera, a renderer placeholder that keeps its settings and draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float customAspect = -1f;

        // Width over height of the screen unless set.
        public float aspect
        {
            get => customAspect > 0f ? customAspect : (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f);
            set => customAspect = value;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }
}
