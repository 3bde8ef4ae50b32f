/*
 * Menu command that, when run, invokes the application service operation named
 * "Drawing.DrawEllipse" with an empty argument array.
 */
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;

using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    public class CreateEllipseCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawEllipse", new object[0]);
        }
    }
}
