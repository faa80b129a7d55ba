using Core.Interface;

namespace Networking
{
    /// <summary>
    /// Sends web requests to the game's servers.
    /// </summary>
    public interface INetworkModule : IBaseModule
    {
    }
}
