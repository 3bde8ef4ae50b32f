/*
 * Menu command that passes control to PublicPropertyFormatting.FontFormattingAction.RunFormatting,
 * with no state or arguments of its own.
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
    public class PublicPropertyCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // Run returns as soon as the formatting call does, and it adds no checks before or
            // after that call.
            PublicPropertyFormatting.FontFormattingAction.RunFormatting();
        }
    }
}
