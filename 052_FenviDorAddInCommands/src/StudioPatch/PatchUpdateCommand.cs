/*
 * Opens the patch update window when its menu item runs, with a new view model on each run.
 */
using Torvoto.Infrastructure;
using FenviDor.Services.Fs;
using FenviDor.PatchUpdate;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioPatch
{
    class PatchUpdateCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var updatePatchInfoViewModel = new PatchUpdateViewModel();
            // The window is non-modal, and its size and placement settings come from the named
            // view entry.
            IoC.Resolve<Caliburn.Micro.IWindowManager>()
            .ShowWindow(updatePatchInfoViewModel, null, ViewSettingsProvider.GetWindowSettings("UpdatePatchInfoView"));
        }
    }
}
