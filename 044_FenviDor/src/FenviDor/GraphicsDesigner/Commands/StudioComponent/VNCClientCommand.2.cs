/*
 * Menu command whose Run delegates to GraphDrawingService.DrawVNCClient with no arguments.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {
    /// <summary>
    /// VNC客户端
    /// </summary>
    public class VNCClientCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The command adds no checks before the call.
            GraphDrawingService.DrawVNCClient();
        }
    }
}
