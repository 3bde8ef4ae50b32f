/*
 * Draws a disc chart of the used Channel items, with an optional separate time-scale image,
 * entirely from OnRender. OnRender derives an arc from StartupPosition and writes fixed defaults
 * into the time (ScaleParameterX) and data (ScaleParameterY) ScaleParameter objects. It then takes
 * their ScalePrm snapshots and placement rectangles and fills a bitmap through the DrawDisk and
 * DrawBar routines, which work on a DspBuf over the bitmap's buffer. The two ScaleParameter
 * objects are shared with whoever set them and are modified on every render. Redraws come from
 * AffectsRender metadata, from the ScaleParameter RequestInvalidateVisual events and from
 * OnItemPropertyChanged.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using FenviDor.Hmi;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    using TArc = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc;
    using Torvoto;

    /// <summary>
    /// DiskCurve
    /// </summary>
    public class DiskCurve : ItemsControlBase<Channel>
    {
        #region Properites

        /// <summary>
        /// Gets or sets the background color is enabled.
        /// </summary>
        /// <value>
        /// The background color is enabled.
        /// </value>
        public bool BackgroundColorIsEnabled
        {
            get { return (bool)this.GetValue(BackgroundColorIsEnabledProperty); }
            set { this.SetValue(BackgroundColorIsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public Color BackgroundColor
        {
            get { return (Color)this.GetValue(BackgroundColorProperty); }
            set { this.SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scale parameter x.
        /// </summary>
        /// <value>
        /// The scale parameter x.
        /// </value>
        public ScaleParameter ScaleParameterX
        {
            get { return (ScaleParameter)this.GetValue(ScaleParameterXProperty); }
            set { this.SetValue(ScaleParameterXProperty, value); }
        }

        /// <summary>
        /// Change callback registered in ScaleParameterXProperty metadata. It throws
        /// ArgumentNullException for a sender that is not a DiskCurve, and otherwise hands the
        /// change to the instance overload.
        /// </summary>
        private static void OnScaleParameterXPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var xss = sender as DiskCurve;
            if (!(sender is DiskCurve))
            {
                throw new ArgumentNullException("element");
            }

            xss.OnScaleParameterXPropertyChanged(e);
        }

        /// <summary>
        /// Moves the RequestInvalidateVisual subscription from the old ScaleParameter to the new
        /// one. Edits inside the current time-scale object then trigger a redraw, while a replaced
        /// object stops doing so and no longer holds a reference to this control through its event.
        /// Either value may be null, when the property is first set or cleared.
        /// </summary>
        private void OnScaleParameterXPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldsp = e.OldValue as ScaleParameter;
            if ((oldsp) != null)
            {
                oldsp.RequestInvalidateVisual -= this.ScaleParameterXRequestInvalidateVisual;
            }

            var newsp = e.NewValue as ScaleParameter;
            if ((newsp) != null)
            {
                newsp.RequestInvalidateVisual += this.ScaleParameterXRequestInvalidateVisual;
            }

            // ScaleParameterXProperty is registered without AffectsRender, so the redraw after
            // swapping objects has to be requested here.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Raised by the attached time-scale object; any change it reports redraws the whole
        /// control.
        /// </summary>
        private void ScaleParameterXRequestInvalidateVisual(object sender, EventArgs e)
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// Gets or sets the scale parameter y.
        /// </summary>
        /// <value>
        /// The scale parameter y.
        /// </value>
        public ScaleParameter ScaleParameterY
        {
            get { return (ScaleParameter)this.GetValue(ScaleParameterYProperty); }
            set { this.SetValue(ScaleParameterYProperty, value); }
        }

        /// <summary>
        /// Same pattern as the time-scale callback, for ScaleParameterYProperty.
        /// </summary>
        private static void OnScaleParameterYPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var xss = sender as DiskCurve;
            if (!(sender is DiskCurve))
            {
                throw new ArgumentNullException("element");
            }

            xss.OnScaleParameterYPropertyChanged(e);
        }

        /// <summary>
        /// Keeps the subscription on the current data-scale object only. The explicit
        /// InvalidateVisual is needed for the same reason as for ScaleParameterX.
        /// </summary>
        private void OnScaleParameterYPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldsp = e.OldValue as ScaleParameter;
            if ((oldsp) != null)
            {
                oldsp.RequestInvalidateVisual -= this.ScaleParameterYRequestInvalidateVisual;
            }

            var newsp = e.NewValue as ScaleParameter;
            if ((newsp) != null)
            {
                newsp.RequestInvalidateVisual += this.ScaleParameterYRequestInvalidateVisual;
            }

            this.InvalidateVisual();
        }

        private void ScaleParameterYRequestInvalidateVisual(object sender, EventArgs e)
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>
        /// The scale.
        /// </value>
        public int Scale
        {
            // Passed unchanged to FGLLoadDiscPts and FGLDrawDisc; registered with a default of 50.
            get { return (int)this.GetValue(ScaleProperty); }
            set { this.SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the startup position.
        /// </summary>
        /// <value>
        /// The startup position.
        /// </value>
        public DiskCurveDirection StartupPosition
        {
            // Read by SetArc, SetTimeScaleDefaults and SetDataScaleDefaults during each render.
            // OnRender overwrites it with North while IsStartPositionVar is true.
            get { return (DiskCurveDirection)this.GetValue(StartupPositionProperty); }
            set { this.SetValue(StartupPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the length of the time.
        /// </summary>
        /// <value>
        /// The length of the time.
        /// </value>
        public int TimeLegth
        {
            // Recomputed by SetTimeScaleDefaults on each render that has a ScaleParameterX, so a
            // value set from outside lasts only until then. A value of 1 makes the last argument
            // of the time-scale GetScaleBitmapSource call true.
            get { return (int)this.GetValue(TimeLegthProperty); }
            set { this.SetValue(TimeLegthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is time variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is time variable; otherwise, <c>false</c>.
        /// </value>
        public bool IsTimeVar
        {
            // When true, SetTimeScaleDefaults sets TimeLegth to 1 instead of the time scale's
            // MasterScaleScores.
            get { return (bool)this.GetValue(IsTimeVarProperty); }
            set { this.SetValue(IsTimeVarProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is start position variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is start position variable; otherwise, <c>false</c>.
        /// </value>
        public bool IsStartPositionVar
        {
            // When true, OnRender sets StartupPosition to North before the arc and scale defaults
            // are computed, so any other direction stored in StartupPosition is replaced.
            get { return (bool)this.GetValue(IsStartPositionVarProperty); }
            set { this.SetValue(IsStartPositionVarProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is use time label.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is use time label; otherwise, <c>false</c>.
        /// </value>
        public bool IsUseTimeLabel
        {
            get { return (bool)this.GetValue(IsUseTimeLabelProperty); }
            set { this.SetValue(IsUseTimeLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is use date label.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is use date label; otherwise, <c>false</c>.
        /// </value>
        public bool IsUseDateLabel
        {
            get { return (bool)this.GetValue(IsUseDateLabelProperty); }
            set { this.SetValue(IsUseDateLabelProperty, value); }
        }
        #endregion
        #region Overrides

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Whole control area in local coordinates; both scale images and the disc are laid out
            // inside it.
            var rt = new Rect(0, 0, this.ActualWidth, this.ActualHeight);

            // This has to run before SetArc and the two Set...Defaults calls, because they all
            // read StartupPosition.
            if (this.IsStartPositionVar)
            {
                this.StartupPosition = DiskCurveDirection.North;
            }

            // Start angle of the disc; SetArc holds the table that maps each direction to degrees.
            var ain = this.SetArc();

            // Both placements start as the full control rectangle and keep that value when the
            // matching ScaleParameter is null.
            Rect scaleImageRect = rt;

            BitmapSource scaleImage = null;
            Rect discImageRect = rt;

            // Index 0 holds the time scale and index 1 the data scale. An entry stays at its
            // default when its ScaleParameter is null, and FGLDrawDisc receives the whole array.
            var scl = new ScalePrm[2];

            if (this.ScaleParameterX != null)
            {
                // Defaults are written first so the ScalePrm snapshot and the scale image already
                // include them.
                this.SetTimeScaleDefaults();
                scl[0] = this.ScaleParameterX.GetScalePrm(this.ColorBits);

                // Only the time scale is drawn as a separate image. scaleImageRect receives where it
                // goes and stays rt when ScaleParameterX is null.
                scaleImage = FenviDor.GraphicsDesigner.Presentation.Shapes.Scale.GetScaleBitmapSource(
                    this.ScaleParameterX,
                    this.ColorBits,
                    rt,
                    out scaleImageRect,
                    true,
                    this.TimeLegth == 1);
            }                

            if (this.ScaleParameterY != null)
            {
                // As for the time scale, defaults go in before the snapshot is taken.
                this.SetDataScaleDefaults();
                scl[1] = this.ScaleParameterY.GetScalePrm(this.ColorBits);

                // The returned bitmap is not kept. Only discImageRect is used, to place the disc image,
                // and the data scale itself reaches FGLDrawDisc through scl[1].
                FenviDor.GraphicsDesigner.Presentation.Shapes.Scale.GetScaleBitmapSource(
                    this.ScaleParameterY,
                    this.ColorBits,
                    rt,
                    out discImageRect,
                    false,
                    false);
            }

            // Area for the disc, computed from the control rectangle, the arc and the data
            // ScalePrm; that ScalePrm is passed even when it was left at its default.
            var allRect = DrawBar.FGLGetRectCmp2LabelEx(rt, ain, scl[1]);
            // Both rectangles are made square from their width, e.g. 300 x 200 becomes 300 x 300.
            // The height is not considered, so the result can be taller than the space it came
            // from.
            allRect.Height = allRect.Width;
            discImageRect.Height = discImageRect.Width;

            // Bitmap the size of allRect; the callback draws into its pixel buffer t. The finished
            // bitmap is drawn at discImageRect, so any size difference between the two rectangles
            // scales the picture.
            var discImage = BitmapHelper.GetBitmapSource(
                allRect.Width,
                allRect.Height,
                t =>
                    {
                        // Background brush and flag are rebuilt on every render from
                        // BackgroundColor and BackgroundColorIsEnabled.
                        var cbg = this.SetChartBkGrdInf();

                        // Drawing target for the FGL routines: the buffer is tied to allRect and
                        // to the control's ColorBits.
                        var dspBuf = new DspBuf
                                    {
                                        _rt = TRect.ConvertFrom(allRect),
                                        _buf = t,
                                        _colorBits = this.ColorBits
                                    };
                        // The drawing area is rt, not allRect, with width and height raised to at
                        // least 1.0; e.g. a 0.4 x 0 control gives 1 x 1 at the same origin.
                        var drawRect = new Rect(
                            rt.X, 
                            rt.Y, 
                            rt.Width < 1.0 ? 1.0 : rt.Width,
                            rt.Height < 1.0 ? 1.0 : rt.Height);

                        // Only channels with IsUsed take part, in Items order. This array's length
                        // is the channel count given to every later call.
                        var chndspprm = this.Items.Where(channel => channel.IsUsed).Select(channel => channel.GetChnDspPrm(this.ColorBits, true)).ToArray();

                        // One row of value labels per used channel.
                        var channelLabels = this.InitChannelLabels(chndspprm.Length);

                        // 36 point slots per channel, matching the 36 passed to FGLLoadDiscPts and
                        // FGLDrawDisc.
                        var pts = InitPts(chndspprm.Length);

                        // 初始化指针坐标
                        DrawDisk.FGLLoadDiscPts("SIN", drawRect, ain, this.Scale, 10, 1, 36, pts, chndspprm.Length);

                        // pts is filled by FGLLoadDiscPts just above and read here, so the two
                        // calls keep this order and the same count of 36.
                        DrawDisk.FGLDrawDisc(drawRect, ain, this.Scale, cbg, chndspprm, chndspprm.Length, pts, 36, scl, channelLabels, dspBuf);
                    });

            // The time-scale image exists only when ScaleParameterX is set.
            if (scaleImage != null)
            {
                drawingContext.DrawImage(scaleImage, scaleImageRect);
            }

            // Drawn after the scale image, so the disc lies on top where the two overlap.
            drawingContext.DrawImage(discImage, discImageRect);
        }

        /// <summary>
        /// Always builds the brush. Bit 0 of _flag is set only when BackgroundColorIsEnabled is
        /// true; false leaves _flag unchanged.
        /// </summary>
        private ChartBkGrdInf SetChartBkGrdInf()
        {
            var cbg = new ChartBkGrdInf { _bkgrdBrh = new TBrush(this.BackgroundColor, this.ColorBits) };
            cbg._flag |= (uint)(this.BackgroundColorIsEnabled ? 1 : 0);
            return cbg;
        }

        /// <summary>
        /// Start and end angles are equal for each direction: East 0, South 90, West 180, North 270
        /// degrees. Any other StartupPosition value leaves both at the TArc default.
        /// </summary>
        private TArc SetArc()
        {
            var ain = default(TArc);
            switch (this.StartupPosition)
            {
                case DiskCurveDirection.East:
                    ain._ang1 = 0;
                    ain._ang2 = 0;
                    break;

                case DiskCurveDirection.South:
                    ain._ang1 = 90;
                    ain._ang2 = 90;
                    break;

                case DiskCurveDirection.West:
                    ain._ang1 = 180;
                    ain._ang2 = 180;
                    break;

                case DiskCurveDirection.North:
                    ain._ang1 = 270;
                    ain._ang2 = 270;
                    break;
            }

            return ain;
        }

        /// <summary>
        /// Builds one label row per used channel, each with MasterScaleScores + 1 evenly spaced
        /// values from the channel's minimum to its maximum; e.g. MasterScaleScores 4 with range
        /// 0..100 gives 0, 25, 50, 75, 100. chns must be at least the number of used channels.
        /// OnRender meets this by passing the length of an array built with the same IsUsed filter.
        /// </summary>
        private string[][] InitChannelLabels(int chns)
        {
            var descriptors = new string[chns][];
            var items = this.Items.Where(channel => channel.IsUsed).ToList();
            for (int i = 0; i < items.Count; i++)
            {
                var ch = items[i];
                // The label count follows the data scale; with no ScaleParameterY it is 1.
                var n = (this.ScaleParameterY?.MasterScaleScores ?? 0) + 1;
                descriptors[i] = new string[n];

                // A Variable type uses the fixed range 0..100. Otherwise the text is parsed with the
                // current culture, and double.Parse throws FormatException on text that is not a
                // number. The labels themselves are written with the invariant culture.
                var min = ch.MinimunType == NumberType.Variable ? 0 : double.Parse(ch.Minimun);
                var max = ch.MaximunType == NumberType.Variable ? 100 : double.Parse(ch.Maximun);
                for (var j = 0; j < n; j++)
                {
                    // Value j is min + step * j, where step = (max - min) / (n - 1); e.g. min 10,
                    // max 50 and n 3 give 10, 30, 50.
                    descriptors[i][j] = (min + (max - min) / (n - 1) * j).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return descriptors;
        }

        /// <summary>
        /// Zero-filled point arrays, 36 ints per channel, for FGLLoadDiscPts to fill.
        /// </summary>
        private static int[][] InitPts(int chns)
        {
            var pts = new int[chns][];
            for (var i = 0; i < chns; i++)
            {
                pts[i] = new int[36];
            }

            return pts;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Overwrites the time scale's type, label, grid and position settings on every render, so
        /// outside values for these members do not last. The start and end angles follow the same
        /// direction table as SetArc, so the time scale starts where the disc does.
        /// </summary>
        private void SetTimeScaleDefaults()
        {
            this.ScaleParameterX.ScaleType = ScaleType.Time;
            this.ScaleParameterX.IsCustomLabels = true;
            this.ScaleParameterX.LabelType = ChartCustomLabelType.String;
            this.ScaleParameterX.ShowGrid = true;
            this.ScaleParameterX.DisplaySlaveScale = false;
            this.ScaleParameterX.ScalePositionType = ScalePositionType.ThreeDimension;

            // e.g. IsTimeVar false and MasterScaleScores 6 give TimeLegth 6.
            this.TimeLegth = this.IsTimeVar
                ? 1
                : this.ScaleParameterX.MasterScaleScores;

            switch (this.StartupPosition)
            {
                case DiskCurveDirection.East:
                    this.ScaleParameterX.StartAngle = 0;
                    this.ScaleParameterX.EndAngle = 0;
                    break;

                case DiskCurveDirection.South:
                    this.ScaleParameterX.StartAngle = 90;
                    this.ScaleParameterX.EndAngle = 90;
                    break;

                case DiskCurveDirection.West:
                    this.ScaleParameterX.StartAngle = 180;
                    this.ScaleParameterX.EndAngle = 180;
                    break;

                case DiskCurveDirection.North:
                    this.ScaleParameterX.StartAngle = 270;
                    this.ScaleParameterX.EndAngle = 270;
                    break;
            }

            // The label width is computed last, from the time and date formats on the scale.
            this.ScaleParameterX.MarkIntegerLength = this.GetXInts();
        }

        /// <summary>
        /// Returns the larger of the time and date label lengths, each 0 when that part is hidden.
        /// For example, ShowTime with HH_mm_ss (8) and ShowDate with Date (5) gives 8, and neither
        /// shown gives 0. Formats not listed fall back to 12 for time and 10 for date.
        /// </summary>
        private int GetXInts()
        {
            var timeIntegerLength = 0;
            var dateIntegerLength = 0;

            if (ScaleParameterX.ShowTime)
            {
                switch (ScaleParameterX.TimeLabelFormat)
                {
                    case ChartTimeLabelFormat.HH_mm:
                        timeIntegerLength = 5;
                        break;
                    case ChartTimeLabelFormat.HH_mm_ss:
                        timeIntegerLength = 8;
                        break;
                    case ChartTimeLabelFormat.mm_ss:
                        timeIntegerLength = 5;
                        break;
                    default:
                        timeIntegerLength = 12;
                        break;
                }
            }

            if (ScaleParameterX.ShowDate)
            {
                switch (ScaleParameterX.DateLabelFormat)
                {
                    case ChartDateLabelFormat.DayOfWeek:
                        dateIntegerLength = 2;
                        break;
                    case ChartDateLabelFormat.DayOfWeekDate:
                    case ChartDateLabelFormat.Date:
                        dateIntegerLength = 5;
                        break;
                    case ChartDateLabelFormat.MonthYear:
                    case ChartDateLabelFormat.Year:
                    case ChartDateLabelFormat.Time:
                        dateIntegerLength = 8;
                        break;
                    default:
                        dateIntegerLength = 10;
                        break;
                }
            }

            return timeIntegerLength > dateIntegerLength ? timeIntegerLength : dateIntegerLength;
        }

        /// <summary>
        /// Sets a visible axis, a polygon grid and zero master and slave scale lengths on the data
        /// scale. It then picks position and type from StartupPosition: East and West are
        /// logarithmic, South and North linear, each in its own corner.
        /// </summary>
        private void SetDataScaleDefaults()
        {
            this.ScaleParameterY.DisplayAxis = true;
            this.ScaleParameterY.ScaleGridType = ScaleGridType.Polygon;
            this.ScaleParameterY.MasterScaleLength = 0;
            this.ScaleParameterY.SlaveScaleLength = 0;

            switch (StartupPosition)
            {
                case DiskCurveDirection.East:
                    this.ScaleParameterY.ScalePositionType = ScalePositionType.BottomLeft;
                    this.ScaleParameterY.ScaleType = ScaleType.Logarithmic;
                    break;

                case DiskCurveDirection.South:
                    this.ScaleParameterY.ScalePositionType = ScalePositionType.BottomRight;
                    this.ScaleParameterY.ScaleType = ScaleType.Linear;
                    break;

                case DiskCurveDirection.West:
                    this.ScaleParameterY.ScalePositionType = ScalePositionType.TopRight;
                    this.ScaleParameterY.ScaleType = ScaleType.Logarithmic;
                    break;

                case DiskCurveDirection.North:
                    this.ScaleParameterY.ScalePositionType = ScalePositionType.TopLeft;
                    this.ScaleParameterY.ScaleType = ScaleType.Linear;
                    break;
            }
        }
        #endregion

        #region Item OnpropertyChanged

        /// <summary>
        /// Redraws only for channel properties that change the drawing. Dot colour, size and type
        /// count only while the channel draws dots, and line colour, width and type only while it
        /// draws lines. IsDrawDot and IsDrawLine are in the list themselves, so switching either
        /// one redraws with the current styling.
        /// </summary>
        protected override void OnItemPropertyChanged(Channel item, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Channel.IsUsedProperty.Name
                            || e.PropertyName == Channel.IsDrawDotProperty.Name
                            || e.PropertyName == Channel.IsDrawLineProperty.Name
                            || e.PropertyName == Channel.IsXAxisProjectionProperty.Name
                            || e.PropertyName == Channel.IsYAxisProjectionProperty.Name
                            || e.PropertyName == Channel.MaximunProperty.Name
                            || e.PropertyName == Channel.MinimunProperty.Name
                            || e.PropertyName == Channel.MaximunTypeProperty.Name
                            || e.PropertyName == Channel.MinimunTypeProperty.Name
                            || e.PropertyName == Channel.IsYAxisProjectionProperty.Name
                            || (item.IsDrawDot
                                && (e.PropertyName == Channel.DotColorProperty.Name
                                    || e.PropertyName == Channel.DotSizeProperty.Name
                                    || e.PropertyName == Channel.DotTypeProperty.Name))
                            || (item.IsDrawLine
                                && (e.PropertyName == Channel.LineColorProperty.Name
                                    || e.PropertyName == Channel.LineWidthProperty.Name
                                    || e.PropertyName == Channel.LineTypeProperty.Name)))
            {
                InvalidateVisual();
            }
        }
        #endregion

        #region property bindings

        /// <summary>
        /// Identifies the <see cref="BackgroundColorIsEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorIsEnabledProperty = DependencyProperty.Register(
            "BackgroundColorIsEnabled",
            typeof(bool),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="BackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register(
            "BackgroundColor", 
            typeof(Color),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="ScaleParameterX"/> dependency property.
        /// </summary>
        /// <remarks>Scaleparameter for Time</remarks>
        public static readonly DependencyProperty ScaleParameterXProperty = DependencyProperty.Register(
            "ScaleParameterX", 
            typeof(ScaleParameter),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(null, OnScaleParameterXPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ScaleParameterY"/> dependency property.
        /// </summary>
        /// <remarks>Scaleparameter for Data</remarks>
        public static readonly DependencyProperty ScaleParameterYProperty = DependencyProperty.Register(
            "ScaleParameterY", 
            typeof(ScaleParameter),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(null, OnScaleParameterYPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Scale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(
            "Scale", 
            typeof(int),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(50, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="StartupPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartupPositionProperty = DependencyProperty.Register(
            "StartupPosition", 
            typeof(DiskCurveDirection),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(DiskCurveDirection.North, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="TimeLegth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TimeLegthProperty = DependencyProperty.Register(
            "TimeLegth", 
            typeof(int),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="IsTimeVar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTimeVarProperty = DependencyProperty.Register(
            "IsTimeVar", 
            typeof(bool),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="IsStartPositionVar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsStartPositionVarProperty = DependencyProperty.Register(
            "IsStartPositionVar", 
            typeof(bool),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="IsUseTimeLabel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsUseTimeLabelProperty = DependencyProperty.Register(
            "IsUseTimeLabel", 
            typeof(bool),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="IsUseDateLabel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsUseDateLabelProperty = DependencyProperty.Register(
            "IsUseDateLabel", 
            typeof(bool),
            typeof(DiskCurve),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion
    }
}
