/*
 * Menu command whose Run override does nothing when the item is chosen.
 */
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class GlobalTimerCommand:AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
}
