/*
 * Menu command whose Run calls GraphDrawingService.DrawDiskCurve directly, with no arguments and
 * no checks of its own.
 */
using ICSharpCode.Core;
using PresenstationShapes = FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 圆弧曲线
    /// </summary>
    public class DiskCurveCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            GraphDrawingService.DrawDiskCurve();
        }
    
    }
}
