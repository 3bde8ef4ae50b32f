/*
 * Menu command whose Run hands control to
 * ControlSettingsOperations.ControlSettingsUndoOperation.RunOperation and holds no state.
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
    public class ControlSetCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {

            // Nothing is passed in and nothing is returned, so any selection lookup or error
            // handling happens inside RunOperation.
            ControlSettingsOperations.ControlSettingsUndoOperation.RunOperation();

        }

    }
}
