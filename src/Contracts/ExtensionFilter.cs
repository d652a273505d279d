/*
 * One node of an extension filter tree: its type ("and", "eq", "field", "value", ...), a value for
 * field and value nodes, and the child nodes of the others.
 */
using System.Collections.Generic;

namespace EPiServer.Social.Common.Rest.Contracts
{
    public class ExtensionFilter
    {
        public string Type { get; set; }
        public object Value { get; set; }
        public List<ExtensionFilter> Children { get; set; }
    }
}
