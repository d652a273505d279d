/*
 * Checks that a resolved endpoint client carries its configured base address and timeout, and that
 * a factory given that address in other letter case returns the same instance.
 */
using Xunit;

namespace EPiServer.Social.Common.Rest.Tests;

public class HttpClientFactoryTests
{
    [Fact]
    public void ResolverGivesOneClientPerAddressWithTheConfiguredTimeout()
    {
        var client = new HttpClientFactoryResolver().Create("reviews").Create();

        Assert.Equal(new Uri("http://reviews.example:8080/api/"), client.BaseAddress);
        Assert.Equal(TimeSpan.FromMilliseconds(2500), client.Timeout);
        Assert.Same(client, new CachingHttpClientFactory("HTTP://REVIEWS.EXAMPLE:8080/API/", 1, null).Create());
    }
}
