/*
 * Packs an extension object into an ExtensionRequest holding its JSON data, the full names of its
 * runtime type and every base type, and a type name with its assembly that the response side can
 * resolve later.
 */
using EPiServer.Social.Common.Rest.Contracts;

using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace EPiServer.Social.Common.Rest
{
    public class ExtensionRequestAdapter
    {
        private readonly ExtensionDataAdapter dataAdapter;
        
        public ExtensionRequestAdapter()
        {
            dataAdapter = new ExtensionDataAdapter();
        }

        public ExtensionRequest AdaptToExtensionRequest<TExtension>(TExtension extension)
        {
            // The runtime type is described, not TExtension, so a subclass instance passed as its
            // base type keeps its own name.
            var extensionType = extension.GetType();

            return new ExtensionRequest
            {
                Data = CreateJObject(extension),
                TypeHierarchy = CreateTypeHierarchy(extensionType),
                QualifiedType = CreateQualifiedType(extensionType)
            };
        }

        public string AdaptToExtensionType<TExtension>()
        {
            return typeof(TExtension).FullName;
        }

        private JObject CreateJObject<TExtension>(TExtension extension)
        {
            return dataAdapter.AdaptFromExtensionData(extension);
        }

        /// <summary>
        /// Walks BaseType until it is null, so a class Review deriving from Base gives the full
        /// names of Review, Base and then System.Object.
        /// </summary>
        private List<string> CreateTypeHierarchy(Type type)
        {
            var typeHierarchy = new List<string>
            {
                type.FullName
            };

            if (type.BaseType != null)
            {
                typeHierarchy.AddRange(CreateTypeHierarchy(type.BaseType));
            }

            return typeHierarchy;
        }

        private string CreateQualifiedType(Type extensionType)
        {
            // Uses the assembly's simple name with no space after the comma, for example
            // "Ns.Review,MyAssembly", a form that Type.GetType accepts.
            return String.Format("{0},{1}", extensionType.FullName, extensionType.Assembly.GetName().Name);
        }
    }
}
