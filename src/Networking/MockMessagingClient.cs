/*
 * IMessagingClient whose Post discards every message and whose Subscribe never invokes its
 * callback and returns an Action that does nothing.
 */
using System;
using UnityEngine;

namespace Networking
{
    public class MockMessagingClient : IMessagingClient
    {
        public void Post<T>(string key, T message)
        {
            
        }

        public Action Subscribe(string key, Action<string> callback)
        {
            return () => { };
        }
    }
}
