/*
 * The extension data returned by the service: the JSON data and the qualified type name to rebuild
 * it as.
 */
using Newtonsoft.Json.Linq;

namespace EPiServer.Social.Common.Rest.Contracts
{
    public class ExtensionResponse
    {
        public JObject Data { get; set; }
        public string QualifiedType { get; set; }
    }
}
