/*
 * Converts extension objects to and from JSON objects using one fixed set of serializer settings.
 * Every serializer failure is wrapped in an ExtensionSerializationException that names the
 * extension class. The request adapter uses the write direction and the response adapter uses the
 * read direction, so both directions share the same settings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;

namespace EPiServer.Social.Common.Rest
{
    internal class ExtensionDataAdapter
    {
        private readonly JsonSerializerSettings jsonSettings;
        
        public ExtensionDataAdapter()
        {
            // Type names are never written, null properties are left out, and a reference loop
            // raises an error instead of being cut. Classes that have only a non-public
            // parameterless constructor can still be rebuilt.
            jsonSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
	            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
	            NullValueHandling = NullValueHandling.Ignore,
	            Formatting = Formatting.None,
                ReferenceLoopHandling = ReferenceLoopHandling.Error,
            };
        }

        public JObject AdaptFromExtensionData<TExtension>(TExtension data)
        {
            JObject extensionData = null;

            try
            {
                var jsonSerializer = JsonSerializer.Create(jsonSettings);
                // A value that does not serialize to a JSON object, such as a string or an array,
                // makes FromObject throw, and the catch below wraps that as well.
                extensionData = JObject.FromObject(data, jsonSerializer);
            }
            catch (Exception ex)
            {
                throw new ExtensionSerializationException("An error occured while attempting to serialize extension data. The extension class "
                    + typeof(TExtension).Name + " may not be suitable for successful storage.", ex);
            }

            return extensionData;
        }

        public TExtension AdaptToExtensionData<TExtension>(JObject jObject, Type actualType) where TExtension : class
        {
            object extensionData;

            try
            {
                using (JsonReader reader = jObject.CreateReader())
                {
                    extensionData = JsonSerializer.Create(jsonSettings).Deserialize(reader, actualType);
                }
            }
            catch (Exception ex)
            {
                throw new ExtensionSerializationException("An error occurred while attempting to deserialize extension data. The extension class "
                    + actualType.Name + " may not be suitable for successful serialization.", ex);
            }

            // The object is built as the stored runtime type; if that type is not assignable to
            // TExtension, the as cast yields null rather than throwing.
            return extensionData as TExtension;
        }
    }
}
