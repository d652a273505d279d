using System.Net;

namespace EPiServer.Social.Common.Rest.Tests;

/// <summary>
/// Innermost test handler: keeps the request it was sent and answers 200 without a network.
/// </summary>
public class RecordingHandler : HttpMessageHandler
{
    public HttpRequestMessage Request { get; private set; }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        Request = request;
        return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request });
    }
}
