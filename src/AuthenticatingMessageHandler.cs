/*
 * Sits in the HTTP client pipeline. For each outgoing request, it awaits a freshly built
 * Authorization header from the injected factory and sets it, replacing any existing header. It
 * then passes the request on to the inner handler.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EPiServer.Social.Common.Rest
{
    public class AuthenticatingMessageHandler : DelegatingHandler
    {
        private readonly IAuthenticationHeaderValueFactory headerValueFactory;

        public AuthenticatingMessageHandler(IAuthenticationHeaderValueFactory headerValueFactory)
        {
            this.headerValueFactory = headerValueFactory;
        }

        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Authorization = await headerValueFactory.CreateAsync(request).ConfigureAwait(false);

            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
