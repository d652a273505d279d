/*
 * Reads the first value of a response header converted to T. It falls back to the default when the
 * header is absent, when its first value is blank, or when conversion throws. For "100" with a
 * long default, the result is 100.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;

namespace EPiServer.Social.Common.Rest
{
    public static class HttpResponseHeadersExtensions
    {
        public static T GetValue<T>(this HttpResponseHeaders headers, string name, T defaultValue)
        {
            T value = defaultValue;

            IEnumerable<string> values;
            if (headers.TryGetValues(name, out values) && !string.IsNullOrWhiteSpace(values.FirstOrDefault()))
            {
                try
                {
                    value = (T)System.Convert.ChangeType(values.First(), typeof(T));
                }
                catch
                {
                }
            }

            return value;
        }
    }
}
