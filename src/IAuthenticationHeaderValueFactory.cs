using System.Net.Http.Headers;

namespace EPiServer.Social.Common.Rest;

/// <summary>
/// Interface IAuthenticationHeaderValueFactory
/// </summary>
public interface IAuthenticationHeaderValueFactory
{
    /// <summary>
    /// Creates the asynchronous.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <returns>Task{AuthenticationHeaderValue}.</returns>
    Task<AuthenticationHeaderValue?> CreateAsync(HttpRequestMessage? message);
}
