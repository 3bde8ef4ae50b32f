using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public class CreatePipelineCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Run()
        {
            // Horizontal pipe; CreateVerticalPipelineCommand makes the same call with
            // PipeType.PineNS, so keep both in step.
            GraphDrawingService.CreatePipeline(PipeType.PineEW);
        }
    }
}
