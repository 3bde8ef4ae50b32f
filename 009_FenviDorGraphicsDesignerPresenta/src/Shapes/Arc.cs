/*
 * An ellipse-based shape that draws an arc from StartAngle to EndAngle through the native FGL
 * library. The same in-window source rectangle and angles are used both to compute the arc's
 * destination bounds and to draw it.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
    using System.Windows;
    using System.Windows.Media;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

    public class Arc : EllipseGraphicsBase {

        protected override Rect CalculateGraphicDstRect(DrawPrm prm) =>
            GetArcRect.FGLGetArcRect(this.GetInWindowSrcRect(), this.StartAngle, this.EndAngle, prm);

        /// <summary>
        /// The arc is written into the native display buffer dspBuf. The WPF drawingContext
        /// parameter is not used here.
        /// </summary>
        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext) =>
            DrawArc.FGLDrawArc(this.GetInWindowSrcRect(), this.StartAngle, this.EndAngle, prm, dspBuf);
    }
}
