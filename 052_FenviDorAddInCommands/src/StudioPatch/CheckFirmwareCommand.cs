/*
 * Opens the firmware information window when its menu item runs, with a new view model on each
 * run.
 */
using Torvoto.Infrastructure;
using FenviDor.HMI.Controls.PatchUpdate;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioPatch
{
    class CheckFirmwareCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var updateFirmwareViewModel = new FirmwareInformationViewModel();
            // ShowWindow is non-modal, so Run returns while the window stays open; null passes no
            // context.
            IoC.Resolve<Caliburn.Micro.IWindowManager>()
                .ShowWindow(updateFirmwareViewModel, null, ViewSettingsProvider.GetWindowSettings("UpdateFirmwareInfoView"));
        }
    }
}
