/*
 * Menu command that asks AppService to run "Drawing.DrawPopupWindow" with the WordSetting popup
 * window type.
 */
using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;
using FenviDor.Hmi.Components.Parts;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class WordControlWindowCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {
            // The one-element argument array carries PopupWindowType.WordSetting, and that value
            // is the only thing naming which popup kind is requested.
            Torvoto.Core.AppService.Invoke("Drawing.DrawPopupWindow", new object[] { Mi.PopupWindowPart.PopupWindowType.WordSetting });
        }
    }
}
