/*
 * Access token, its type and its expiry time, all kept as strings for XML storage.
 */
namespace FenviDor.Services.EventLog
{
    public class LocalTokenModel
    {
        public string AccessToken { get; set; }
        public string TokenType { get; set; }

        public string ExpiresTime { get; set; }
    }
}
