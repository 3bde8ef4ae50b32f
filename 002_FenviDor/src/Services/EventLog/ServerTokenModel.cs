/*
 * Token response from the server, with snake_case names matching the JSON fields that Json.NET
 * reads.
 */
namespace FenviDor.Services.EventLog
{
    public class ServerTokenModel
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }
        public string scope { get; set; }
    }
}
