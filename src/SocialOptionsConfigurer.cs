/*
 * Fills SocialOptions from the "Episerver:SocialOptions" configuration section whenever the
 * options system calls Configure.
 */
using EPiServer.Social.Common.Rest.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace EPiServer.Social.Common.Rest;

internal class SocialOptionsConfigurer : IConfigureOptions<SocialOptions>
{
    private readonly IConfiguration _configuration;

    public SocialOptionsConfigurer(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public void Configure(SocialOptions options)
    {
        // Bind sets only the properties whose keys appear in the section, so the others keep their
        // defaults.
        _configuration.GetSection("Episerver:SocialOptions").Bind(options);
    }
}
