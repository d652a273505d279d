/*
 * Registers the options setup, HMAC signing services and outgoing-request message handlers that
 * Social clients resolve. The TryAdd calls keep any registration the caller made earlier, so these
 * act as defaults.
 */
using EPiServer.Social.Common.Rest.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace EPiServer.Social.Common.Rest
{
    /// <summary>
    /// Extensions for registering default <see cref="IServiceCollection"/> definitions.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds services and configuration for complete Social clients.
        /// </summary>
        public static IServiceCollection AddSocialCommon(this IServiceCollection services)
        {
            // Configure SocialOptions and validate during start up
            services.TryAddEnumerable(ServiceDescriptor.Singleton<IConfigureOptions<SocialOptions>, SocialOptionsConfigurer>());
            // The data-annotation rules on SocialOptions are checked when the options value is
            // built, and a broken rule throws OptionsValidationException.
            services.AddOptions<SocialOptions>().ValidateDataAnnotations();

            // Resolving version depends on SocialOptions
            services.TryAddSingleton<IVersionResolver, AssemblyVersionResolver>();
            services.TryAddSingleton<IHmacAlgorithm, HmacAlgorithm>();
            services.TryAddSingleton<IAuthenticationHeaderValueFactory, HmacAuthenticationHeaderValueFactory>();
            
            // Message handlers for outgoing requests
            services.TryAddTransient<AuthenticatingMessageHandler>();
            // Transient, so each resolution returns a new handler, because one handler instance
            // cannot be shared by several HTTP pipelines.
            services.TryAddTransient<ClientVersionMessageHandler>();

            return services;
        }
    }
}
