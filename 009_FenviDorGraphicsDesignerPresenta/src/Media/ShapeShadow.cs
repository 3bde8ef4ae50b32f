/*
 * Defines four attached properties that let any DependencyObject carry shadow settings: an on/off
 * flag, a color, and X and Y offsets. Each has the standard static getter and setter pair that
 * XAML and code use to read and write it. The flag and both offsets invalidate measure, arrange
 * and render on the element and also on its parent, so changing them can start a layout pass. The
 * color only invalidates rendering. The defaults are off, Colors.Black and 0.0.
 */
using System.Windows;
using System.Windows.Media;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    public class ShapeShadow
    {
        #region Attached Properties
        /// <summary>
        /// Defaults to false. Because the parent-measure and parent-arrange flags are set, toggling
        /// it re-lays out the containing panel, not just this element.
        /// </summary>
        public static readonly DependencyProperty UseShadowProperty =
            DependencyProperty.RegisterAttached("UseShadow",
            typeof(bool),
            typeof(ShapeShadow),
            new FrameworkPropertyMetadata(Boxes.False,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange |
                  FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange |
                  FrameworkPropertyMetadataOptions.AffectsRender));

        public static bool GetUseShadow(DependencyObject obj)
        {
            // The unboxing cast holds for set values because SetValue rejects anything that is not
            // a bool. A null obj throws NullReferenceException.
            return ((bool)obj.GetValue(UseShadowProperty));
        }

        public static void SetUseShadow(DependencyObject obj, bool value)
        {
            obj.SetValue(UseShadowProperty, value);
        }

        /// <summary>
        /// Only AffectsRender is set, so a new color repaints the element without measuring it
        /// again.
        /// </summary>
        public static readonly DependencyProperty ShadowColorProperty =
           DependencyProperty.RegisterAttached("ShadowColor",
           typeof(Color),
           typeof(ShapeShadow),
           new FrameworkPropertyMetadata(Colors.Black,
               FrameworkPropertyMetadataOptions.AffectsRender));

        public static Color GetShadowColor(DependencyObject obj)
        {
            return ((Color)obj.GetValue(ShadowColorProperty));
        }

        public static void SetShadowColor(DependencyObject obj, Color value)
        {
            obj.SetValue(ShadowColorProperty, value);
        }

        /// <summary>
        /// The default is written as 0.0 because a boxed int default on a double property makes
        /// RegisterAttached throw when the class is first used.
        /// </summary>
        public static readonly DependencyProperty ShadowXProperty =
            DependencyProperty.RegisterAttached("ShadowX",
            typeof(double),
            typeof(ShapeShadow),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange |
                    FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange |
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public static double GetShadowX(DependencyObject obj)
        {
            return ((double)obj.GetValue(ShadowXProperty));
        }

        public static void SetShadowX(DependencyObject obj, double value)
        {
            obj.SetValue(ShadowXProperty, value);
        }

        /// <summary>
        /// Uses the same layout flags as ShadowX, so a vertical offset change also re-measures the
        /// parent.
        /// </summary>
        public static readonly DependencyProperty ShadowYProperty =
            DependencyProperty.RegisterAttached("ShadowY",
            typeof(double),
            typeof(ShapeShadow),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange |
                    FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange |
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public static double GetShadowY(DependencyObject obj)
        {
            return ((double)obj.GetValue(ShadowYProperty));
        }

        public static void SetShadowY(DependencyObject obj, double value)
        {
            obj.SetValue(ShadowYProperty, value);
        }

        #endregion
    }
}
