/*
 * Declares attached properties that let any DependencyObject carry bar display settings: shape,
 * fill type, two direction options, a foreground colour and four on/off flags. Each property has a
 * static Get and Set pair that reads or writes the value on the target object. Nothing here draws
 * anything or interprets the values. Every registration carries AffectsRender, so changing a value
 * on a UIElement invalidates that element's rendering and it is drawn again. An object on which a
 * property was never set returns the registered default from the getter.
 */
using System.Windows;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The class only holds static members. It is passed as the owner type of every registration,
    /// so XAML qualifies these attached properties with the BarStyle name, for example
    /// BarStyle.BarShapeStyle.
    /// </summary>
    public class BarStyle
    {
        /// <summary>
        /// Defaults to the rectangular (Clavate) shape. Reading back through GetBarShapeStyle casts the stored value
        /// to BarShape.
        /// </summary>
        public static readonly DependencyProperty BarShapeStyleProperty
            = DependencyProperty.RegisterAttached("BarShapeStyle", typeof(BarShape), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(BarShape.Clavate,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        /// <summary>
        /// Works on any DependencyObject, not only controls. Passing a null obj throws
        /// NullReferenceException from the instance call.
        /// </summary>
        public static BarShape GetBarShapeStyle(DependencyObject obj)
        {
            return (BarShape) obj.GetValue(BarShapeStyleProperty);
        }

        /// <summary>
        /// Writes a local value on that object. A local value takes precedence over values coming
        /// from style setters.
        /// </summary>
        public static void SetBarShapeStyle(DependencyObject obj, BarShape value)
        {
            obj.SetValue(BarShapeStyleProperty, value);
        }


        /// <summary>
        /// Defaults to the linear (Standard) fill type. The value is read back by casting to BarType, so only
        /// BarType values should be stored.
        /// </summary>
        public static readonly DependencyProperty BarTypeStyleProperty
            = DependencyProperty.RegisterAttached("BarTypeStyle", typeof(BarType), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(BarType.Standard,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        /// <summary>
        /// Unboxes the stored value. An object that never had this property set gets the Standard
        /// default.
        /// </summary>
        public static BarType GetBarTypeStyle(DependencyObject obj)
        {
            return (BarType) obj.GetValue(BarTypeStyleProperty);
        }

        public static void SetBarTypeStyle(DependencyObject obj, BarType value)
        {
            obj.SetValue(BarTypeStyleProperty, value);
        }


        /// <summary>
        /// Defaults to Up. Nothing in this class ties either direction property to BarShapeStyle,
        /// so both are stored whatever the shape is.
        /// </summary>
        public static readonly DependencyProperty BarClavateDirectionStyleProperty
            = DependencyProperty.RegisterAttached("BarClavateDirectionStyle", typeof(BarClavateDirection),
                                                  typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(BarClavateDirection.Up,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        public static BarClavateDirection GetBarClavateDirectionStyle(DependencyObject obj)
        {
            return (BarClavateDirection) obj.GetValue(BarClavateDirectionStyleProperty);
        }

        public static void SetBarClavateDirectionStyle(DependencyObject obj, BarClavateDirection value)
        {
            obj.SetValue(BarClavateDirectionStyleProperty, value);
        }


        /// <summary>
        /// Defaults to Clockwise. It is stored and read in the same way as the clavate direction,
        /// with the same AffectsRender behaviour.
        /// </summary>
        public static readonly DependencyProperty BarSectorDirectionStyleProperty
            = DependencyProperty.RegisterAttached("BarSectorDirectionStyle", typeof(BarSectorDirection),
                                                  typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(BarSectorDirection.Clockwise,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        public static BarSectorDirection GetBarSectorDirectionStyle(DependencyObject obj)
        {
            return (BarSectorDirection) obj.GetValue(BarSectorDirectionStyleProperty);
        }

        public static void SetBarSectorDirectionStyle(DependencyObject obj, BarSectorDirection value)
        {
            obj.SetValue(BarSectorDirectionStyleProperty, value);
        }


        /// <summary>
        /// The default is default(Color), whose channels are all zero. The colour is therefore
        /// fully transparent until a value is set.
        /// </summary>
        public static readonly DependencyProperty ForecolorProperty
            = DependencyProperty.RegisterAttached("Forecolor", typeof(Color), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(default(Color),
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        public static Color GetForecolor(DependencyObject obj)
        {
            return (Color) obj.GetValue(ForecolorProperty);
        }

        public static void SetForecolor(DependencyObject obj, Color value)
        {
            obj.SetValue(ForecolorProperty, value);
        }

        /// <summary>
        /// This flag and the three below all default to false, so each option is off until it is
        /// explicitly set to true.
        /// </summary>
        public static readonly DependencyProperty AlarmAtBoundProperty
            = DependencyProperty.RegisterAttached("AlarmAtBound", typeof(bool), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(false,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        /// <summary>
        /// Returns false for any object on which the flag was never set.
        /// </summary>
        public static bool GetAlarmAtBound(DependencyObject obj)
        {
            return (bool) obj.GetValue(AlarmAtBoundProperty);
        }

        public static void SetAlarmAtBound(DependencyObject obj, bool value)
        {
            obj.SetValue(AlarmAtBoundProperty, value);
        }


        public static readonly DependencyProperty MarkingBlockProperty
            = DependencyProperty.RegisterAttached("MarkingBlock", typeof(bool), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(false,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        public static bool GetMarkingBlock(DependencyObject obj)
        {
            return (bool) obj.GetValue(MarkingBlockProperty);
        }

        public static void SetMarkingBlock(DependencyObject obj, bool value)
        {
            obj.SetValue(MarkingBlockProperty, value);
        }

        /// <summary>
        /// Registered like the other flags: false by default, and AffectsRender on change.
        /// </summary>
        public static readonly DependencyProperty ShowScaleLabelProperty
            = DependencyProperty.RegisterAttached("ShowScaleLabel", typeof(bool), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(false,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        public static bool GetShowScaleLabel(DependencyObject obj)
        {
            return (bool) obj.GetValue(ShowScaleLabelProperty);
        }

        public static void SetShowScaleLabel(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowScaleLabelProperty, value);
        }

        /// <summary>
        /// The last flag: false by default, and AffectsRender on change like the rest.
        /// </summary>
        public static readonly DependencyProperty ShowPercentProperty
            = DependencyProperty.RegisterAttached("ShowPercent", typeof(bool), typeof(BarStyle),
                                                  new FrameworkPropertyMetadata(false,
                                                                                FrameworkPropertyMetadataOptions.
                                                                                    AffectsRender));

        public static bool GetShowPercent(DependencyObject obj)
        {
            return (bool) obj.GetValue(ShowPercentProperty);
        }

        public static void SetShowPercent(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowPercentProperty, value);
        }
    }
}
