/*
 * Menu command invoking the "HMI.OpenHMIAudioLib" action through the application service.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class SoundCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.OpenHMIAudioLib");
        }
    }
}
