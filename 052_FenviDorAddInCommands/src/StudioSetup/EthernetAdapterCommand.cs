/*
 * Menu command that asks the application service to open the communication settings with the
 * Ethernet setting type preselected.
 */
using ICSharpCode.Core;
using FenviDor.HMI.HMISetting;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class EthernetAdapterCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.Ethernet);
        }
    }
}
