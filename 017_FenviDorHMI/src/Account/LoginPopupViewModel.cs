using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviDor.Account;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;

namespace FenviDor.Hmi.Account
{
    /// <summary>
    /// The login dialog over a LoginInfo: its item is the login form (LoginViewModel) on the same model. Login signs
    /// in to the cloud server (the "FBoxServer" setting) with the form's name and password, as InternationalCommand's
    /// silent sign-in does, keeps the tokens in the login settings and closes with true.
    /// </summary>
    public class LoginPopupViewModel : ConductorWithModelBase<object, LoginInfo>
    {
        protected override void OnModelChanged(LoginInfo oldModel, LoginInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            ActivateItem(new LoginViewModel { Model = newModel });
        }

        public void Login()
        {
            try
            {
                var parms = new Dictionary<string, string>
                {
                    { "username", Model.UserName },
                    { "password", Model.Password }
                };
                var token = Task.Run(() => HttpClientHelper.TryGetAsync<TokenRefresher>("/api/firmware/account/gettoken", parms)).Result;
                var user = Task.Run(() => HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser", token.Access_Token)).Result;
                AccountInformation.SetLoginState(true, token.Access_Token, user.Name);
                DataContractSerializerHelper.SaveDto(new LoginDto
                {
                    UserName = Model.UserName,
                    SelectedDomainKey = Model.SelectedDomainKey,
                    AccessToken = token.Access_Token,
                    RefreshToken = token.Refresh_Token,
                    IsLoggedIn = true
                }, LoginData.LoginSettings);
            }
            catch (Exception ex)
            {
                MessageService.ShowError((ex.InnerException ?? ex).Message);
                return;
            }
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
