/*
 * Menu command that asks the application service to open the HMI settings, passing no arguments.
 */
using ICSharpCode.Core;
using FenviDor.HMI.HMISetting;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class HMISettingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("HMI.OpenHMISetting");
        }
    }
}
