/*
 * Menu command that draws a disk curve by delegating entirely to GraphDrawingService; it holds no
 * state and makes no checks.
 */
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 绘制圆盘曲线
    /// </summary>
    public class DiskCurveCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            GraphDrawingService. DrawDiskCurve();
        }
    }
}
