/*
 * Menu command whose Run override performs no action when chosen.
 */
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioTools
{
    public class DownloadSettingCommand:AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
}
