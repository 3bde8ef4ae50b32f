/*
 * Opens the current HMI project's variable tag library manager when a project is open.
 */
using Torvoto.FsDataException;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using System.Diagnostics;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class VariableTagLibCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.OpenVariableTagLibManager();
                }
            }
            catch (FsDuplicateDriverException ex)
            {
                // A duplicate driver found while opening is fatal. The localized message is filled
                // with the original and the duplicate driver and shown, and then the process is
                // killed without a normal shutdown.
                FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:SoftwareLoading_DuplicateDriver}").FormatWith(ex.OriginalDriver, ex.DuplicateDriver));
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
