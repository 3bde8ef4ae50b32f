/*
 * Menu command that triggers the vertical flip by calling GraphicsFlipping.FlipVerticalAction.Run.
 * It keeps no fields, so each use of the menu item runs the same call.
 */
using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Services;
using FenviDor.Hmi.Components.Parts;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Controls;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.ViewSelector;
using T2Presentation = FenviDor.Models.Presentation;
using FenviDor.GraphicsDesigner.Commands.Module;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class UpAndDownCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // No arguments are passed, so the flip action must decide by itself which elements it
            // affects.
            GraphicsFlipping.FlipVerticalAction.Run();
        }
    }
}
