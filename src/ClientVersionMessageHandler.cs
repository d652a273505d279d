/*
 * Sits in the HTTP client pipeline. For each outgoing request, it sets the X-Client-Version header
 * to the version from the injected resolver, replacing any existing value, and passes the request
 * on to the inner handler.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EPiServer.Social.Common.Rest
{
    public class ClientVersionMessageHandler : DelegatingHandler
    {
        public const string HeaderName = "X-Client-Version";

        private readonly IVersionResolver versionResolver;

        public ClientVersionMessageHandler(IVersionResolver versionResolver)
        {
            this.versionResolver = versionResolver;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Remove(HeaderName);
            request.Headers.Add(HeaderName, versionResolver.GetVersion().ToString());

            return base.SendAsync(request, cancellationToken);
        }
    }
}
