/*
 * The JSON body of a failed response: an error code and a message.
 */
namespace EPiServer.Social.Common.Rest.Contracts
{
    public class ErrorResponse
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
