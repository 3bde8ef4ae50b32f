/*
 * Opens the device tag library manager of the current HMI project; when no project is open the
 * command does nothing.
 */
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class DeviceTagCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.OpenDeviceTagLibManager();
            }
        }
    }
}
