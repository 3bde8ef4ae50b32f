using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Ellipse shape (a circle when EllipseType is Circle); bounds and drawing come from the native
    /// library, like the rectangle's.
    /// </summary>
    public class Ellipse : EllipseGraphicsBase
    {
        public static readonly DependencyProperty EllipseTypeProperty =
            DependencyProperty.Register("EllipseType",
                typeof(EllipseType),
                typeof(Ellipse),
                new FrameworkPropertyMetadata(
                    EllipseType.Ellipse,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public EllipseType EllipseType
        {
            get => (EllipseType) GetValue(EllipseTypeProperty);
            set => SetValue(EllipseTypeProperty, value);
        }

        protected override Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            return GetDstRect.FGLGetDstRect(GetInWindowSrcRect(), prm);
        }

        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext)
        {
            DrawEllipse.FGLDrawEllipse(GetInWindowSrcRect(), prm, dspBuf);
        }
    }
}
