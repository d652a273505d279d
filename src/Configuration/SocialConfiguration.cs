/*
 * Loads the social settings for callers without a service container: the Episerver:SocialOptions
 * section of appsettings.json in the application's base directory, bound as in AddSocialCommon.
 */
using Microsoft.Extensions.Configuration;

using System;

namespace EPiServer.Social.Common.Rest.Configuration
{
    public static class SocialConfiguration
    {
        public static SocialOptions Load()
        {
            var configuration = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();
            var options = new SocialOptions();

            new SocialOptionsConfigurer(configuration).Configure(options);

            return options;
        }
    }
}
