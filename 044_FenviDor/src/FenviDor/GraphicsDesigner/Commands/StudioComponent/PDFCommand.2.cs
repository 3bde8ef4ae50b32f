/*
 * Menu command whose Run delegates to GraphDrawingService.DrawPDF with no arguments.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// PDF查看
    /// </summary>
    public class PDFCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The command adds no checks before the call.
            GraphDrawingService.DrawPDF();
        }
    }
}
