/*
 * Menu command that invokes the "Drawing.XYChart" entry through AppService with no arguments.
 */
using FenviDor.GraphicsDesigner.Presentation;
using Mi = FenviDor.Hmi.Components.Parts;
using System.Windows;
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class XYChartCommand : ICSharpCode.Core.AbstractMenuCommand
    {

        /// <summary>
        /// 执行菜单命令
        /// </summary>
        public override void Run()
        {
            // The empty object array passes no parameters, and the string key is not checked at
            // compile time.
            Torvoto.Core.AppService.Invoke("Drawing.XYChart", new object[0]);
        }
    }
}
