using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.Common.Rest;

/// <summary>
/// Interface IHmacAlgorithm
/// </summary>
public interface IHmacAlgorithm
{
    /// <summary>
    /// Gets the application identifier.
    /// </summary>
    /// <value>The application identifier.</value>
    string ApplicationId { get; }
      
    /// <summary>
    /// Gets the application secret.
    /// </summary>
    /// <value>The application secret.</value>
    string ApplicationSecret { get; }
      
    /// <summary>
    /// Computes the signature.
    /// </summary>
    /// <param name="hmacMessage">The HMAC message.</param>
    /// <returns>string.</returns>
    string ComputeSignature(HmacMessage? hmacMessage);
    
    /// <summary>
    /// Generates the timestamp.
    /// </summary>
    /// <returns>ulong.</returns>
    ulong GenerateTimestamp();
    
    /// <summary>
    /// Generates the nonce.
    /// </summary>
    /// <returns>string.</returns>
    string GenerateNonce();
}
