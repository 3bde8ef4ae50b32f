/*
 * Menu command that calls HMISettingService directly to open the communication settings with the
 * LocalPrinter type.
 */
using FenviDor.HMI.HMISetting;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class LocalPrinterCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            HMISettingService.OpenCommunicationSetting(CommunicationSettingType.LocalPrinter);
        }
    }
}
