/*
 * Menu command whose Run delegates to GraphDrawingService.DrawQRCode with no arguments.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 二维码
    /// </summary>
    public class QRCodeCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The command adds no checks before the call.
            GraphDrawingService.DrawQRCode();
        }
    }
}
