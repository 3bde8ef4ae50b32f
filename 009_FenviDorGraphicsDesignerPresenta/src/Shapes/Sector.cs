/*
 * Draws a pie sector on the EllipseGraphicsBase pipeline. Both overrides pass the in-window source
 * rect and the StartAngle and EndAngle values to native functions. FGLGetSectorRect computes the
 * destination rect, and FGLDrawSector paints the sector into the display buffer.
 */
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Win32 = FenviDor.GraphicsDesigner.Presentation.Win32;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 扇形类型
    /// </summary>
    public class Sector : EllipseGraphicsBase
    {
        /// <inheritdoc />
        protected override Rect CalculateGraphicDstRect(Win32.DrawPrm prm)
        {
            return Win32.Functions.GetPieRect.FGLGetSectorRect(GetInWindowSrcRect(), StartAngle, EndAngle, prm);
        }

        protected override void DrawGraphics(Win32.DrawPrm prm, Win32.DspBuf dspBuf, DrawingContext drawingContext)
        {
            Win32.Functions.DrawPie.FGLDrawSector(GetInWindowSrcRect(), StartAngle, EndAngle, prm, dspBuf);
        }
    }
}
