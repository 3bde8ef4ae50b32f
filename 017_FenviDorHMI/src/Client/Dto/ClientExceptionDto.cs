/*
 * Holds an error code and a message as two plain settable strings.
 */
namespace Client.Dto
{
    public class ClientExceptionDto
    {
        public string ErrorCode { get; set; }

        public string Message { get; set; }
    }
}
