namespace EPiServer.Social.Common.Rest;

/// <summary>
/// Interface IHttpClientFactory
/// </summary>
public interface IHttpClientFactory
{
    /// <summary>
    /// Creates an HTTP client for the service.
    /// </summary>
    /// <returns>HttpClient.</returns>
    HttpClient Create();
}
