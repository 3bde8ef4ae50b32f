using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 创建垂直管道
    /// </summary>
    public class CreateVerticalPipelineCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // PineNS is the only difference from CreatePipelineCommand, which passes
            // PipeType.PineEW to the same call.
            GraphDrawingService.CreatePipeline(PipeType.PineNS);
        }
    }
}
