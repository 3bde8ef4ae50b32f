using System;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// The cloud account the designer is signed in with: whether it is signed in, the user's name and the access
    /// token that the cloud calls carry.
    /// </summary>
    public static class AccountInformation
    {
        public static bool HasLoggedIn { get; private set; }

        public static string AccessToken { get; private set; }

        public static string UserName { get; private set; }

        /// <summary>
        /// Raised after the sign-in state changed.
        /// </summary>
        public static event EventHandler LoginStateChanged;

        public static void SetLoginState(bool hasLoggedIn, string accessToken, string userName)
        {
            HasLoggedIn = hasLoggedIn;
            AccessToken = accessToken;
            UserName = userName;
            LoginStateChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
