/*
 * Menu command whose Run asks the application service to invoke the operation named
 * "Drawing.DrawArc", passing no arguments.
 */
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;

using ICSharpCode.Core;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    public class CreateArcCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawArc", new object[0]);
        }

    }
}
