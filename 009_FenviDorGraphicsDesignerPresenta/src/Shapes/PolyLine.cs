/*
 * Draws an open polyline through the inherited points. Both the target rectangle and the drawing
 * take the points with the GetTopLeft offset applied, so both work in the same coordinate frame.
 */
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class PolyLine : PointsGraphicsBase
    {
        protected override Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            return GetPolygRect.FGLGetPolygRect(GetPoints(false), prm);
        }

        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext)
        {
            DrawLine.FGLDrawLine(GetPoints(false), prm, dspBuf);
        }
    }
}
