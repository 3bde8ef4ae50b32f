/*
 * Holds an access token and a refresh token as plain settable strings.
 */
namespace FenviDor.Hmi.Account
{
    public class TokenRefresher
    {
        public string Access_Token { get; set; }
        public string Refresh_Token { get; set; }
    }
}
