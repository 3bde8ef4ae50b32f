/*
 * Menu command whose Run hands off to the application service by invoking "Drawing.DrawLine" with
 * an empty argument array; the command keeps no state.
 */
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;

using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    /// <summary>
    /// Use to create a line.
    /// </summary>
    public class CreateLineCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawLine", new object[0]);
        }
    }
}
