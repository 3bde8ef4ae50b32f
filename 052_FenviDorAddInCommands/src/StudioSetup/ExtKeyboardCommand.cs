/*
 * Menu command that opens the communication settings for the other-device type by calling the HMI
 * setting service directly, not through the application service.
 */
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using FenviDor.HMI.HMISetting;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class ExtKeyboardCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            HMISettingService.OpenCommunicationSetting(CommunicationSettingType.OtherDevice);
        }
    }
}
