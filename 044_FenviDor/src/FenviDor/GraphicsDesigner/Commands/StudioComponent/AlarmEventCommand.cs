/*
 * Menu command that draws the alarm-and-event component by invoking the application service action
 * "Drawing.DrawAlertAndEvent", passing no further arguments.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 报警事件命令
    /// </summary>
    public class AlarmEventCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawAlertAndEvent");
        }
    }
}
