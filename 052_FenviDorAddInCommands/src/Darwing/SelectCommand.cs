/*
 * Menu command that forwards to the application service action named "Drawing.Select".
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Darwing
{
    public class SelectCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("Drawing.Select");
        }
    }
}
