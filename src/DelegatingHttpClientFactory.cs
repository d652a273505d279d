/*
 * Creates an HttpClient whose pipeline runs the given delegating handler in front of the default
 * handler. The client gets the configured base address and a timeout given in milliseconds, so
 * 30000 becomes 30 seconds.
 */
using System;
using System.Net.Http;

namespace EPiServer.Social.Common.Rest
{
    public class DelegatingHttpClientFactory : IHttpClientFactory
    {
        private readonly DelegatingHandler delegatingHandler;

        public DelegatingHttpClientFactory(string serviceBaseAddress, int requestTimeout, DelegatingHandler delegatingHandler)
        {
            ServiceBaseAddress = serviceBaseAddress;
            RequestTimeout = requestTimeout;
            this.delegatingHandler = delegatingHandler;
        }

        protected string ServiceBaseAddress { get; private set; }
        protected int RequestTimeout { get; private set; }

        public virtual HttpClient Create()
        {
            HttpClient client = HttpClientFactory.Create(delegatingHandler);
            // A relative or malformed address makes the Uri constructor throw UriFormatException.
            client.BaseAddress = new Uri(ServiceBaseAddress);
            client.Timeout = TimeSpan.FromMilliseconds(RequestTimeout);
            
            return client;
        }
    }
}
