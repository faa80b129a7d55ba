using System;

namespace Networking
{
    /// <summary>
    /// Publish and subscribe by key; Subscribe returns the action that unsubscribes.
    /// </summary>
    public interface IMessagingClient
    {
        void Post<T>(string key, T message);
        Action Subscribe(string key, Action<string> callback);
    }
}
