namespace EPiServer.Social.Common.Rest;

/// <summary>
/// Interface IVersionResolver
/// </summary>
public interface IVersionResolver
{
    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>Version.</returns>
    Version GetVersion();
}
