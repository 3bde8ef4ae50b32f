/*
 * Menu command that invokes "HMI.OpenCommunicationSetting" by name through AppService, passing the
 * LocalService setting type as its argument.
 */
using Torvoto.Core;
using FenviDor.HMI.HMISetting;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class LocalServiceCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.OpenCommunicationSetting", new object[] { CommunicationSettingType.LocalService });
        }
    }
}
