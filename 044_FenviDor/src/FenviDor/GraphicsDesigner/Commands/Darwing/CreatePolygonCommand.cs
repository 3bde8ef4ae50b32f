/*
 * Menu command whose Run forwards to the application service, invoking the operation keyed
 * "Drawing.DrawPolygon" with an empty argument array.
 */
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;

using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    public class CreatePolygonCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawPolygon", new object[0]);
        }
    }
}
