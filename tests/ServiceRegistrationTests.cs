/*
 * Tests AddSocialCommon against an in-memory configuration: options binding and validation,
 * resolution of the HMAC algorithm and message handlers, and that a caller's own IVersionResolver
 * registration survives. Each test builds its own provider, with or without the secret, and
 * disposes it.
 */
using EPiServer.Social.Common.Rest.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace EPiServer.Social.Common.Rest.Tests;

public class ServiceRegistrationTests
{
    private static readonly Version CallerVersion = new Version(4, 5, 6);

    private static ServiceProvider BuildProvider(bool withSecret)
    {
        // Keys follow the Episerver:SocialOptions section, and endpoints bind as an indexed list
        // of name and value pairs.
        var settings = new Dictionary<string, string>
        {
            ["Episerver:SocialOptions:Authentication:ApplicationId"] = "app",
            ["Episerver:SocialOptions:Settings:Timeout"] = "30000",
            ["Episerver:SocialOptions:Endpoints:0:Name"] = "reviews",
            ["Episerver:SocialOptions:Endpoints:0:Value"] = "http://reviews.example/",
        };
        // Leaving the secret out lets one test check that validation refuses incomplete options.
        if (withSecret)
        {
            settings["Episerver:SocialOptions:Authentication:Secret"] = "c2VjcmV0";
        }

        var services = new ServiceCollection();
        services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(settings).Build());
        // This is registered before AddSocialCommon, so the later type assertion shows that the
        // call keeps an existing registration.
        services.AddSingleton<IVersionResolver>(new FixedVersionResolver());
        services.AddSocialCommon();
        return services.BuildServiceProvider();
    }

    [Fact]
    public void AddSocialCommonBindsOptionsResolvesHandlersAndKeepsCallerRegistrations()
    {
        using var provider = BuildProvider(withSecret: true);

        var options = provider.GetRequiredService<IOptions<SocialOptions>>().Value;
        Assert.Equal(30000, options.Settings.Timeout);
        Assert.Equal("http://reviews.example/", options.GetEndpoint("reviews").Value);
        Assert.Equal("app", provider.GetRequiredService<IHmacAlgorithm>().ApplicationId);
        Assert.Equal("c2VjcmV0", provider.GetRequiredService<IHmacAlgorithm>().ApplicationSecret);
        Assert.NotNull(provider.GetRequiredService<AuthenticatingMessageHandler>());
        Assert.IsType<FixedVersionResolver>(provider.GetRequiredService<IVersionResolver>());
    }

    [Fact]
    public void OptionsWithoutARequiredValueAreRefusedWhenRead()
    {
        using var provider = BuildProvider(withSecret: false);

        // Building the provider succeeds, and the failure appears only once the options Value is
        // read.
        var error = Assert.Throws<OptionsValidationException>(() => provider.GetRequiredService<IOptions<SocialOptions>>().Value);
        Assert.Contains("Secret", error.Message);
    }

    [Fact]
    public async Task ClientVersionHandlerSetsTheResolvedVersion()
    {
        using var provider = BuildProvider(withSecret: true);
        var recorder = new RecordingHandler();
        var handler = provider.GetRequiredService<ClientVersionMessageHandler>();
        // The container's handler gets the recorder as its inner handler, so the outgoing request
        // can be inspected without a network.
        handler.InnerHandler = recorder;

        using var client = new HttpClient(handler);
        var request = new HttpRequestMessage(HttpMethod.Get, "http://reviews.example/");
        // A preset header value checks that the handler replaces rather than adds: the recorded
        // header holds one value, the resolved version.
        request.Headers.Add("X-Client-Version", "0.0");
        await client.SendAsync(request);

        Assert.Equal(new[] { "4.5.6" }, recorder.Request.Headers.GetValues("X-Client-Version"));
    }

    private class FixedVersionResolver : IVersionResolver
    {
        public Version GetVersion()
        {
            return CallerVersion;
        }
    }
}
