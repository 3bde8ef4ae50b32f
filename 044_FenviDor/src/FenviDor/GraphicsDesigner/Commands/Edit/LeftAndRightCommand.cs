/*
 * Menu command that runs the horizontal flip through
 * Mirroring.FlipHorizontalCommand.RunFlipCommand and keeps no state.
 */
using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.Hmi.Components.Parts;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Controls;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class LeftAndRightCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // No arguments are given, so the flip call must work out for itself what to act on.
            Mirroring.FlipHorizontalCommand.RunFlipCommand();
        }
    }
}
