/*
 * Menu command whose Run hands off to the string-named drawing entry for the alarm and event list.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 报警列表和事件列表
    /// </summary>
    public class AlarmEventCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // An empty array passes no arguments.
            AppService.Invoke("Drawing.DrawAlertAndEvent", new object[0]);
        }
    }
}
