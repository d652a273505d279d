/*
 * STAND-IN of the Social REST service, for trying the client library on this machine; it is not
 * the real service. It checks the epi HMAC Authorization header (401), a request body byte limit
 * (413) and a fixed-window request limit (429 with X-RateLimit headers), and keeps extensions in
 * memory: PUT /extensions/{id}, GET /extensions/{id} and GET /extensions?extensionType=...
 * It evaluates extensionType, includeSubclasses, offset, size and calculateTotalCount; it does NOT
 * evaluate the sort and extensionFilter query keys, which it ignores.
 * Start: dotnet run --project stubs/SocialService -- --urls http://127.0.0.1:5080
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Configuration;
using EPiServer.Social.Common.Rest.Contracts;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;

var app = WebApplication.CreateBuilder(args).Build();
var authentication = app.Configuration.GetSection("Episerver:SocialOptions:Authentication").Get<AuthenticationOptions>();
var limits = app.Configuration.GetSection("Limits");
var maxRequestBytes = limits.GetValue<int>("MaxRequestBytes");
var maxRequests = limits.GetValue<int>("MaxRequests");
var interval = TimeSpan.FromSeconds(limits.GetValue<int>("IntervalSeconds"));
var windowStart = DateTime.UtcNow;
var used = 0;
var store = new ConcurrentDictionary<string, ExtensionRequest>();

app.Use(async (context, next) =>
{
    var request = context.Request;
    using var body = new MemoryStream();
    await request.Body.CopyToAsync(body);
    var bodyBytes = body.ToArray();
    request.Body = new MemoryStream(bodyBytes);

    if (!IsSignedWithConfiguredSecret(context, bodyBytes))
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }

    if (bodyBytes.Length > maxRequestBytes)
    {
        context.Response.StatusCode = StatusCodes.Status413PayloadTooLarge;
        return;
    }

    int count;
    DateTime resetAt;
    lock (store)
    {
        if (DateTime.UtcNow - windowStart >= interval)
        {
            windowStart = DateTime.UtcNow;
            used = 0;
        }
        count = ++used;
        resetAt = windowStart + interval;
    }

    if (count > maxRequests)
    {
        context.Response.StatusCode = StatusCodes.Status429TooManyRequests;
        context.Response.Headers["X-RateLimit-Limit"] = maxRequests.ToString();
        context.Response.Headers["X-RateLimit-Interval"] = ((long)interval.TotalSeconds).ToString();
        context.Response.Headers["X-RateLimit-Used"] = count.ToString();
        context.Response.Headers["X-RateLimit-Reset"] = ((long)Math.Ceiling((resetAt - DateTime.UtcNow).TotalSeconds)).ToString();
        return;
    }

    await next();
});

app.MapPut("/extensions/{id}", async (string id, HttpRequest request) =>
{
    var extension = JsonConvert.DeserializeObject<ExtensionRequest>(await new StreamReader(request.Body).ReadToEndAsync());
    store[id] = extension;
    return Json(ToResponse(extension));
});

app.MapGet("/extensions/{id}", (string id) => store.TryGetValue(id, out var extension)
    ? Json(ToResponse(extension))
    : Json(new ErrorResponse { Code = "ExtensionNotFound", Message = $"No extension is stored under the id '{id}'." }, StatusCodes.Status404NotFound));

app.MapGet("/extensions", (string extensionType, bool? includeSubclasses, int? offset, int? size, bool? calculateTotalCount) =>
{
    var matches = store.OrderBy(entry => entry.Key, StringComparer.Ordinal).Select(entry => entry.Value)
        .Where(extension => includeSubclasses == false
            ? extension.TypeHierarchy[0] == extensionType
            : extension.TypeHierarchy.Contains(extensionType))
        .ToList();
    var page = matches.Skip(offset ?? 0).Take(size ?? 10).Select(ToResponse).ToList();
    return Json(new { Results = page, TotalCount = calculateTotalCount == true ? matches.Count : (int?)null });
});

app.Run();

bool IsSignedWithConfiguredSecret(HttpContext context, byte[] bodyBytes)
{
    if (!SocialAuthorizationHeaderValue.TryParse(context.Request.Headers.Authorization.ToString(), out var header)
        || header.TenantId != authentication.ApplicationId)
    {
        return false;
    }

    // The URI is rebuilt from the request target as received, so it matches what the client signed.
    var rawTarget = context.Features.Get<IHttpRequestFeature>().RawTarget;
    var message = new HmacMessage()
        .AddTenantId(header.TenantId)
        .AddNonce(header.Nonce)
        .AddRequestMethod(context.Request.Method)
        .AddRequestUri(new Uri($"{context.Request.Scheme}://{context.Request.Host}{rawTarget}"))
        .AddRequestContent(bodyBytes)
        .AddTimestamp(header.Timestamp);
    var expected = new HmacAlgorithm(authentication.ApplicationId, authentication.Secret).ComputeSignature(message);

    return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(header.Signature));
}

static ExtensionResponse ToResponse(ExtensionRequest extension)
{
    return new ExtensionResponse { Data = extension.Data, QualifiedType = extension.QualifiedType };
}

static IResult Json(object value, int statusCode = StatusCodes.Status200OK)
{
    return Results.Content(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8, statusCode);
}
