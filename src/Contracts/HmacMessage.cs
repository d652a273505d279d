/*
 * The message that a request's signature is computed over. Each Add method appends one part and
 * returns the same message, and ToBytes gives the parts' bytes in the order they were added: text
 * as UTF-8, the request URI as its lower-cased absolute form, and the body bytes as they are.
 */
using System;
using System.IO;
using System.Text;

namespace EPiServer.Social.Common.Rest.Contracts
{
    public class HmacMessage
    {
        private readonly MemoryStream bytes = new MemoryStream();

        public HmacMessage AddTenantId(string tenantId)
        {
            return AddText(tenantId);
        }

        public HmacMessage AddNonce(string nonce)
        {
            return AddText(nonce);
        }

        public HmacMessage AddRequestMethod(string requestMethod)
        {
            return AddText(requestMethod);
        }

        public HmacMessage AddRequestUri(Uri requestUri)
        {
            return AddText(requestUri.AbsoluteUri.ToLower());
        }

        public HmacMessage AddRequestContent(byte[] content)
        {
            bytes.Write(content, 0, content.Length);

            return this;
        }

        public HmacMessage AddTimestamp(string timestamp)
        {
            return AddText(timestamp);
        }

        public byte[] ToBytes()
        {
            return bytes.ToArray();
        }

        private HmacMessage AddText(string text)
        {
            return AddRequestContent(Encoding.UTF8.GetBytes(text));
        }
    }
}
