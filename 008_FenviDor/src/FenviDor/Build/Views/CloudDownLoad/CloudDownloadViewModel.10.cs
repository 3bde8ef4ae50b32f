/*
 * Ensures a user is logged in through a modal login dialog, and runs initialization while turning
 * any failure into a localized network error message instead of an exception.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Account;
using FenviDor.Hmi.Account;
using FenviDor.Hmi.Models.Account;
using FenviDor.Utility;
using FenviDor.View;
namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel:Screen
    {
        private async Task LoginAsync()
        {
            // The dialog is shown only when the shared account state reports no login.
            if(!FenviDor.Services.Fs.AccountInformation.HasLoggedIn)
            {
                IWindowManager manager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
                // Saved login settings prefill the dialog when the file exists; otherwise an empty
                // LoginDto is used.
                LoginDto loginData = System.IO.File.Exists(LoginData.LoginSettings) ? DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings) : new LoginDto();

                LoginPopupViewModel loginPopupViewModel = new LoginPopupViewModel
                {
                    Model = Torvoto.Infrastructure.IoC.Resolve<LoginInfo>().Load(new LoginData(loginData)),
                };

                bool? result = manager.ShowDialog(loginPopupViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                // A dialog result of false or null falls through and clears the login state.
                if (result == true) { return; }

                FenviDor.Services.Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
            }
        }

        public async Task ApplyBoxPasswordAsync()
        {
            try
            {
                await InitializeAsync();
            }
            catch (Exception)
            {
                // Every exception from InitializeAsync ends here, so callers never see it.
                FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }
    }
}
