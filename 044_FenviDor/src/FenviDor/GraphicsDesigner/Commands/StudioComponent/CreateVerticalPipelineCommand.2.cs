/*
 * A menu command that calls GraphDrawingService.CreatePipeline with a fixed PipeType value, so
 * every run passes the same pipe kind.
 */
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 垂直管线
    /// </summary>
    public class CreateVerticalPipelineCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            GraphDrawingService.CreatePipeline(PipeType.垂直管线);
        }
    }
}
