/*
 * Draws a sector ring on the EllipseGraphicsBase pipeline, like Sector but with an extra integer
 * Scale. Scale defaults to 50 and is registered with AffectsRender, so changing it redraws. The
 * same Scale, together with the in-window source rect and the start and end angles, goes to both
 * FGLGetSectorRingRect and FGLDrawSectorRing.
 */
using System.Windows;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class SectorRing : EllipseGraphicsBase
    {
        /// <summary>
        /// Passed unchanged to both native calls, so the computed destination rect and the drawn
        /// ring always use the same value.
        /// </summary>
        public int Scale
        {
            get { return (int)GetValue(ScaleProperty); }
            set {SetValue(ScaleProperty, value);}
        }
        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register(nameof(Scale), typeof(int), typeof(SectorRing),
                new FrameworkPropertyMetadata(50, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <inheritdoc />
        protected override Rect CalculateGraphicDstRect(Win32.DrawPrm prm)
        {
            return Win32.Functions.GetPieRect.FGLGetSectorRingRect(GetInWindowSrcRect(), StartAngle, EndAngle, Scale, prm);
        }

        protected override void DrawGraphics(Win32.DrawPrm prm, Win32.DspBuf dspBuf, DrawingContext drawingContext)
        {
            Win32.Functions.DrawPie.FGLDrawSectorRing(GetInWindowSrcRect(), StartAngle, EndAngle, Scale, prm, dspBuf);
        }
    }
}
