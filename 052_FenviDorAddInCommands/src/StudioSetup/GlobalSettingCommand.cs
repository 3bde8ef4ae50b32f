/*
 * Menu command that opens the HMI configuration view through the application service, using a
 * fixed GUID that is parsed on each run.
 */
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class GlobalSettingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("OpenHMIConfigurationView", System.Guid.Parse("F27D9B36-BF24-4E4F-A72A-0DC1483EA627"));
        }
    }
}
