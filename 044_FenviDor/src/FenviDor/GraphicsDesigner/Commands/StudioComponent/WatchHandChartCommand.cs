/*
 * Menu command that asks AppService to run the "Drawing.DrawMeter" entry with no arguments.
 */
using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class WatchHandChartCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {
            // The target is named only by this string, so the compiler checks neither the name nor
            // the arguments.
            Torvoto.Core.AppService.Invoke("Drawing.DrawMeter", new object[0]);
        }
    }
}
