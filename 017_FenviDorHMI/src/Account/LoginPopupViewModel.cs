using FenviDor.View;

namespace FenviDor.Hmi.Account
{
    /// <summary>
    /// The login dialog over a LoginInfo. The cloud sign-in itself is not rebuilt: the dialog
    /// only closes with false, so its callers stay signed out.
    /// </summary>
    public class LoginPopupViewModel : ConductorWithModelBase<object, LoginInfo>
    {
        public void Cancel()
        {
            TryClose(false);
        }
    }
}
