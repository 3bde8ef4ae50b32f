/*
 * Menu command that asks AppService to run "Drawing.DrawSwitchChange" with the Word switch-change
 * type.
 */
using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class WordSwitchCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {
            // SwitchChangeType.Word is the sole argument, and it sets this request apart from
            // other switch-change kinds.
            Torvoto.Core.AppService.Invoke("Drawing.DrawSwitchChange", new object[] { SwitchChangeType.Word });
        }
    }
}
