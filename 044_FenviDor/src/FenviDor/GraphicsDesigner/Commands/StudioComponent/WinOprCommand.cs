using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;
using FenviDor.Hmi.Components.Parts;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// Menu command for the window control switch. It calls the drawing service directly rather
    /// than going through a string key.
    /// </summary>
    public class WinOprCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {

            // The Window function type is the only thing that sets this switch apart from the text
            // setup switch.
            GraphDrawingService.DrawSwitch(Mi.SwitchPart.SwitchFunctionType.Window);

        }
    }
}
