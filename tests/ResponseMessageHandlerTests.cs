/*
 * Tests how ResponseMessageHandler turns failed responses into typed exceptions: 401, 413 and 429
 * map to their own exception types carrying request or header details, other failure statuses map
 * to SocialException with any JSON error body, and a success status passes without throwing.
 */
using System.Net;
using System.Net.Http.Headers;
using Xunit;

namespace EPiServer.Social.Common.Rest.Tests;

public class ResponseMessageHandlerTests
{
    private readonly ResponseMessageHandler handler = new TestResponseMessageHandler();

    /// <summary>
    /// Builds a response to a PUT with a mixed-case URI and an authorization header, so the tests
    /// can check what the exceptions copy from the request.
    /// </summary>
    private static HttpResponseMessage Response(int status, HttpContent content = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Put, "http://Reviews.Example/Items/A1");
        request.Headers.Authorization = new AuthenticationHeaderValue("epi", "app:1:n:s");
        return new HttpResponseMessage((HttpStatusCode)status) { RequestMessage = request, Content = content };
    }

    [Fact]
    public async Task UnauthorizedGivesTheRequestDetails()
    {
        var error = await Assert.ThrowsAsync<SocialAuthenticationException>(() => handler.HandleUnsuccessful(Response(401)));

        Assert.Equal("epi app:1:n:s", error.AuthorizationHeader);
        Assert.Equal("PUT", error.RequestMethod);
        // The scheme and parameter are joined by a space, and the whole URI is lowercased.
        Assert.Equal("http://reviews.example/items/a1", error.NormalizedRequestUri);
    }

    [Fact]
    public async Task TooLargeAndTooManyRequestsGiveTheirExceptions()
    {
        await Assert.ThrowsAsync<MaximumDataSizeExceededException>(() => handler.HandleUnsuccessful(Response(413)));

        var response = Response(429);
        response.Headers.Add("X-RateLimit-Limit", "10");
        response.Headers.Add("X-RateLimit-Interval", "60");
        response.Headers.Add("X-RateLimit-Used", "11");
        var error = await Assert.ThrowsAsync<RateLimitExceededException>(() => handler.HandleUnsuccessful(response));

        // Reset is -1 because no reset header was sent.
        Assert.Equal((10L, 60L, 11L, -1L), (error.MaximumRequests, error.Timespan, error.Attempts, error.Reset));
    }

    [Fact]
    public async Task OtherStatusesCarryTheJsonErrorBodyWhenThereIsOne()
    {
        var json = new StringContent("{\"Code\":\"NotFound\",\"Message\":\"No item A1\"}", System.Text.Encoding.UTF8, "application/json");
        var error = await Assert.ThrowsAsync<SocialException>(() => handler.HandleUnsuccessful(Response(404, json)));
        Assert.Equal((HttpStatusCode.NotFound, "NotFound", "No item A1"), (error.StatusCode, error.ErrorCode, error.Reason));

        var text = await Assert.ThrowsAsync<SocialException>(() => handler.HandleUnsuccessful(Response(500, new StringContent("oops"))));
        // A body that is not JSON leaves the code and reason as empty strings rather than null.
        Assert.Equal((HttpStatusCode.InternalServerError, "", ""), (text.StatusCode, text.ErrorCode, text.Reason));

        await handler.HandleUnsuccessful(Response(200));
    }

    /// <summary>
    /// An empty subclass, so only behavior supplied by ResponseMessageHandler itself is tested.
    /// </summary>
    private class TestResponseMessageHandler : ResponseMessageHandler
    {
    }
}
