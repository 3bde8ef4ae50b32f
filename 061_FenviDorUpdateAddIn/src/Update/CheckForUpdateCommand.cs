/*
 * Starts a user-requested update check and reports the outcome in a message box: it attaches
 * UpToDate and CheckingFailed handlers to the shared backend and then calls ForceCheckForUpdate.
 */
#region

using FenviDor.Asynchronous;
using FenviDor.Services.Fs;
using FenviDor.Update.AddIn.Update;
using Unity;
using wyDay.Controls;

#endregion

namespace FenviDor.Update.AddIn.Update
{
    public class CheckForUpdateCommand : ICSharpCode.Core.AbstractCommand
    {
        #region Public Methods

        /// <summary>
        ///     Executes a command
        /// </summary>
        public override void Run()
        {
            // The service is a container-controlled singleton, so this is the same backend whose
            // other events AutoUpdateService handles.
            IAutoUpdateService updateService = Torvoto.Infrastructure.IoC.Resolve<IAutoUpdateService>();
            AutomaticUpdaterBackend auBackend = updateService.AuBackend;
            // Removing the handler before adding it keeps repeated menu use from stacking
            // duplicate handlers (they are static: the menu item runs a new command each click).
            auBackend.UpToDate -= AuBackend_UpToDate;
            auBackend.UpToDate += AuBackend_UpToDate;
            auBackend.CheckingFailed -= AuBackendCheckingFailed;
            auBackend.CheckingFailed += AuBackendCheckingFailed;
            // If an update or progress window is already open, this only focuses it, and the
            // UpToDate handler stays attached until a later check ends.
            updateService.ForceCheckForUpdate();
        }

        /// <summary>
        /// Removes only UpToDate; this CheckingFailed handler stays attached once the command has
        /// run.
        /// </summary>
        private static void AuBackendCheckingFailed(object sender, FailArgs e)
        {
            var auBackend = (AutomaticUpdaterBackend) sender;
            auBackend.UpToDate -= AuBackend_UpToDate;
            LoggingService.Error("检查更新失败，失败原因：" + e.ErrorMessage);
            MessageLoop.InvokeAsync(
                () =>
                    {
                        MessageService.ShowMessage(StringParser.Parse("${res:Update_CheckingFailedMessage}"));
                    })
                .FireAndForget();
        }

        /// <summary>
        /// Detaches itself, so an up-to-date result from a later automatic check shows no message.
        /// </summary>
        private static void AuBackend_UpToDate(object sender, SuccessArgs e)
        {
            var auBackend = (AutomaticUpdaterBackend) sender;
            auBackend.UpToDate -= AuBackend_UpToDate;
            MessageLoop.InvokeAsync(() =>
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:Update_UpToDateMessage}"));
                }).FireAndForget();
        }

        #endregion
    }
}
