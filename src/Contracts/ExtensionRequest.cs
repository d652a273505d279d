/*
 * The extension data sent to the service: the JSON data, the full names of the extension's type
 * and its base types, and the qualified type name that the response side resolves.
 */
using Newtonsoft.Json.Linq;

using System.Collections.Generic;

namespace EPiServer.Social.Common.Rest.Contracts
{
    public class ExtensionRequest
    {
        public JObject Data { get; set; }
        public List<string> TypeHierarchy { get; set; }
        public string QualifiedType { get; set; }
    }
}
