// Stand-in for Unity's engine (UnityEngineInternal): src imports the namespace without using a type from it; this marker makes the namespace exist.
namespace UnityEngineInternal
{
    internal static class NamespaceMarker
    {
    }
}
