/*
 * Reads a response body as T only when the content's media type is "application/json", using the
 * Web API client formatters. Any other or absent content yields a completed task with null. A
 * charset parameter does not affect the check, but the comparison is case-sensitive.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace EPiServer.Social.Common.Rest
{
    public class ResponseMessageAdapter
    {
        public Task<T> Adapt<T>(HttpResponseMessage responseMessage) where T : class
        {
            if (!CanAdapt(responseMessage))
            {
                return Task.FromResult<T>(null);
            }

            return responseMessage.Content.ReadAsAsync<T>();
        }

        private bool CanAdapt(HttpResponseMessage responseMessage)
        {
            return responseMessage.Content != null && 
                responseMessage.Content.Headers.ContentType != null &&
                responseMessage.Content.Headers.ContentType.MediaType == "application/json";
        }
    }
}
