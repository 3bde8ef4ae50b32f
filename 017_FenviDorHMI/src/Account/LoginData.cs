using System.IO;
using FenviDor.Account;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Account
{
    /// <summary>
    /// The saved login settings (user name, password, domain, tokens) that a login form is filled from.
    /// </summary>
    public class LoginData
    {
        /// <summary>
        /// The file the login settings are kept in (a LoginDto).
        /// </summary>
        public static string LoginSettings
        {
            get { return Path.Combine(PropertyService.ConfigDirectory, "LoginSettings.xml"); }
        }

        public LoginData(LoginDto dto)
        {
            Dto = dto ?? new LoginDto();
        }

        public LoginDto Dto { get; }
    }
}
