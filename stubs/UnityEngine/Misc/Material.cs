// Stand-in for Unity's engine (UnityEngine): Material, Texture and Texture2D, placeholders that keep their state and draw nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Vector2 m_MainTextureOffset;

        public Material() { }

        public Vector2 mainTextureOffset { get => m_MainTextureOffset; set => m_MainTextureOffset = value; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }
}
