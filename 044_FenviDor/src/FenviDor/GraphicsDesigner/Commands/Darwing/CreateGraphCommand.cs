/*
 * Menu command invoking the application service operation "HMI.CreateGraph" with no arguments;
 * unlike the shape commands' keys, its key lacks the Drawing prefix.
 */
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;

using ICSharpCode.Core;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Commands.Darwing
{
    public class CreateGraphCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("HMI.CreateGraph", new object[0]);
        }
    }
}
