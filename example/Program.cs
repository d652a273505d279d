/*
 * Example caller of the client library, run against the service stand-in in stubs/SocialService.
 * The endpoint address and credentials come from appsettings.json. It stores two extensions, reads
 * one back, lists them with a criteria route, and shows the exceptions for an unknown id and for a
 * request signed with another secret. It exits with 1 when a step does not give what it expects.
 */
using System.Text;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Configuration;
using EPiServer.Social.Common.Rest.Contracts;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

var configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
using var provider = new ServiceCollection().AddSingleton<IConfiguration>(configuration).AddSocialCommon().BuildServiceProvider();
var options = provider.GetRequiredService<IOptions<SocialOptions>>().Value;
var responseHandler = new ExampleResponseHandler();
var requestAdapter = new ExtensionRequestAdapter();
var responseAdapter = new ExtensionResponseAdapter();

// 1. A client whose requests pass through the version and signing handlers from the container.
using var client = HttpClientFactory.Create(provider.GetRequiredService<ClientVersionMessageHandler>(), provider.GetRequiredService<AuthenticatingMessageHandler>());
client.BaseAddress = new Uri(options.GetEndpoint("extensions").Value);

// 2. A client for the same endpoint from the resolver, which loads appsettings.json itself.
var resolvedClient = new HttpClientFactoryResolver().Create("extensions").Create();
Console.WriteLine($"Resolved client: {resolvedClient.BaseAddress}, timeout {resolvedClient.Timeout.TotalMilliseconds} ms");

// 3. Store two extensions, one of them a subclass, and read one back.
Review[] reviews = { new Review { Title = "Solid", Rating = 3 }, new DetailedReview { Title = "Great", Rating = 5, Body = "Would buy again" } };
for (var i = 0; i < reviews.Length; i++)
{
    var body = JsonConvert.SerializeObject(requestAdapter.AdaptToExtensionRequest<Review>(reviews[i]));
    Console.WriteLine($"PUT extensions/review-{i + 1} {body}");
    var response = await client.PutAsync($"extensions/review-{i + 1}", new StringContent(body, Encoding.UTF8, "application/json"));
    await responseHandler.HandleUnsuccessful(response);
    Console.WriteLine($"  -> {(int)response.StatusCode}, sent X-Client-Version {response.RequestMessage.Headers.GetValues(ClientVersionMessageHandler.HeaderName).First()}, Authorization {response.RequestMessage.Headers.Authorization}");
}

var readBack = await resolvedClient.GetAsync("extensions/review-2");
await responseHandler.HandleUnsuccessful(readBack);
Console.WriteLine($"GET extensions/review-2 -> {Describe(responseAdapter.AdaptFromExtensionResponse<Review>(await readBack.Content.ReadAsAsync<ExtensionResponse>()))}");

// 4. List them with a sort rule and an extension filter written by the library's adapters.
var rating = new FieldExpression("Rating");
var filterAdapter = new FilterExpressionAdapter();
var route = new ExtensionsRouteFormatter()
    .WithExtensionType(requestAdapter.AdaptToExtensionType<Review>())
    .WithOffset("0").WithSize("10").WithCalculateTotalCount(true)
    .WithSort(new SortInfoAdapter().Adapt(new[] { new SortInfo(new SortField(rating), false) }))
    .WithExtensionFilter(filterAdapter.Adapt(filterAdapter.Adapt(new GreaterThanOrEqualToExpression(rating, new IntegerValueExpression(3)))))
    .Build();
Console.WriteLine($"GET {route}");
var listed = await client.GetAsync(route);
await responseHandler.HandleUnsuccessful(listed);
var page = await listed.Content.ReadAsAsync<ExtensionPage>();
Console.WriteLine($"  -> {page.TotalCount} in all: {string.Join("; ", page.Results.Select(result => Describe(responseAdapter.AdaptFromExtensionResponse<Review>(result))))}");

// 5. An unknown id gives a SocialException with the service's error code and reason.
try
{
    await responseHandler.HandleUnsuccessful(await client.GetAsync("extensions/no-such-review"));
    Console.WriteLine("GET extensions/no-such-review was not refused");
    return 1;
}
catch (SocialException ex)
{
    Console.WriteLine($"GET extensions/no-such-review -> SocialException status {(int)ex.StatusCode}, code {ex.ErrorCode}, reason {ex.Reason}");
}

// 6. A request signed with another secret is refused.
var otherSecret = new HmacAlgorithm(options.Authentication.ApplicationId, Convert.ToBase64String(Encoding.UTF8.GetBytes("not-the-secret")));
using var wronglySigned = HttpClientFactory.Create(new AuthenticatingMessageHandler(new HmacAuthenticationHeaderValueFactory(otherSecret)));
try
{
    await responseHandler.HandleUnsuccessful(await wronglySigned.GetAsync(new Uri(client.BaseAddress, "extensions/review-1")));
    Console.WriteLine("A request signed with another secret was not refused");
    return 1;
}
catch (SocialAuthenticationException ex)
{
    Console.WriteLine($"GET {ex.NormalizedRequestUri} signed with another secret -> {ex.GetType().Name}: {ex.Message}");
}

return 0;

static string Describe(Review review) => $"{review.GetType().Name} {JsonConvert.SerializeObject(review)}";

public class Review
{
    public string Title { get; set; }
    public int Rating { get; set; }
}

public class DetailedReview : Review
{
    public string Body { get; set; }
}

public class ExtensionPage
{
    public List<ExtensionResponse> Results { get; set; }
    public int? TotalCount { get; set; }
}

public class ExampleResponseHandler : ResponseMessageHandler
{
}

public class ExtensionsRouteFormatter : CriteriaRouteFormatter
{
    public override string Build()
    {
        return "extensions?" + queryString;
    }
}
