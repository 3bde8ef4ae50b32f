/*
 * Menu command that invokes "Drawing.DrawSwitch" through AppService with
 * RegisterControlType.WordRegister as its single argument.
 */
using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;
using FenviDor.Hmi.Components.Parts.Indicator;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 文字指示灯组件-右键菜单类
    /// </summary>
    public class WordIndicatorLightCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {
            // The argument is a RegisterControlType value, not a SwitchPart function type, so
            // whatever handles this key must accept that enum.
            Torvoto.Core.AppService.Invoke("Drawing.DrawSwitch", new object[] { RegisterControlType.WordRegister });
        }
    }
}
