/*
 * Draws a closed polygon through the inherited points, using the same point list as PolyLine. The
 * target rectangle is computed from the same offset points that are drawn, so the bounds match the
 * filled shape.
 */
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 多边形
    /// </summary>
    public class Polygon : PointsGraphicsBase
    {
        /// <summary>
        /// Uses the points offset by GetTopLeft, the same set that CalculateGraphicDstRect
        /// measures.
        /// </summary>
        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext)
        {
            DrawPolygon.FGLDrawPolygon(GetPoints(false), prm, dspBuf);
        }

        protected override Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            return GetPolygRect.FGLGetPolygRect(GetPoints(false), prm);
        }
    }
}
