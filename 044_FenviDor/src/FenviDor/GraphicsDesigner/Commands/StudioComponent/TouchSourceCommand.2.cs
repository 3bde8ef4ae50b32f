/*
 * Menu command whose Run delegates to GraphDrawingService.DrawTouchSource with no arguments.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 触摸源
    /// </summary>
    public class TouchSourceCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The command adds no checks before the call.
            GraphDrawingService.DrawTouchSource();
        }
    }
}
