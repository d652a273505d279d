/*
 * Builds a client factory for a named endpoint from the social configuration. It uses the
 * endpoint's address, the configured timeout, and an HMAC signing handler made from the
 * application id and secret. The configuration is loaded again on each call.
 */
using EPiServer.Social.Common.Rest.Configuration;

namespace EPiServer.Social.Common.Rest
{
    public class HttpClientFactoryResolver
    {
        public IHttpClientFactory Create(string endpointName)
        {
            var config = SocialConfiguration.Load();

            var endpoint = config.GetEndpoint(endpointName);

            var timeout = config.Settings.Timeout;

            var applicationId = config.Authentication.ApplicationId;

            var applicationSecret = config.Authentication.Secret;

            var authenticationMessageHandler = new AuthenticatingMessageHandler(new HmacAuthenticationHeaderValueFactory(new HmacAlgorithm(applicationId, applicationSecret)));

            return new CachingHttpClientFactory(endpoint.Value, timeout, authenticationMessageHandler);
        }
    }
}
