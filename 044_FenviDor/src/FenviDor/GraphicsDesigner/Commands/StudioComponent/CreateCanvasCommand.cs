/*
 * A menu command whose Run calls GraphDrawingService.DrawingCanvas with no arguments, adding no
 * checks or state of its own.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 图形画布
    /// </summary>
    public class CreateCanvasCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行绘制
        /// </summary>
        public override void Run()
        {
            GraphDrawingService.DrawingCanvas();
        }
    }
}
