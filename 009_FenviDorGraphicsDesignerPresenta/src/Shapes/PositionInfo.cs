/*
 * Declares four attached properties that any dependency object can carry: a rectangle, a start
 * angle, an end angle and an integer sector scale. Each has a static Get and Set pair. All four
 * are registered with AffectsRender, so a new value on a framework element schedules a redraw. The
 * getters cast the stored value straight to the registered type. The casts hold because SetValue
 * rejects a value whose type does not match the registration.
 */
using System.Windows;
using JetBrains.Annotations;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    ///     PropertyPath.xxx = StaticResource of TypeName.RectRectInfo
    /// </summary>
    public class PositionInfo
    {
        /// <summary>
        /// Defaults to default(Rect), which is a rectangle at 0,0 with zero width and height, not
        /// Rect.Empty, so an unset value still reads as a real zero-size rectangle.
        /// </summary>
        [PublicAPI] public static readonly DependencyProperty RectInfoProperty =
            DependencyProperty.RegisterAttached("RectInfo", typeof(Rect),
                typeof(PositionInfo),
                new FrameworkPropertyMetadata(
                    default(Rect),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        [PublicAPI]
        public static Rect GetRectInfo([NotNull] DependencyObject obj)
        {
            return (Rect) obj.GetValue(RectInfoProperty);
        }

        public static void SetRectInfo([NotNull] DependencyObject obj, Rect value)
        {
            obj.SetValue(RectInfoProperty, value);
        }

        #region StartAngle

        /// <summary>
        /// Defaults to 0. No unit, range or validation callback is registered, so any double,
        /// including negative values or values beyond a full turn, is stored exactly as given.
        /// </summary>
        [PublicAPI] public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.RegisterAttached("StartAngle", typeof(double),
                typeof(PositionInfo),
                new FrameworkPropertyMetadata(
                    0d,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        [PublicAPI]
        public static double GetStartAngle([NotNull] DependencyObject obj)
        {
            return (double) obj.GetValue(StartAngleProperty);
        }

        public static void SetStartAngle([NotNull] DependencyObject obj, double value)
        {
            obj.SetValue(StartAngleProperty, value);
        }

        #endregion StartAngle

        #region EndAngle

        /// <summary>
        /// Same registration as StartAngle; nothing here relates the two angles, so an end angle
        /// below the start angle is accepted.
        /// </summary>
        [PublicAPI] public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.RegisterAttached("EndAngle", typeof(double),
                typeof(PositionInfo),
                new FrameworkPropertyMetadata(
                    0d,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        [PublicAPI]
        public static double GetEndAngle([NotNull] DependencyObject obj)
        {
            return (double) obj.GetValue(EndAngleProperty);
        }

        public static void SetEndAngle([NotNull] DependencyObject obj, double value)
        {
            obj.SetValue(EndAngleProperty, value);
        }

        #endregion EndAngle

        #region SectorScale

        /// <summary>
        /// Integer with default 0 and no validation callback, so zero and negative values are
        /// stored unchanged.
        /// </summary>
        [PublicAPI] public static readonly DependencyProperty SectorScaleProperty =
            DependencyProperty.RegisterAttached("SectorScale", typeof(int),
                typeof(PositionInfo),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        [PublicAPI]
        public static int GetSectorScale([NotNull] DependencyObject obj)
        {
            return (int) obj.GetValue(SectorScaleProperty);
        }

        public static void SetSectorScale([NotNull] DependencyObject obj, int value)
        {
            obj.SetValue(SectorScaleProperty, value);
        }

        #endregion SectorScale
    }
}
