/*
 * Menu command that invokes the "Drawing.DrawWindowSelector" entry through AppService with an
 * empty argument array.
 */
using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class WindowSelectorCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {
            // Because the entry is a string key, misspelling it is not caught at compile time.
            Torvoto.Core.AppService.Invoke("Drawing.DrawWindowSelector", new object[0]);
        }
    }
}
