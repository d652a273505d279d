/*
 * Builds the Authorization header for one request. It takes a timestamp and a nonce from the HMAC
 * algorithm and assembles a message from the application id, nonce, method, URI, body bytes and
 * timestamp. It signs that message and packs the id, timestamp, nonce and signature into the
 * header value.
 */
using EPiServer.Social.Common.Rest.Contracts;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace EPiServer.Social.Common.Rest
{
    public class HmacAuthenticationHeaderValueFactory : IAuthenticationHeaderValueFactory
    {
        private readonly IHmacAlgorithm hmacAlgorithm;

        public HmacAuthenticationHeaderValueFactory(IHmacAlgorithm hmacAlgorithm)
        {
            this.hmacAlgorithm = hmacAlgorithm;
        }

        public async Task<AuthenticationHeaderValue> CreateAsync(HttpRequestMessage request)
        {
            // The timestamp and nonce are generated once and used in both the signed message and
            // the header, so the two always match.
            var timestamp = hmacAlgorithm.GenerateTimestamp();
            var nonce = hmacAlgorithm.GenerateNonce();

            var hmacMessage = await BuildHmacMessage(request.Content, timestamp, nonce, request.Method, request.RequestUri, hmacAlgorithm.ApplicationId).ConfigureAwait(false);
            var signature = hmacAlgorithm.ComputeSignature(hmacMessage);

            return CreateHeaderValue(hmacAlgorithm.ApplicationId, timestamp, nonce, signature);
        }

        private async Task<HmacMessage> BuildHmacMessage(HttpContent body, ulong timestamp, string nonce, HttpMethod requestMethod, Uri requestUri, string applicationId)
        {
            // A request without content is signed over an empty byte array; otherwise the body is
            // read here, before the pipeline sends the request.
            var bodyBytes = body == null ? new byte[0] : await body.ReadAsByteArrayAsync().ConfigureAwait(false);

            // The body bytes are signed exactly as read, so the content must not change after the
            // header is built.
            return new HmacMessage().AddTenantId(applicationId)
                .AddNonce(nonce)
                .AddRequestMethod(requestMethod.Method)
                .AddRequestUri(requestUri)
                .AddRequestContent(bodyBytes)
                .AddTimestamp(timestamp.ToString());
        }

        private AuthenticationHeaderValue CreateHeaderValue(string applicationId, ulong timestamp, string nonce, string signature)
        {
            var headerValue = new SocialAuthorizationHeaderValue(applicationId, timestamp.ToString(), nonce, signature);
            return headerValue.ToAuthenticationHeaderValue();
        }
    }
}
