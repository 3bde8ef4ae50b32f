using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Base of the shapes drawn on an ellipse (ellipse, arc, sector, sector ring): the start and
    /// end angles of the drawn part, in degrees.
    /// </summary>
    public abstract class EllipseGraphicsBase : GraphicsBase
    {
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle",
                typeof(double),
                typeof(EllipseGraphicsBase),
                new FrameworkPropertyMetadata(
                    0d,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public double StartAngle
        {
            get => (double) GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register("EndAngle",
                typeof(double),
                typeof(EllipseGraphicsBase),
                new FrameworkPropertyMetadata(
                    360d,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public double EndAngle
        {
            get => (double) GetValue(EndAngleProperty);
            set => SetValue(EndAngleProperty, value);
        }
    }
}
