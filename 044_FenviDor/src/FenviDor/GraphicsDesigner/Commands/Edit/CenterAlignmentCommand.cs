/*
 * Menu command that passes the center-alignment request straight to
 * CenterAlignment.CenterAlignAction.Run and keeps no state of its own.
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
    public class CenterAlignmentCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // The call takes no arguments, so the action must find its own targets.
            CenterAlignment.CenterAlignAction.Run();
        }
    }
}
