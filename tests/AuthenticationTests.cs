/*
 * Tests HMAC request signing end to end in memory. A recording inner handler captures the request
 * after AuthenticatingMessageHandler has signed it. The test then parses the epi Authorization
 * header and recomputes the signature from the same parts, which shows a receiver can verify it. A
 * second test checks the header value format that TryParse accepts.
 */
using System.Net.Http.Headers;
using System.Text;
using EPiServer.Social.Common.Rest.Contracts;
using Xunit;

namespace EPiServer.Social.Common.Rest.Tests;

public class AuthenticationTests
{
    /// <summary>
    /// Given in Base64, the form SocialOptions requires for the secret.
    /// </summary>
    private const string Secret = "c2JjrwM1UBxcoK8yn5WisAIdpSD=";

    [Fact]
    public async Task SignedRequestCarriesASignatureThatTheReceiverCanRecompute()
    {
        var recorder = new RecordingHandler();
        var handler = new AuthenticatingMessageHandler(new HmacAuthenticationHeaderValueFactory(new HmacAlgorithm("app", Secret)))
        {
            // The recording handler takes the place of the network, so the request is captured
            // exactly as signed.
            InnerHandler = recorder
        };
        using var client = new HttpClient(handler);
        // The mixed-case host, path and query check that case does not matter. HmacMessage
        // lower-cases the absolute URI, so the lower-case URI at 871 must yield the same
        // signature.
        await client.PostAsync("http://Reviews.Example/Items?Size=2", new StringContent("{\"a\":1}"));

        var authorization = recorder.Request.Headers.Authorization;
        Assert.Equal("epi", authorization.Scheme);
        Assert.True(SocialAuthorizationHeaderValue.TryParse(authorization, out var header));
        Assert.Equal("app", header.TenantId);

        // Rebuilds the signed parts in the order tenant, nonce, method, URI, body, timestamp. The
        // nonce and timestamp come from the parsed header because they change on each request.
        HmacMessage Message(string body) => new HmacMessage()
            .AddTenantId("app")
            .AddNonce(header.Nonce)
            .AddRequestMethod("POST")
            .AddRequestUri(new Uri("http://reviews.example/items?size=2"))
            .AddRequestContent(Encoding.UTF8.GetBytes(body))
            .AddTimestamp(header.Timestamp);

        Assert.Equal(new HmacAlgorithm("app", Secret).ComputeSignature(Message("{\"a\":1}")), header.Signature);
        // Changing one body byte, 1 to 2, changes the signature.
        Assert.NotEqual(new HmacAlgorithm("app", Secret).ComputeSignature(Message("{\"a\":2}")), header.Signature);
        // So does signing with another secret.
        Assert.NotEqual(new HmacAlgorithm("app", "b3RoZXI=").ComputeSignature(Message("{\"a\":1}")), header.Signature);
    }

    [Fact]
    public void HeaderValueParsesOnlyTheEpiSchemeWithFourParts()
    {
        // The constructor order is tenant, timestamp, nonce, signature, as the tuple below checks.
        var written = new SocialAuthorizationHeaderValue("app", "1500", "abc", "c2ln").ToAuthenticationHeaderValue();

        Assert.True(SocialAuthorizationHeaderValue.TryParse(written.ToString(), out var parsed));
        Assert.Equal(("app", "1500", "abc", "c2ln"), (parsed.TenantId, parsed.Timestamp, parsed.Nonce, parsed.Signature));
        // Parsing accepts only the epi scheme and exactly four colon-separated parts, so three or
        // five parts fail.
        Assert.False(SocialAuthorizationHeaderValue.TryParse(new AuthenticationHeaderValue("Bearer", "app:1500:abc:c2ln"), out _));
        Assert.False(SocialAuthorizationHeaderValue.TryParse("epi app:1500:abc", out _));
        Assert.False(SocialAuthorizationHeaderValue.TryParse("epi app:1500:abc:c2ln:more", out _));
    }
}
