/*
 * Supplies the pieces of a signed request: the application id, a UTC timestamp in milliseconds, a
 * random nonce, and a Base64 HMAC-SHA256 signature over a message's bytes.
 */
using System;
using System.Security.Cryptography;

using EPiServer.Social.Common.Rest.Configuration;
using EPiServer.Social.Common.Rest.Contracts;
using Microsoft.Extensions.Options;

namespace EPiServer.Social.Common.Rest
{
    public class HmacAlgorithm : IHmacAlgorithm
    {
        public HmacAlgorithm(string applicationId, string applicationSecret)
        {
            ApplicationId = applicationId;
            ApplicationSecret = applicationSecret;
        }

        /// <summary>
        /// Takes the application id and secret from the configured options.
        /// </summary>
        public HmacAlgorithm(IOptions<SocialOptions> options)
            : this(options.Value.Authentication.ApplicationId, options.Value.Authentication.Secret)
        {
        }

        public string ApplicationId { get; private set; }
        public string ApplicationSecret { get; private set; }

        public string ComputeSignature(HmacMessage message)
        {
            byte[] messageHash;

            // The secret must be Base64 text, which is decoded into the raw key; any other text
            // makes FromBase64String throw a FormatException.
            using (var hmacSha256 = new HMACSHA256(Convert.FromBase64String(ApplicationSecret)))
            {
                messageHash = hmacSha256.ComputeHash(message.ToBytes());
            }

            return Convert.ToBase64String(messageHash);
        }

        public ulong GenerateTimestamp()
        {
            return DateTime.UtcNow.AsMillisecondsFromUnixEpoch();
        }

        public string GenerateNonce()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each request gets a fresh
            // nonce.
            return Guid.NewGuid().ToString("N");
        }
    }
}
