namespace EPiServer.Social.Common.Rest;

/// <summary>
/// Resolves the client version as the version of this library's assembly.
/// </summary>
public class AssemblyVersionResolver : IVersionResolver
{
    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>Version.</returns>
    public Version GetVersion()
    {
        return typeof(AssemblyVersionResolver).Assembly.GetName().Version;
    }
}
