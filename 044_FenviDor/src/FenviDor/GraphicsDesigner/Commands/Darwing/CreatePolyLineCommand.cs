/*
 * Menu command that, when run, invokes the application service operation "Drawing.DrawPolyLine"
 * and passes it no arguments.
 */
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;

using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    public class CreatePolyLineCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawPolyLine", new object[0]);
        }
    }
}
