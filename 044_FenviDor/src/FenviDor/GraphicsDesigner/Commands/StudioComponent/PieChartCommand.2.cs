/*
 * Menu command whose Run delegates to GraphDrawingService.DrawPieChart with no arguments.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 饼图
    /// </summary>
    public class PieChartCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The command adds no checks before the call.
            GraphDrawingService.DrawPieChart();
        }
    }
}
