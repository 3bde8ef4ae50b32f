/*
 * Opens a modal login dialog when no account is logged in, prefilled from saved login settings,
 * and clears the login state unless the dialog is confirmed. The refresh reruns Init and turns any
 * failure into a localized network-error message. CheckLoginAsync awaits nothing, so it runs
 * synchronously.
 */
using Caliburn.Micro;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Torvoto.Services;
using FenviDor.Account;
using FenviDor.Hmi.Account;
using FenviDor.Hmi.Models.Account;
using FenviDor.Services;
using FenviDor.Utility;
using FenviDor.View;
using System;
using System.IO;
using System.Threading.Tasks;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        private async Task CheckLoginAsync()
        {
            if (Fs.AccountInformation.HasLoggedIn == false)
            {
                var dlg = IoC.Resolve<IWindowManager>();
                // Falls back to an empty LoginDto when no settings file exists, so the dialog
                // opens with blank fields.
                var dto = File.Exists(LoginData.LoginSettings)
                    ? DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings)
                    : new LoginDto();
                var result = dlg.ShowDialog(new LoginPopupViewModel
                {
                    Model = IoC.Resolve<LoginInfo>().Load(new LoginData(dto))
                }, null, WindowManagerSettings.DefaultShowDialogSettings);
                // Both false and null (closed without a result) reset the state to logged out,
                // with empty strings.
                if (result != true)
                {
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                }
            }
        }

        private async Task RefreshAsync()
        {
            try
            {
                await this.Init();
            }
            catch (Exception)
            {
                // Every exception from Init, not only network ones, shows this same message and is
                // then discarded.
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }
    }
}
