/*
 * Draws a gauge as a WPF element: a needle set 30% of the way along an arc from StartAngle to
 * EndAngle, an optional coloured band that splits the arc into lower, normal and upper ranges, and
 * an optional scale. All settings are dependency properties. Some are registered with
 * AffectsRender. The rest use change callbacks that redraw only when the range band is shown,
 * because only the band reads them. OnRender builds the band, the needle and the scale as separate
 * bitmaps, in that order, so each later layer paints over the earlier ones. Each bitmap is filled
 * inside a BitmapHelper callback that wraps the pixel buffer in a DspBuf and hands it to a
 * DrawMeter routine along with parameter structs built from the properties.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Torvoto;

// ReSharper disable once CheckNamespace
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Reads its properties in OnRender and in the static bitmap builders. It also takes ColorBits
    /// from the base class, which every brush and pen built here passes through.
    /// </summary>
    public class Meter : FrameworkElementBase
    {
        #region StartAngle Property

        /// <summary>
        /// Start of the arc, in degrees; the code wraps by adding 360. It feeds both the needle
        /// angle and the range boundaries. Default 0, and EndAngle also defaults to 0, which GetPos
        /// and GetMeterAngle treat as a full 360-degree sweep.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        #endregion
        #region EndAngle Property

        /// <summary>
        /// End of the arc, in degrees. When it is not greater than StartAngle, the arc is taken to
        /// wrap past 360.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        #endregion
        #region MinValueType Property

        /// <summary>
        /// When this or any of the other three value-type properties is not Variables, GetPos
        /// ignores the numeric values and splits the arc into equal thirds.
        /// </summary>
        public static readonly DependencyProperty MinValueTypeProperty = DependencyProperty.Register("MinValueType", typeof(ValuesType), typeof(Meter), new FrameworkPropertyMetadata(ValuesType.Variables, OnMinValueTypePropertyChanged));

        public ValuesType MinValueType
        {
            get { return (ValuesType)GetValue(MinValueTypeProperty); }
            set { SetValue(MinValueTypeProperty, value); }
        }

        /// <summary>
        /// This is not registered with AffectsRender, so it redraws by hand, and only when
        /// DisplayRangeOfScale is true, since only the band uses this value. When the band is later
        /// switched on, that property's AffectsRender triggers a redraw with the current values.
        /// Every range-related callback below follows this same pattern.
        /// </summary>
        private static void OnMinValueTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }

            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region MinValue Property

        /// <summary>
        /// Bottom of the value range that is mapped onto the arc. With the default 0 and the
        /// MaxValue default of 100, the span is 100.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(0.0, OnMinValuePropertyChanged));

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        private static void OnMinValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }

            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region MaxValueType Property

        public static readonly DependencyProperty MaxValueTypeProperty = DependencyProperty.Register("MaxValueType", typeof(ValuesType), typeof(Meter), new FrameworkPropertyMetadata(ValuesType.Variables, OnMaxValueTypePropertyChanged));

        public ValuesType MaxValueType
        {
            get { return (ValuesType)GetValue(MaxValueTypeProperty); }
            set { SetValue(MaxValueTypeProperty, value); }
        }

        private static void OnMaxValueTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region MaxValue Property

        /// <summary>
        /// Top of the value range. GetPos draws boundaries only when MaxValue is greater than
        /// MinValue; otherwise all four positions stay 0.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(100.0, OnMaxValuePropertyChanged));

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        private static void OnMaxValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region DisplayRangeOfScale Property

        /// <summary>
        /// Turns the range band on or off. It is registered with AffectsRender so toggling it
        /// redraws, and the range callbacks check it before invalidating.
        /// </summary>
        public static readonly DependencyProperty DisplayRangeOfScaleProperty = DependencyProperty.Register("DisplayRangeOfScale", typeof(bool), typeof(Meter), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool DisplayRangeOfScale
        {
            get { return (bool)GetValue(DisplayRangeOfScaleProperty); }
            set { SetValue(DisplayRangeOfScaleProperty, value); }
        }

        #endregion
        #region ColorGradient Property

        /// <summary>
        /// Sets bit 0x1 of the range flag in GetRangePrm.
        /// </summary>
        public static readonly DependencyProperty ColorGradientProperty = DependencyProperty.Register("ColorGradient", typeof(bool), typeof(Meter), new FrameworkPropertyMetadata(Boxes.False, OnColorGradientPropertyChanged));

        public bool ColorGradient
        {
            get { return (bool)GetValue(ColorGradientProperty); }
            set { SetValue(ColorGradientProperty, value); }
        }

        private static void OnColorGradientPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region NormalColor Property

        /// <summary>
        /// Brush for the middle range; in RangePrm it is the third brush, _brhs2.
        /// </summary>
        public static readonly DependencyProperty NormalColorProperty = DependencyProperty.Register("NormalColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Green, OnNormalColorPropertyChanged));

        public Color NormalColor
        {
            get { return (Color)GetValue(NormalColorProperty); }
            set { SetValue(NormalColorProperty, value); }
        }

        private static void OnNormalColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region LowerValueType Property

        /// <summary>
        /// Read only by the all-Variables test in GetPos.
        /// </summary>
        public static readonly DependencyProperty LowerValueTypeProperty = DependencyProperty.Register("LowerValueType", typeof(ValuesType), typeof(Meter), new FrameworkPropertyMetadata(ValuesType.Variables, OnLowerValueTypePropertyChanged));

        public ValuesType LowerValueType
        {
            get { return (ValuesType)GetValue(LowerValueTypeProperty); }
            set { SetValue(LowerValueTypeProperty, value); }
        }

        private static void OnLowerValueTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }

            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region LowerValue Property

        /// <summary>
        /// Value at which the lower range ends; GetPos maps it to the second boundary angle.
        /// </summary>
        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register("LowerValue", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(0.0, OnLowerValuePropertyChanged));

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        private static void OnLowerValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }

            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region LowerColor Property

        /// <summary>
        /// Brush for the lower range; in RangePrm it is the first brush, _brhs0.
        /// </summary>
        public static readonly DependencyProperty LowerColorProperty = DependencyProperty.Register("LowerColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Blue, OnLowerColorPropertyChanged));

        public Color LowerColor
        {
            get { return (Color)GetValue(LowerColorProperty); }
            set { SetValue(LowerColorProperty, value); }
        }

        private static void OnLowerColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region UpperValueType Property

        public static readonly DependencyProperty UpperValueTypeProperty = DependencyProperty.Register("UpperValueType", typeof(ValuesType), typeof(Meter), new FrameworkPropertyMetadata(ValuesType.Variables, OnUpperValueTypePropertyChanged));

        public ValuesType UpperValueType
        {
            get { return (ValuesType)GetValue(UpperValueTypeProperty); }
            set { SetValue(UpperValueTypeProperty, value); }
        }

        private static void OnUpperValueTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region UpperValue Property

        /// <summary>
        /// Value at which the upper range begins. GetPos maps it backwards from the end angle, so
        /// it becomes the third boundary angle.
        /// </summary>
        public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register("UpperValue", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(100.0, OnUpperValuePropertyChanged));

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        private static void OnUpperValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region UpperColor Property

        /// <summary>
        /// Brush for the upper range; in RangePrm it is the second brush, _brhs1.
        /// </summary>
        public static readonly DependencyProperty UpperColorProperty = DependencyProperty.Register("UpperColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Red, OnUpperColorPropertyChanged));

        public Color UpperColor
        {
            get { return (Color)GetValue(UpperColorProperty); }
            set { SetValue(UpperColorProperty, value); }
        }

        private static void OnUpperColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion

        #region PartialWidth Property

        /// <summary>
        /// Band thickness, rounded to an int for _ringWidth. Convert.ToInt32 rounds halves to even,
        /// so 20.5 becomes 20.
        /// </summary>
        public static readonly DependencyProperty PartialWidthProperty = DependencyProperty.Register("PartialWidth", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(20.0, OnPartialWidthPropertyChanged));

        public double PartialWidth
        {
            get { return (double)GetValue(PartialWidthProperty); }
            set { SetValue(PartialWidthProperty, value); }
        }

        private static void OnPartialWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region CustomOutRadius Property

        public static readonly DependencyProperty CustomOutRadiusProperty = DependencyProperty.Register("CustomOutRadius", typeof(bool), typeof(Meter), new FrameworkPropertyMetadata(Boxes.False, OnCustomOutRadiusPropertyChanged));

        public bool CustomOutRadius
        {
            get { return (bool)GetValue(CustomOutRadiusProperty); }
            set { SetValue(CustomOutRadiusProperty, value); }
        }

        private static void OnCustomOutRadiusPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region PartialOutRadius Property

        /// <summary>
        /// Rounded to an int and passed as the band's _ringRadius.
        /// </summary>
        public static readonly DependencyProperty PartialOutRadiusProperty = DependencyProperty.Register("PartialOutRadius", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(5.0, OnPartialOutRadiusPropertyChanged));

        public double PartialOutRadius
        {
            get { return (double)GetValue(PartialOutRadiusProperty); }
            set { SetValue(PartialOutRadiusProperty, value); }
        }

        private static void OnPartialOutRadiusPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (element.DisplayRangeOfScale) {
                element.InvalidateVisual();
            }
        }

        #endregion
        #region MeterStyle Property

        /// <summary>
        /// Passed unchanged as the needle's _flag bits through Convert.ToUInt32, which throws
        /// OverflowException for a negative value. GetMeterSampleBitmapSource sets it from a
        /// preview index.
        /// </summary>
        public static readonly DependencyProperty MeterStyleProperty = DependencyProperty.Register("MeterStyle", typeof(int), typeof(Meter), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        public int MeterStyle {
            get { return (int)GetValue(MeterStyleProperty); }
            set { SetValue(MeterStyleProperty, value); }
        }

        #endregion
        #region MeterWidth Property

        /// <summary>
        /// Needle width, rounded to an int for _meterWd, with halves rounding to even.
        /// </summary>
        public static readonly DependencyProperty MeterWidthProperty = DependencyProperty.Register("MeterWidth", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double MeterWidth
        {
            get { return (double)GetValue(MeterWidthProperty); }
            set { SetValue(MeterWidthProperty, value); }
        }

        #endregion
        #region MeterHeight Property

        /// <summary>
        /// Needle length parameter, rounded to an int for _meterHt.
        /// </summary>
        public static readonly DependencyProperty MeterHeightProperty = DependencyProperty.Register("MeterHeight", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double MeterHeight
        {
            get { return (double)GetValue(MeterHeightProperty); }
            set { SetValue(MeterHeightProperty, value); }
        }

        #endregion
        #region AxisRadius Property

        /// <summary>
        /// Radius of the hub at the pivot, rounded to an int for _axisRadius.
        /// </summary>
        public static readonly DependencyProperty AxisRadiusProperty = DependencyProperty.Register("AxisRadius", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double AxisRadius
        {
            get { return (double)GetValue(AxisRadiusProperty); }
            set { SetValue(AxisRadiusProperty, value); }
        }

        #endregion
        #region MeterBorderDash Property

        /// <summary>
        /// Converted with ToFlag into the first argument of the needle's border pen.
        /// </summary>
        public static readonly DependencyProperty MeterBorderDashProperty = DependencyProperty.Register("MeterBorderDash", typeof(DashStyleType), typeof(Meter), new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

        public DashStyleType MeterBorderDash
        {
            get { return (DashStyleType)GetValue(MeterBorderDashProperty); }
            set { SetValue(MeterBorderDashProperty, value); }
        }

        #endregion
        #region MeterBorderWidth Property

        /// <summary>
        /// Needle border width, passed as a double to the border pen. The default is 0.
        /// </summary>
        public static readonly DependencyProperty MeterBorderWidthProperty = DependencyProperty.Register("MeterBorderWidth", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double MeterBorderWidth
        {
            get { return (double)GetValue(MeterBorderWidthProperty); }
            set { SetValue(MeterBorderWidthProperty, value); }
        }

        #endregion
        #region MeterBorderColor Property

        public static readonly DependencyProperty MeterBorderColorProperty = DependencyProperty.Register("MeterBorderColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color MeterBorderColor
        {
            get { return (Color)GetValue(MeterBorderColorProperty); }
            set { SetValue(MeterBorderColorProperty, value); }
        }

        #endregion
        #region MeterBackgroundColor Property

        /// <summary>
        /// Fill colour of the needle, made into _meterBrh.
        /// </summary>
        public static readonly DependencyProperty MeterBackgroundColorProperty = DependencyProperty.Register("MeterBackgroundColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color MeterBackgroundColor
        {
            get { return (Color)GetValue(MeterBackgroundColorProperty); }
            set { SetValue(MeterBackgroundColorProperty, value); }

        }

        #endregion
        #region AxisBorderDash Property

        /// <summary>
        /// Dash style of the hub border, converted with ToFlag for _axisPen.
        /// </summary>
        public static readonly DependencyProperty AxisBorderDashProperty = DependencyProperty.Register("AxisBorderDash", typeof(DashStyleType), typeof(Meter), new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

        public DashStyleType AxisBorderDash
        {
            get { return (DashStyleType)GetValue(AxisBorderDashProperty); }
            set { SetValue(AxisBorderDashProperty, value); }

        }

        #endregion
        #region AxisBorderWidth Property

        public static readonly DependencyProperty AxisBorderWidthProperty = DependencyProperty.Register("AxisBorderWidth", typeof(double), typeof(Meter), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double AxisBorderWidth
        {
            get { return (double)GetValue(AxisBorderWidthProperty); }
            set { SetValue(AxisBorderWidthProperty, value); }
        }

        #endregion
        #region AxisBorderColor Property

        public static readonly DependencyProperty AxisBorderColorProperty = DependencyProperty.Register("AxisBorderColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color AxisBorderColor
        {
            get { return (Color)GetValue(AxisBorderColorProperty); }
            set { SetValue(AxisBorderColorProperty, value); }
        }

        #endregion
        #region AxisBackgroundColor Property

        /// <summary>
        /// Fill colour of the hub, made into _axisBrh.
        /// </summary>
        public static readonly DependencyProperty AxisBackgroundColorProperty = DependencyProperty.Register("AxisBackgroundColor", typeof(Color), typeof(Meter), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color AxisBackgroundColor
        {
            get { return (Color)GetValue(AxisBackgroundColorProperty); }
            set { SetValue(AxisBackgroundColorProperty, value); }
        }

        #endregion

        #region ScaleParameter Property

        /// <summary>
        /// Optional scale drawn on top of the needle. It is not registered with AffectsRender; the
        /// change callback redraws instead and keeps this element subscribed to the scale's own
        /// redraw requests.
        /// </summary>
        public static readonly DependencyProperty ScaleParameterProperty = DependencyProperty.Register("ScaleParameter", typeof(ScaleParameter), typeof(Meter), new FrameworkPropertyMetadata(null, OnScaleParameterPropertyChanged));

        public ScaleParameter ScaleParameter
        {
            get { return (ScaleParameter)GetValue(ScaleParameterProperty); }
            set { SetValue(ScaleParameterProperty, value); }
        }

        private static void OnScaleParameterPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Meter;
            // The sender is checked with "is" but used through the earlier "as" cast; both hold
            // for the same objects.
            if (!(sender is Meter))
            {
                throw new ArgumentNullException("element");
            }
            element.OnScaleParameterPropertyChanged(e);
        }

        /// <summary>
        /// Moves the RequestInvalidateVisual subscription from the old scale to the new one.
        /// Detaching first stops a replaced scale from still redrawing this meter and still holding
        /// a reference to it through the handler.
        /// </summary>
        private void OnScaleParameterPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            ScaleParameter oldScale = e.OldValue as ScaleParameter;
            if (oldScale != null)
            {
                oldScale.RequestInvalidateVisual -= ScaleParameterRequestInvalidateVisual;
            }

            ScaleParameter newScale = e.NewValue as ScaleParameter;
            if (newScale != null)
            {
                newScale.RequestInvalidateVisual += ScaleParameterRequestInvalidateVisual;
            }

            // Needed because the property has no AffectsRender. It also covers the case where the
            // scale is set to null and must disappear.
            InvalidateVisual();
        }

        /// <summary>
        /// Lets a change inside the current scale redraw the meter without the ScaleParameter
        /// property itself changing.
        /// </summary>
        private void ScaleParameterRequestInvalidateVisual(object sender, EventArgs e)
        {
            InvalidateVisual();
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Draws up to three layers, each a bitmap placed into the drawing context. The order
        /// matters: the band first, then the needle over it, then the scale over both.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect r = new Rect(0, 0, ActualWidth, ActualHeight);
            // drawPrm carries the parsed drawing settings that FGLGetSectorRect uses to size the
            // sector rectangle.
            DrawPrm drawPrm = PropertiesParser.Parse(this, ColorBits);
            // cmpRect bounds the arc between the two angles within the full element rectangle r.
            // Both the band bitmap and the needle bitmap are placed into it.
            Rect cmpRect = Win32.Functions.GetPieRect.FGLGetSectorRect(r, StartAngle, EndAngle, drawPrm);
            Rect dstRect;
            if (DisplayRangeOfScale) {
                // The argument order is deliberate here: the full rectangle r goes in as the
                // band's cmpRect parameter, and the sector rectangle goes in as canvasRect, which
                // sets the bitmap's size.
                var dataSource = GetMeterRangeBitmapSource(this, r, cmpRect);
                drawingContext.DrawImage(dataSource, cmpRect);
            }

            // Pivot one unit above and to the left of the centre. For a 200 by 100 element it is
            // (99, 49).
            TPoint axisPt = new TPoint((r.X + r.Width) / 2 - 1.0, (r.Y + r.Height) / 2 - 1.0);
            // dstRect comes back equal to cmpRect, so the needle bitmap lines up with the band
            // bitmap.
            var bitmapSource = GetMeterBitmapSource(this, axisPt, cmpRect, out dstRect);
            drawingContext.DrawImage(bitmapSource, dstRect);

            if (ScaleParameter != null) {
                Rect sclRect;
                // The scale bitmap reports its own placement in sclRect, relative to the full
                // element rectangle r.
                var scalePmrBitmapSource = Scale.GetScaleBitmapSource(ScaleParameter, ColorBits, r, out sclRect, false, false);
                drawingContext.DrawImage(scalePmrBitmapSource, sclRect);
            }
        }

        /// <summary>
        /// Renders a 96 by 96 preview of needle style index on a throwaway Meter with fixed sizes
        /// and a red hub. Other properties keep their defaults, so EndAngle is 0 and GetMeterAngle
        /// gives 270 + (0 + 360 - 270) * 0.3 = 297 degrees.
        /// </summary>
        public static BitmapSource GetMeterSampleBitmapSource(int index)
        {
            Meter met = new Meter();
            met.MeterStyle = index;
            met.MeterHeight = 65;
            met.MeterWidth = 16;
            met.AxisRadius = 20;
            met.AxisBackgroundColor = Colors.Red;
            met.StartAngle = 270;

            Rect previewRect = new Rect(0, 0, 96, 96);
            // Pivot near the bottom centre of the preview: (96 / 2 - 1, 96 - 25), which is (47,
            // 71).
            TPoint axisPt = new TPoint((previewRect.X + previewRect.Width) / 2 - 1.0, (previewRect.Y + previewRect.Height) - 25);
            Rect r;
            return GetMeterBitmapSource(met, axisPt, previewRect, out r);
        }

        /// <summary>
        /// Builds a bitmap the size of cmpRect, lets BitmapHelper pass its buffer to the callback,
        /// and draws the needle into it. The pivot is given in element coordinates, while the
        /// buffer's own rectangle travels with it in dsp._rt.
        /// </summary>
        public static BitmapSource GetMeterBitmapSource(Meter meter, TPoint axisPt, Rect cmpRect, out Rect dstRect)
        {
            // The local copy is required because a lambda cannot capture the out parameter
            // dstRect, and the callback needs the rectangle.
            Rect rt = cmpRect;
            dstRect = rt;
            return BitmapHelper.GetBitmapSource(dstRect.Width, dstRect.Height, t => {
                DspBuf dsp = new DspBuf
                {
                    _rt = TRect.ConvertFrom(rt),
                    _buf = t,
                    _colorBits = meter.ColorBits
                };
                // The angle and parameters are read when the callback runs, so they reflect the
                // meter's property values at that moment.
                int angle = GetMeterAngle(meter);
                MeterPrm meterPrm = GetMeterPrm(meter);
                DrawMeter.FGLDrawMeter(axisPt, angle, meterPrm, dsp);
            });
        }

        /// <summary>
        /// Builds a bitmap the size of canvasRect and draws the coloured band into it. cmpRect and
        /// the four boundary angles from GetPos tell the routine where the ranges fall.
        /// </summary>
        public static BitmapSource GetMeterRangeBitmapSource(Meter meter, Rect cmpRect, Rect canvasRect)
        {
            Rect rt = canvasRect;

            return BitmapHelper.GetBitmapSource(rt.Width, rt.Height, t => {
                DspBuf dsp = new DspBuf
                {
                    _rt = TRect.ConvertFrom(rt),
                    _buf = t,
                    _colorBits = meter.ColorBits
                };
                int[] pos = GetPos(meter);
                RangePrm rangePrm = GetRangePrm(meter);
                ScalePrm scalePrm;
                // With no scale set, a default ScalePrm is passed so the routine always receives a
                // value.
                if (meter.ScaleParameter == null) {
                    scalePrm = new ScalePrm();
                }
                else {
                    scalePrm = meter.ScaleParameter.GetScalePrm(meter.ColorBits);
                }
                DrawMeter.FGLDrawMeterRange(cmpRect, pos, rangePrm, scalePrm, dsp);

             });
        }

        /// <summary>
        /// Places the needle 30% of the way along the sweep, with the sweep wrapping past 360 when
        /// EndAngle is not greater than StartAngle. For example, start 300 and end 60 gives 300 +
        /// (420 - 300) * 0.3 = 336. Equal angles count as a full 360-degree sweep, so the needle
        /// sits at start + 108. The result is rounded half to even.
        /// </summary>
        private static int GetMeterAngle(Meter meter) {
            return Convert.ToInt32(meter.StartAngle + (meter.EndAngle + (meter.StartAngle < meter.EndAngle ? 0 : 360) - meter.StartAngle) * 0.3);
        }

        /// <summary>
        /// Returns four angles that mark the band: the start, the end of the lower range, the start
        /// of the upper range, and the end. Each is rounded to an int.
        /// </summary>
        private static int[] GetPos(Meter meter)
        {
            int[] pos = new int[4];
            double sangle = meter.StartAngle;
            double eangle = meter.EndAngle;
            // Equal angles are treated as a full circle. An end below the start wraps by one turn.
            if (sangle >= eangle) eangle += 360;
            double zangle = eangle - sangle;

            // Real value mapping applies only when all four value types are Variables. Any other
            // combination uses the equal thirds in the else branch.
            if (meter.MinValueType == ValuesType.Variables  && meter.MaxValueType == ValuesType.Variables
                && meter.LowerValueType == ValuesType.Variables && meter.UpperValueType == ValuesType.Variables) {
                double bod = meter.MaxValue - meter.MinValue;
                // When the range is empty or inverted, all four positions stay 0. For example,
                // start 0, end 270, Min 0, Max 100, Lower 20 and Upper 80 give 0, 54, 216 and 270.
                if (bod > 0) {
                    pos[0] = Convert.ToInt32(sangle);
                    pos[1] = Convert.ToInt32(sangle + (meter.LowerValue - meter.MinValue) / bod * zangle);
                    pos[2] = Convert.ToInt32(eangle - (meter.MaxValue - meter.UpperValue) / bod * zangle);
                    pos[3] = Convert.ToInt32(eangle);
                }
            }
            else {
                // Equal thirds. For example, 0 to 270 gives 0, 90, 180 and 270.
                zangle = zangle/3;
                pos[0] = Convert.ToInt32(sangle);
                pos[1] = Convert.ToInt32(sangle + zangle);
                pos[2] = Convert.ToInt32(sangle + zangle + zangle);
                pos[3] = Convert.ToInt32(eangle);

            }
            return pos;
        }

        /// <summary>
        /// Packs the three range brushes in lower, upper, normal order, along with the band radius
        /// and width rounded to ints.
        /// </summary>
        private static RangePrm GetRangePrm(Meter meter) {
            RangePrm rangePrm = new RangePrm
            {
                _brhs0 = new TBrush(meter.LowerColor, meter.ColorBits),
                _brhs1 = new TBrush(meter.UpperColor, meter.ColorBits),
                _brhs2 = new TBrush(meter.NormalColor, meter.ColorBits),
                _ringRadius = Convert.ToInt32(meter.PartialOutRadius),
                _ringWidth = Convert.ToInt32(meter.PartialWidth)
            };
            // Bit 0x1 follows ColorGradient. Bit 0x2 is set on every call, whatever the properties
            // hold.
            rangePrm._flag |= (meter.ColorGradient ? 0x1u : 0x0u);
            rangePrm._flag |= 0x2;
            return rangePrm;
        }

        /// <summary>
        /// Converts the needle's style, its sizes rounded to ints, and a pen and brush each for the
        /// needle body and the hub into the MeterPrm struct used by FGLDrawMeter.
        /// </summary>
        private static MeterPrm GetMeterPrm(Meter element)
        {
            MeterPrm meterPrm = new MeterPrm
            {
                _flag = Convert.ToUInt32(element.MeterStyle),
                _meterWd = Convert.ToInt32(element.MeterWidth),
                _meterHt = Convert.ToInt32(element.MeterHeight),
                _axisRadius = Convert.ToInt32(element.AxisRadius),
                _meterPen = new TPen(element.MeterBorderDash.ToFlag(), element.MeterBorderWidth, element.MeterBorderColor, element.ColorBits),
                _meterBrh = new TBrush(element.MeterBackgroundColor, element.ColorBits),
                _axisPen = new TPen(element.AxisBorderDash.ToFlag(), element.AxisBorderWidth, element.AxisBorderColor, element.ColorBits),
                _axisBrh = new TBrush(element.AxisBackgroundColor, element.ColorBits),
            };
            return meterPrm;
        }

        #endregion
    }
}
