/*
 * The exceptions that a failed request or an unsuitable extension class gives: a general one with
 * the response status and the service's error code and reason, and one per known failure.
 */
using System;
using System.Net;

namespace EPiServer.Social.Common
{
    public class SocialException : Exception
    {
        public SocialException() { }

        public SocialException(string message) : base(message) { }

        public SocialException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Set after construction rather than through a constructor. If nothing assigns it, the
        /// status is the numeric value 0, which no HttpStatusCode member names.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }
        public string ErrorCode { get; set; }
        public string Reason { get; set; }
    }

    public class SocialAuthenticationException : SocialException
    {
        public SocialAuthenticationException(string message) : base(message) { }

        /// <summary>
        /// These three properties start unset. The demo client prints NormalizedRequestUri to show
        /// which URI a refused signature was computed over.
        /// </summary>
        public string AuthorizationHeader { get; set; }
        public string RequestMethod { get; set; }
        public string NormalizedRequestUri { get; set; }
    }

    public class MaximumDataSizeExceededException : SocialException
    {
        public MaximumDataSizeExceededException(string message) : base(message) { }
    }

    public class RateLimitExceededException : SocialException
    {
        /// <summary>
        /// The message is the same for every instance and does not include the four numbers.
        /// Callers must read them from these properties, which only this constructor sets.
        /// </summary>
        public RateLimitExceededException(long maximumRequests, long attempts, long timespan, long reset)
            : base("The maximum number of requests in the rate limit interval was exceeded.")
        {
            MaximumRequests = maximumRequests;
            Attempts = attempts;
            Timespan = timespan;
            Reset = reset;
        }

        public long MaximumRequests { get; private set; }
        public long Attempts { get; private set; }
        public long Timespan { get; private set; }
        public long Reset { get; private set; }
    }

    public class ExtensionSerializationException : SocialException
    {
        /// <summary>
        /// Always wraps a cause. Tests expect the adapter's message to name the class and the inner
        /// exception to be the Json.NET error.
        /// </summary>
        public ExtensionSerializationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
