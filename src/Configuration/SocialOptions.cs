/*
 * The settings bound from the Episerver:SocialOptions section: the application id and Base64
 * secret that requests are signed with, the request timeout in milliseconds, and the named
 * service addresses. The data-annotation rules mark what a client cannot work without.
 */
using Microsoft.Extensions.Options;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace EPiServer.Social.Common.Rest.Configuration
{
    public class SocialOptions
    {
        [Required, ValidateObjectMembers]
        public AuthenticationOptions Authentication { get; set; }

        [Required, ValidateObjectMembers]
        public SettingsOptions Settings { get; set; }

        [Required, MinLength(1), ValidateEnumeratedItems]
        public List<EndpointOptions> Endpoints { get; set; }

        /// <summary>
        /// Gives the endpoint with the given name; an unknown name throws InvalidOperationException.
        /// </summary>
        public EndpointOptions GetEndpoint(string name)
        {
            return Endpoints.First(endpoint => endpoint.Name == name);
        }
    }

    public class AuthenticationOptions
    {
        [Required]
        public string ApplicationId { get; set; }

        [Required, Base64String]
        public string Secret { get; set; }
    }

    public class SettingsOptions
    {
        [Range(1, int.MaxValue)]
        public int Timeout { get; set; }
    }

    public class EndpointOptions
    {
        [Required]
        public string Name { get; set; }

        [Required, Url]
        public string Value { get; set; }
    }
}
