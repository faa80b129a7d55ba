// Stand-in for Unity's engine (UnityEngine.Rendering): GraphicsDeviceType.
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4
    }
}
