// Stand-in for Unity's engine (UnityEngine): Material, Texture and Texture2D, placeholders that keep their state and draw nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Vector2 m_MainTextureOffset;
        [SerializeField] private Vector2 m_MainTextureScale = Vector2.one;
        [SerializeField] private Texture m_MainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            m_Color = source.m_Color;
            m_MainTextureOffset = source.m_MainTextureOffset;
            m_MainTextureScale = source.m_MainTextureScale;
            m_MainTexture = source.m_MainTexture;
        }

        public Color color { get => m_Color; set => m_Color = value; }
        public Vector2 mainTextureOffset { get => m_MainTextureOffset; set => m_MainTextureOffset = value; }
        public Vector2 mainTextureScale { get => m_MainTextureScale; set => m_MainTextureScale = value; }
        public Texture mainTexture { get => m_MainTexture; set => m_MainTexture = value; }
    }

    public class Texture : Object
    {
        [SerializeField] private int m_Width = 1;
        [SerializeField] private int m_Height = 1;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
