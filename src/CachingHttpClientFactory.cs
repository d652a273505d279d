/*
 * Hands out one shared HttpClient per service address across all instances, keyed by the
 * lower-cased address. The first factory to create a client for an address decides that client's
 * timeout and handler. Later factories with other settings get the same client.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;

namespace EPiServer.Social.Common.Rest
{
    public class CachingHttpClientFactory : DelegatingHttpClientFactory
    {
        private static ConcurrentDictionary<string, HttpClient> clients;

        static CachingHttpClientFactory()
        {
            clients = new ConcurrentDictionary<string, HttpClient>();
        }

        public CachingHttpClientFactory(string serviceBaseAddress, int timeout, DelegatingHandler messageHandler)
            : base(serviceBaseAddress, timeout, messageHandler)
        {
        }

        public override HttpClient Create()
        {
            return clients.GetOrAdd(ServiceBaseAddress.ToLower(), (key) => base.Create());
        }
    }
}
