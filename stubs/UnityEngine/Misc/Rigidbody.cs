// Stand-in for Unity's engine (UnityEngine): Rigidbody, a physics placeholder (no physics engine runs; src names the type only).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
