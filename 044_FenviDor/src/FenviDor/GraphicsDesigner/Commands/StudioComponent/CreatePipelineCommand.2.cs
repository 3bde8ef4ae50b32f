/*
 * Menu command that starts pipeline creation through GraphDrawingService, with the pipe type fixed
 * to FlexPipe.
 */
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 管道
    /// </summary>
    public class CreatePipelineCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // The call is static, and the command keeps no state of its own.
            GraphDrawingService.CreatePipeline(PipeType.FlexPipe);
        }
    }
}
