/*
 * Holds an extension's JSON data, type hierarchy, data type and qualified type name as properties
 * that are set once in the constructor; the list and the JSON object are kept by reference, not
 * copied.
 */
using Newtonsoft.Json.Linq;

using System.Collections.Generic;

namespace EPiServer.Social.Common.Rest
{
    public class ExtensionDocument
    {
        public ExtensionDocument(JObject data, List<string> typeHierarchy, string dataType, string qualifiedType)
        {
            Data = data;
            TypeHierarchy = typeHierarchy;
            DataType = dataType;
            QualifiedType = qualifiedType;
        }

        public JObject Data { get; private set; }
        public List<string> TypeHierarchy { get; private set; }
        public string DataType { get; private set; }
        public string QualifiedType { get; private set; }
    }
}
