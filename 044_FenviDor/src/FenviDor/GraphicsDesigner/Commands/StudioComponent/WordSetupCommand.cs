using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;
using FenviDor.Hmi.Components.Parts;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// Menu command for the text setup switch. It shares DrawSwitch with WinOprCommand and differs
    /// only in function type.
    /// </summary>
    public class WordSetupCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {

            // The Word function type selects the word setup behaviour. Changing it turns this into a
            // different switch.
            GraphDrawingService.DrawSwitch(Mi.SwitchPart.SwitchFunctionType.Word);

        }
    }
}
