using Csla;
using FenviDor.Model;

namespace FenviDor.Hmi.Account
{
    /// <summary>
    /// What the login form edits: the user name, the password and the chosen server domain.
    /// </summary>
    public class LoginInfo : ModelBase<LoginInfo>
    {
        public static readonly PropertyInfo<string> UserNameProperty = RegisterProperty<string>(c => c.UserName);

        public string UserName
        {
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);

        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        public static readonly PropertyInfo<string> SelectedDomainKeyProperty = RegisterProperty<string>(c => c.SelectedDomainKey);

        public string SelectedDomainKey
        {
            get { return GetProperty(SelectedDomainKeyProperty); }
            set { SetProperty(SelectedDomainKeyProperty, value); }
        }

        /// <summary>
        /// Fills the form from the saved login settings and returns it.
        /// </summary>
        public LoginInfo Load(LoginData data)
        {
            UserName = data.Dto.UserName;
            Password = data.Dto.Password;
            SelectedDomainKey = data.Dto.SelectedDomainKey;
            return this;
        }
    }
}
