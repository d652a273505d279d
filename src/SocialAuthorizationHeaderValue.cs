#nullable enable
using System.Net.Http.Headers;

namespace EPiServer.Social.Common.Rest;

/// <summary>
/// Social authorization header value
/// </summary>
public class SocialAuthorizationHeaderValue
{
    /// <summary>
    /// Scheme
    /// </summary>
    public const string Scheme = "epi";

    /// <summary>
    /// Authentication header delimiters
    /// </summary>
    private static readonly string[] AuthenticationHeaderDelimiters = { ":" };

    /// <summary>
    /// Initializes a new instance of the <see cref="SocialAuthorizationHeaderValue" /> class.
    /// </summary>
    /// <param name="tenantId">The tenant id.</param>
    /// <param name="timestamp">The timestamp.</param>
    /// <param name="nonce">The nonce.</param>
    /// <param name="signature">The signature.</param>
    /// <exception cref="System.ArgumentException">
    /// A tenant ID is required.
    /// or
    /// A timestamp is required.
    /// or
    /// A nonce is required.
    /// or
    /// A signature is required.
    /// </exception>
    public SocialAuthorizationHeaderValue(string tenantId, string timestamp, string nonce, string signature) : this()
    {
        if (string.IsNullOrWhiteSpace(tenantId))
        {
            throw new ArgumentException("A tenant ID is required.");
        }

        if (string.IsNullOrWhiteSpace(timestamp))
        {
            throw new ArgumentException("A timestamp is required.");
        }

        if (string.IsNullOrWhiteSpace(nonce))
        {
            throw new ArgumentException("A nonce is required.");
        }

        if (string.IsNullOrWhiteSpace(signature))
        {
            throw new ArgumentException("A signature is required.");
        }

        TenantId = tenantId;
        Timestamp = timestamp;
        Nonce = nonce;
        Signature = signature;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="SocialAuthorizationHeaderValue" /> class from being created.
    /// </summary>
    private SocialAuthorizationHeaderValue()
    {
    }

    /// <summary>
    /// Gets the tenant identifier.
    /// </summary>
    /// <value>The tenant identifier.</value>
    public string TenantId { get; private set; }

    /// <summary>
    /// Gets the timestamp.
    /// </summary>
    /// <value>The timestamp.</value>
    public string Timestamp { get; private set; }

    /// <summary>
    /// Gets the nonce.
    /// </summary>
    /// <value>The nonce.</value>
    public string Nonce { get; private set; }

    /// <summary>
    /// Gets the signature.
    /// </summary>
    /// <value>The signature.</value>
    public string Signature { get; private set; }

    /// <summary>
    /// To the authentication header value.
    /// </summary>
    /// <returns>AuthenticationHeaderValue.</returns>
    public AuthenticationHeaderValue ToAuthenticationHeaderValue()
    {
        string parameters = $"{TenantId}:{Timestamp}:{Nonce}:{Signature}";
        return new AuthenticationHeaderValue(Scheme, parameters);
    }

    /// <summary>
    /// Tries the parse.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the input was parsed successfully, <c>false</c> otherwise.</returns>
    public static bool TryParse(string? input, out SocialAuthorizationHeaderValue? value)
    {
        value = null;

        if (AuthenticationHeaderValue.TryParse(input, out var authenticationHeaderValue))
        {
            TryParse(authenticationHeaderValue, out value);
        }

        return WasParsedSuccessfully(value);
    }

    /// <summary>
    /// Tries the parse.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the input was parsed successfully, <c>false</c> otherwise.</returns>
    public static bool TryParse(AuthenticationHeaderValue? input, out SocialAuthorizationHeaderValue? value)
    {
        value = null;

        if (IsKnownAuthorizationScheme(input))
        {
            var paramArray = input!.Parameter?.Split(AuthenticationHeaderDelimiters, StringSplitOptions.RemoveEmptyEntries);
            if (paramArray != null && paramArray.Length == 4)
            {
                value = new SocialAuthorizationHeaderValue
                {
                    TenantId = paramArray[0],
                    Timestamp = paramArray[1],
                    Nonce = paramArray[2],
                    Signature = paramArray[3],
                };
            }
        }

        return WasParsedSuccessfully(value);
    }

    /// <summary>
    /// Determines whether the input uses the known authorization scheme.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns><c>true</c> if the input uses the known scheme, <c>false</c> otherwise.</returns>
    private static bool IsKnownAuthorizationScheme(AuthenticationHeaderValue? input)
    {
        return null != input && input.Scheme == Scheme;
    }

    /// <summary>
    /// Determines whether the parse was successful.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if the input was parsed successfully, <c>false</c> otherwise.</returns>
    private static bool WasParsedSuccessfully(SocialAuthorizationHeaderValue? value)
    {
        return value != null;
    }
}
