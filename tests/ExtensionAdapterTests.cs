/*
 * Tests the extension adapters. A subclass stored as its base type comes back as the subclass with
 * its data intact. A qualified type that is not the requested type gives null without being built.
 * A Json.NET serialization failure comes out as ExtensionSerializationException.
 */
using EPiServer.Social.Common.Rest.Contracts;
using Newtonsoft.Json;
using Xunit;

namespace EPiServer.Social.Common.Rest.Tests;

public class Review
{
    public string Title { get; set; }
    public int Rating { get; set; }
}

public class DetailedReview : Review
{
    public string Body { get; set; }
}

public class SelfReferencing
{
    /// <summary>
    /// Returning this makes serialization hit a reference loop. By default Json.NET throws
    /// JsonSerializationException for such a loop.
    /// </summary>
    public SelfReferencing Self => this;
}

public class Unrelated
{
    /// <summary>
    /// Static counter raised by the constructor. The test uses it to show the adapter never built
    /// this type. It stays 0 only while nothing else constructs Unrelated.
    /// </summary>
    public static int Built;

    public Unrelated() => Built++;
}

public class ExtensionAdapterTests
{
    [Fact]
    public void SubclassSurvivesTheRoundTripWithItsTypeAndHierarchy()
    {
        var request = new ExtensionRequestAdapter().AdaptToExtensionRequest<Review>(new DetailedReview { Title = "Good", Rating = 4, Body = "Long" });

        // The hierarchy runs from the runtime type up through Review to System.Object.
        Assert.Equal(new[] { typeof(DetailedReview).FullName, typeof(Review).FullName, "System.Object" }, request.TypeHierarchy);
        // The extension type, by contrast, is the generic argument, not the runtime type.
        Assert.Equal(typeof(Review).FullName, new ExtensionRequestAdapter().AdaptToExtensionType<Review>());

        var response = JsonConvert.DeserializeObject<ExtensionResponse>(JsonConvert.SerializeObject(request));
        var review = new ExtensionResponseAdapter().AdaptFromExtensionResponse<Review>(response);

        var detailed = Assert.IsType<DetailedReview>(review);
        Assert.Equal(("Good", 4, "Long"), (detailed.Title, detailed.Rating, detailed.Body));

        response.QualifiedType = typeof(Unrelated).AssemblyQualifiedName;
        // Unrelated is not a Review, so the result is null. Built staying 0 shows the check
        // happens before any instance is created.
        Assert.Null(new ExtensionResponseAdapter().AdaptFromExtensionResponse<Review>(response));
        Assert.Equal(0, Unrelated.Built);
    }

    [Fact]
    public void ObjectThatCannotSerializeGivesExtensionSerializationException()
    {
        var error = Assert.Throws<ExtensionSerializationException>(() => new ExtensionRequestAdapter().AdaptToExtensionRequest(new SelfReferencing()));

        Assert.Contains(nameof(SelfReferencing), error.Message);
        Assert.IsType<JsonSerializationException>(error.InnerException);
    }
}
