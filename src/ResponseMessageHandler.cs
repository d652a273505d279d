/*
 * Turns a failed HTTP response into a typed exception. HandleUnsuccessful returns normally only
 * when WasUnsuccessful is false; otherwise every branch throws. A 401 gives an authentication
 * exception with request details, a 413 gives a data-size exception, and a 429 gives a rate-limit
 * exception built from X-RateLimit headers. Any other status gives a SocialException carrying the
 * code and message from a JSON error body when one is present.
 */
using EPiServer.Social.Common.Rest.Contracts;

using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;

namespace EPiServer.Social.Common.Rest
{
    public abstract class ResponseMessageHandler
    {
        protected readonly ResponseMessageAdapter responseMessageAdapter;

        public ResponseMessageHandler()
        {
            responseMessageAdapter = new ResponseMessageAdapter();
        }

        public virtual async Task HandleUnsuccessful(HttpResponseMessage response)
        {
            if (WasUnsuccessful(response))
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized:
                        Unauthorized(response);
                        break;

                    case HttpStatusCode.RequestEntityTooLarge:
                        RequestEntityTooLarge();
                        break;

                    case HttpStatusCode.TooManyRequests:
                        TooManyRequests(response);
                        break;

                    default:
                        await UnexpectedError(response);
                        break;
                }
            }
        }

        protected virtual bool WasUnsuccessful(HttpResponseMessage response)
        {
            // Only 200 counts as success here, so 201 or 204 fall through to the switch and throw
            // unless a subclass overrides this.
            return response.StatusCode != HttpStatusCode.OK;
        }

        private void Unauthorized(HttpResponseMessage response)
        {
            // The details come from response.RequestMessage, the request as sent, including the
            // Authorization header added by the signing handler; the URI is lower-cased.
            throw new SocialAuthenticationException("An authentication error occurred while processing the request")
            {
                AuthorizationHeader = GetAuthorizationHeader(response),
                RequestMethod = response.RequestMessage.Method.Method,
                NormalizedRequestUri = response.RequestMessage.RequestUri.AbsoluteUri.ToLower(),
            };
        }

        private static string GetAuthorizationHeader(HttpResponseMessage response)
        {
            if (response.RequestMessage.Headers.Authorization != null)
            {
                return response.RequestMessage.Headers.Authorization.ToString();
            }

            // An empty string is returned rather than null when the request had no Authorization
            // header.
            return string.Empty;
        }

        private void RequestEntityTooLarge()
        {
            throw new MaximumDataSizeExceededException("A Social object was submitted, which exceeds the size restrictions of the system. Reduce the amount of content contained within the object before trying again.");
        }

        private void TooManyRequests(HttpResponseMessage response)
        {
            // Each absent, blank or non-numeric header becomes -1, so the exception always
            // receives four values.
            var maximumRequests = response.Headers.GetValue("X-RateLimit-Limit", -1L);
            var timespan = response.Headers.GetValue("X-RateLimit-Interval", -1L);
            var attempts = response.Headers.GetValue("X-RateLimit-Used", -1L);
            var reset = response.Headers.GetValue("X-RateLimit-Reset", -1L);

            throw new RateLimitExceededException(maximumRequests, attempts, timespan, reset);
        }

        private async Task UnexpectedError(HttpResponseMessage response)
        {
            // A body that is not JSON yields null here, and the exception then carries an empty
            // code and reason.
            var errorResponse = await responseMessageAdapter.Adapt<ErrorResponse>(response).ConfigureAwait(false);

            throw new SocialException
            {
                StatusCode = response.StatusCode,
                ErrorCode = errorResponse == null ? "" : errorResponse.Code,
                Reason = errorResponse == null ? "" : errorResponse.Message
            };
        }
    }
}
