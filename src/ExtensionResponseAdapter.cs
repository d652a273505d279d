/*
 * Rebuilds an extension object from a response by resolving its stored qualified type name to a
 * Type. The data and that type are then handed to the data adapter, unless that type is not the
 * requested one. Resolved types are kept in a process-wide cache keyed by the exact name string.
 */
using EPiServer.Social.Common.Rest.Contracts;

using System;
using System.Collections.Concurrent;

namespace EPiServer.Social.Common.Rest
{
    public class ExtensionResponseAdapter
    {
        /// <summary>
        /// This cache is static, so all instances share it, and its string keys are compared
        /// case-sensitively.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> typeCache;
        
        private readonly ExtensionDataAdapter dataAdapter;

        static ExtensionResponseAdapter()
        {
            typeCache = new ConcurrentDictionary<string, Type>();
        }

        public ExtensionResponseAdapter()
        {
            dataAdapter = new ExtensionDataAdapter();
        }

        public TExtension AdaptFromExtensionResponse<TExtension>(ExtensionResponse extensionResponse) where TExtension : class
        {
            Type extensionType = GetExtensionType(extensionResponse.QualifiedType);

            // A stored type that is not a TExtension gives null without being built.
            if (extensionType != null && !typeof(TExtension).IsAssignableFrom(extensionType))
            {
                return null;
            }

            return dataAdapter.AdaptToExtensionData<TExtension>(extensionResponse.Data, extensionType);
        }

        private static Type GetExtensionType(string qualifiedTypeName)
        {
            Type extensionType;

            if (!typeCache.TryGetValue(qualifiedTypeName, out extensionType))
            {
                extensionType = Type.GetType(qualifiedTypeName);

                // A name that does not resolve is stored as null too, so later lookups return null
                // without calling Type.GetType again.
                typeCache[qualifiedTypeName] = extensionType;
            }

            return extensionType;
        }
    }
}
