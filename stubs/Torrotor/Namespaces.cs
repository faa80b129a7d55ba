// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: namespace markers (src imports them, uses no type).
namespace Torrotor.Unity.Cinemachine
{
    internal static class NamespaceMarker { }
}
