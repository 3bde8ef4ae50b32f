/*
 * Renders a gauge as either a bar (Clavate) or a sector. It turns its dependency-property values
 * into parameter structures and has DrawBar paint them into a pixel buffer, which becomes a
 * BitmapSource. OnRender picks the target rectangle and calls GetBarBitmapSource. When a
 * ScaleParameter is set, it draws a second bitmap from Scale.GetScaleBitmapSource on top.
 * GetBarBitmapSource wraps the buffer in a DspBuf, gets a two-value position from GetPos and a
 * BarPrm from GetBarPrm, then picks the percentage or the plain draw call. Repaints come from
 * AffectsRender metadata, from change callbacks, and from RequestInvalidateVisual events raised by
 * the font and scale parameter objects.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FontConverter = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.FontConverter;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 仪表
    /// </summary>
    public class Bar : FrameworkElementBase
    {
        #region 依赖属性

        /// <summary>
        /// 仪表类型
        /// </summary>
        public static readonly DependencyProperty BarShapeProperty =
            DependencyProperty.Register("BarShape", typeof(BarShape), typeof(Bar),
                new FrameworkPropertyMetadata(BarShape.Clavate, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 矩形方向
        /// </summary>
        public static readonly DependencyProperty BarClavateDirectionProperty =
            DependencyProperty.Register("BarClavateDirection", typeof(BarClavateDirection), typeof(Bar),
                new FrameworkPropertyMetadata(BarClavateDirection.Up,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 扇形方向
        /// </summary>
        public static readonly DependencyProperty BarSectorDirectionProperty =
            DependencyProperty.Register("BarSectorDirection", typeof(BarSectorDirection), typeof(Bar),
                new FrameworkPropertyMetadata(BarSectorDirection.Clockwise, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 扇形起始角度
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(Bar),
                new FrameworkPropertyMetadata(0d, OnStartAnglePropertyChanged));

        /// <summary>
        /// 扇形结束角度
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register("EndAngle", typeof(double), typeof(Bar),
                new FrameworkPropertyMetadata(360d, OnEndAnglePropertyChanged));

        /// <summary>
        /// 可调值
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register("Scale", typeof(double), typeof(Bar),
                new FrameworkPropertyMetadata(20d, OnScalePropertyChanged));

        /// <summary>
        /// 图形类型
        /// </summary>
        public static readonly DependencyProperty BarTypeProperty =
            DependencyProperty.Register("BarType", typeof(BarType), typeof(Bar),
                new FrameworkPropertyMetadata(BarType.Standard,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 边框颜色是否启用
        /// </summary>
        public static readonly DependencyProperty BorderColorIsEnabledProperty =
            DependencyProperty.Register("BorderColorIsEnabled", typeof(bool), typeof(Bar),
                new FrameworkPropertyMetadata(Boxes.True, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 边框颜色
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty =
            DependencyProperty.Register("BorderColor", typeof(Color), typeof(Bar),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 背景颜色是否启用
        /// </summary>
        public static readonly DependencyProperty BackgroundColorIsEnabledProperty =
            DependencyProperty.Register("BackgroundColorIsEnabled", typeof(bool), typeof(Bar),
                new FrameworkPropertyMetadata(Boxes.True, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 背景颜色
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(Bar),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 仪表前景颜色
        /// </summary>
        public static readonly DependencyProperty BarForegroundColorProperty =
            DependencyProperty.Register("BarForegroundColor", typeof(Color), typeof(Bar),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 仪表背景颜色
        /// </summary>
        public static readonly DependencyProperty BarBackgroundColorProperty =
            DependencyProperty.Register("BarBackgroundColor", typeof(Color), typeof(Bar),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 仪表填充类型
        /// </summary>
        public static readonly DependencyProperty BarFillTypeProperty =
            DependencyProperty.Register("BarFillType", typeof(BackgroundFillType), typeof(Bar),
                new FrameworkPropertyMetadata(BackgroundFillType.SolidColor, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 仪表渐变方向
        /// </summary>
        public static readonly DependencyProperty BarGradientOrientationTypeProperty =
            DependencyProperty.Register("BarGradientOrientationType", typeof(GradientOrientationType), typeof(Bar),
                new FrameworkPropertyMetadata(GradientOrientationType.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 仪表渐变类型
        /// </summary>
        public static readonly DependencyProperty BarGradientTypeProperty =
            DependencyProperty.Register("BarGradientType", typeof(GradientType), typeof(Bar),
                new FrameworkPropertyMetadata(GradientType.JinHouYuan, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 仪表纹理文件路径
        /// </summary>
        public static readonly DependencyProperty BarTextureUriProperty =
            DependencyProperty.Register("BarTextureUri", typeof(string), typeof(Bar),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 是否显示百分比
        /// </summary>
        public static readonly DependencyProperty IsShowPercentageProperty =
            DependencyProperty.Register("IsShowPercentage", typeof(bool), typeof(Bar),
                new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 百分比数值字体
        /// </summary>
        public static readonly DependencyProperty PercentageFontProperty =
            DependencyProperty.Register("PercentageFont", typeof(FontParameter), typeof(Bar),
                new FrameworkPropertyMetadata(null, OnPercentageFontPropertyChanged));

        /// <summary>
        /// 仪表刻度 20150724
        /// </summary>
        public static readonly DependencyProperty ScaleParameterProperty =
            DependencyProperty.Register("ScaleParameter", typeof(ScaleParameter), typeof(Bar),
                new FrameworkPropertyMetadata(null, OnScaleParameterPropertyChanged));

        #endregion

        #region simple properties

        /// <summary>
        /// 仪表类型
        /// </summary>
        public BarShape BarShape
        {
            // Like the other wrappers below, this only forwards to GetValue/SetValue, so any WPF
            // binding or style that sets BarShapeProperty directly also takes effect here.
            get
            { return (BarShape)GetValue(BarShapeProperty); }
            set
            { SetValue(BarShapeProperty, value); }
        }

        /// <summary>
        /// 矩形方向
        /// </summary>
        public BarClavateDirection BarClavateDirection
        {
            get
            { return (BarClavateDirection)GetValue(BarClavateDirectionProperty); }
            set
            { SetValue(BarClavateDirectionProperty, value); }
        }

        /// <summary>
        /// 扇形方向
        /// </summary>
        public BarSectorDirection BarSectorDirection
        {
            get
            { return (BarSectorDirection)GetValue(BarSectorDirectionProperty); }
            set
            { SetValue(BarSectorDirectionProperty, value); }
        }

        /// <summary>
        /// 扇形起始角度
        /// </summary>
        public double StartAngle
        {
            get
            { return (double)GetValue(StartAngleProperty); }
            set
            { SetValue(StartAngleProperty, value); }
        }

        /// <summary>
        /// StartAngle, EndAngle and Scale are registered without AffectsRender, so this callback is
        /// their only source of repaint. It repaints only in sector mode. When BarShape later
        /// changes to Sector, the AffectsRender flag on BarShapeProperty repaints with the current
        /// angles.
        /// </summary>
        private static void OnStartAnglePropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Bar;
            if (element == null)
            {
                // Reached only if the callback fires for an object that is not a Bar. The
                // parameter name passed is the local variable's.
                throw new ArgumentNullException("element");
            }
            if (element.BarShape == BarShape.Sector)
            {
                element.InvalidateVisual();
            }
        }

        /// <summary>
        /// 扇形结束角度
        /// </summary>
        public double EndAngle
        {
            get
            { return (double)GetValue(EndAngleProperty); }
            set
            { SetValue(EndAngleProperty, value); }
        }

        /// <summary>
        /// Same rule as the start-angle callback: a new end angle changes the drawing only through
        /// the sector path, so other shapes are not repainted.
        /// </summary>
        private static void OnEndAnglePropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Bar;
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (element.BarShape == BarShape.Sector)
            {
                element.InvalidateVisual();
            }
        }

        /// <summary>
        /// 可调值
        /// </summary>
        public double Scale
        {
            get
            { return (double)GetValue(ScaleProperty); }
            set
            { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Scale is used in OnRender only in the sector branch, where it sizes the outer-circle
        /// scale area. GetBarPrm also copies it into BarPrm._scale for every shape. Only sector
        /// mode triggers a repaint from here.
        /// </summary>
        private static void OnScalePropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var element = sender as Bar;
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (element.BarShape == BarShape.Sector)
            {
                element.InvalidateVisual();
            }
        }

        /// <summary>
        /// 图形类型
        /// </summary>
        public BarType BarType
        {
            get
            { return (BarType)GetValue(BarTypeProperty); }
            set
            { SetValue(BarTypeProperty, value); }
        }

        /// <summary>
        /// 边框颜色是否启用
        /// </summary>
        public bool BorderColorIsEnabled
        {
            get
            { return (bool)GetValue(BorderColorIsEnabledProperty); }
            set
            { SetValue(BorderColorIsEnabledProperty, value); }
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public Color BorderColor
        {
            get
            { return (Color)GetValue(BorderColorProperty); }
            set
            { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// 背景颜色是否启用
        /// </summary>
        public bool BackgroundColorIsEnabled
        {
            get
            { return (bool)GetValue(BackgroundColorIsEnabledProperty); }
            set
            { SetValue(BackgroundColorIsEnabledProperty, value); }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        public Color BackgroundColor
        {
            get
            { return (Color)GetValue(BackgroundColorProperty); }
            set
            { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// 仪表前景颜色
        /// </summary>
        public Color BarForegroundColor
        {
            get
            { return (Color)GetValue(BarForegroundColorProperty); }
            set
            { SetValue(BarForegroundColorProperty, value); }
        }

        /// <summary>
        /// 仪表背景颜色
        /// </summary>
        public Color BarBackgroundColor
        {
            get
            { return (Color)GetValue(BarBackgroundColorProperty); }
            set
            { SetValue(BarBackgroundColorProperty, value); }
        }

        /// <summary>
        /// 仪表填充类型
        /// </summary>
        public BackgroundFillType BarFillType
        {
            get
            { return (BackgroundFillType)GetValue(BarFillTypeProperty); }
            set
            { SetValue(BarFillTypeProperty, value); }
        }

        /// <summary>
        /// 仪表渐变方向
        /// </summary>
        public GradientOrientationType BarGradientOrientationType
        {
            get
            { return (GradientOrientationType)GetValue(BarGradientOrientationTypeProperty); }
            set
            { SetValue(BarGradientOrientationTypeProperty, value); }
        }

        /// <summary>
        /// 仪表渐变类型
        /// </summary>
        public GradientType BarGradientType
        {
            get
            { return (GradientType)GetValue(BarGradientTypeProperty); }
            set
            { SetValue(BarGradientTypeProperty, value); }
        }

        /// <summary>
        /// 仪表纹理文件路径
        /// </summary>
        public string BarTextureUri
        {
            get
            { return (string)GetValue(BarTextureUriProperty); }
            set
            { SetValue(BarTextureUriProperty, value); }
        }

        #endregion

        #region complex properties

        /// <summary>
        /// 是否显示百分比
        /// </summary>
        public bool IsShowPercentage
        {
            get
            { return (bool)GetValue(IsShowPercentageProperty); }
            set
            { SetValue(IsShowPercentageProperty, value);}
        }

        /// <summary>
        /// 百分比数值字体
        /// </summary>
        public FontParameter PercentageFont
        {
            get
            { return (FontParameter)GetValue(PercentageFontProperty); }
            set
            { SetValue(PercentageFontProperty,value); }
        }

        /// <summary>
        /// Static entry point required by the metadata callback signature. It hands off to the
        /// instance overload so the event handlers can be attached to this particular Bar.
        /// </summary>
        private static void OnPercentageFontPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var bar = sender as Bar;
            // Tests the type of sender rather than the cast result. A non-Bar sender throws before
            // the instance call is reached.
            if (!(sender is Bar))
            {
                throw new ArgumentNullException("sender");
            }
            bar.OnPercentageFontPropertyChanged(e);
        }

        /// <summary>
        /// Keeps exactly one subscription, on the current font object. Unhooking the old value
        /// first means a replaced font can no longer trigger repaints of this element. It also
        /// drops the reference its event holds to this Bar.
        /// </summary>
        private void OnPercentageFontPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as FontParameter;
            if (oldValue!=null)
            {
                oldValue.RequestInvalidateVisual -= PercentageFontRequestInvalidateVisual;
            }
            var newValue = e.NewValue as FontParameter;
            if (newValue!=null)
            {
                newValue.RequestInvalidateVisual+=PercentageFontRequestInvalidateVisual;
            }
            // Repaints unconditionally, including when the font is set to null, because
            // PercentageFont is registered without AffectsRender.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Raised by the FontParameter itself when one of its own values changes. Those edits do
        /// not go through SetValue, so no property-changed callback would otherwise repaint the
        /// gauge.
        /// </summary>
        private void PercentageFontRequestInvalidateVisual(object sender,EventArgs e)
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// 仪表刻度 20150724
        /// </summary>
        public ScaleParameter ScaleParameter
        {
            get
            { return (ScaleParameter)GetValue(ScaleParameterProperty); }
            set
            { SetValue(ScaleParameterProperty,value);}
        }

        /// <summary>
        /// Same dispatch pattern as the percentage font callback: it validates that sender is a
        /// Bar, then forwards to the instance method that manages the event subscription.
        /// </summary>
        private static void OnScaleParameterPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var bar = sender as Bar;
            if (!(sender is Bar))
            {
                throw new ArgumentNullException("sender");
            }
            bar.OnScaleParameterPropertyChanged(e);
        }

        /// <summary>
        /// Moves the RequestInvalidateVisual subscription from the old ScaleParameter to the new
        /// one, then repaints. Setting the value to null removes the scale overlay on the next
        /// render, because OnRender checks ScaleParameter for null.
        /// </summary>
        private void OnScaleParameterPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as ScaleParameter;
            if (oldValue!=null)
            {
                oldValue.RequestInvalidateVisual -= ScaleParameterRequestInvalidateVisual;
            }

            var newValue = e.NewValue as ScaleParameter;
            if (newValue!=null)
            {
               newValue.RequestInvalidateVisual+=ScaleParameterRequestInvalidateVisual; 
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Lets edits made inside the ScaleParameter object redraw the scale overlay, since
        /// OnRender rebuilds the scale bitmap on every pass.
        /// </summary>
        private void ScaleParameterRequestInvalidateVisual(object sender,EventArgs e)
        {
            this.InvalidateVisual();
        }

        #endregion


        /// <summary>
        /// Calls the base first, then reports the four values that control sector geometry and
        /// shape through NotifyPropertyChanged under their registered names, such as "StartAngle".
        /// Other properties are not forwarded here.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == StartAngleProperty || e.Property == EndAngleProperty || e.Property == ScaleProperty || e.Property == BarShapeProperty)
            {
                NotifyPropertyChanged(e.Property.Name);
            }
        }

        /// <summary>
        /// Draws the gauge bitmap first and the scale bitmap second, so the scale appears on top of
        /// the bar.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Starts from the full control area at origin (0,0). The sector branch may replace it
            // with a smaller centred box before drawing the scale.
            var rect = new Rect(0, 0, ActualWidth, ActualHeight);
            if (this.BarShape == BarShape.Sector)
            {
                // In sector mode the drawing rectangle is not the full control area.
                // GetPieRect.FGLGetSectorRect derives it from the control rect, the two angles and
                // the parsed drawing parameters, and the bar bitmap is both rendered and placed at
                // that rectangle.
                var drawPrm = PropertiesParser.Parse(this, ColorBits);
                var canvasFGLRect = GetPieRect.FGLGetSectorRect(rect, StartAngle, EndAngle, drawPrm);
                var bitSource = GetBarBitmapSource(this, canvasFGLRect);
                drawingContext.DrawImage(bitSource, canvasFGLRect);

                if (ScaleParameter!=null)
                {
                    Rect dstCanvasFGLRect;
                    // For an outer-circle scale, the scale is drawn inside a centred box whose
                    // size is Scale percent of the control. Any other ScalePositionType keeps the
                    // full control rect.
                    if (this.ScaleParameter.ScalePositionType == ScalePositionType.OuterCircle)
                    {
                        // Example: ActualWidth 200 and Scale 20 give width 40. That yields
                        // dstWidth 38 and x = (200 - 40) / 2 + 1 = 81, a box inset by one pixel on
                        // each side.
                        var width = ActualWidth*Scale/100d;
                        var height = ActualHeight*Scale/100d;
                        // Clamps the one-pixel inset so that a Scale of 0, or a box narrower than
                        // 2 pixels, gives a zero size instead of a negative one.
                        var dstWidth = width - 2 < 0 ? 0 : (width - 2);
                        var dstHeight = height - 2 < 0 ? 0 : (height - 2);

                        rect = new Rect((ActualWidth-width)/2+1,(ActualHeight-height)/2+1,dstWidth,dstHeight);
                    }

                    // Scale.GetScaleBitmapSource returns through dstCanvasFGLRect where its bitmap
                    // should be placed. That output rect, not the input rect, positions the image.
                    var bitSourceScale = Shapes.Scale.GetScaleBitmapSource(ScaleParameter, ColorBits, rect, out dstCanvasFGLRect, false, false);
                    drawingContext.DrawImage(bitSourceScale, dstCanvasFGLRect);
                }
            }
            else
            {
                Rect dstCanvasFGLRect;
                // For the Clavate shape, the overload with an out parameter first shrinks the
                // control rect according to the border drawing parameters. The bitmap is then
                // drawn at that reduced rectangle.
                var bitSource = GetBarBitmapSource(this, rect, out dstCanvasFGLRect);
                drawingContext.DrawImage(bitSource, dstCanvasFGLRect);

                if (ScaleParameter!=null)
                {
                    Rect rectScale;
                    // Here the scale uses the full, unreduced control rect, unlike the bar itself,
                    // which is drawn inside the border-adjusted rect.
                    var bitSourceScale = Shapes.Scale.GetScaleBitmapSource(ScaleParameter,
                        ColorBits, rect, out rectScale, false, false);
                    drawingContext.DrawImage(bitSourceScale,rectScale);
                }
            }
        }

        /// <summary>
        /// Derives the drawing rectangle from cmpRect using the pen parameters of BorderColor,
        /// returns it to the caller through dstRect, and renders the bar bitmap at that size.
        /// </summary>
        public static BitmapSource GetBarBitmapSource(Bar bar, Rect cmpRect, out Rect dstRect)
        {
            dstRect = GetDstRect.FGLGetDstRect(cmpRect, bar.BorderColor.GetBorderDrawPrm(bar.ColorBits));

            return GetBarBitmapSource(bar, dstRect);
        }

        /// <summary>
        /// Builds a bitmap of canvasRect's width and height. BitmapHelper supplies a pixel buffer
        /// pointer to the lambda, and the DrawBar routines draw into it.
        /// </summary>
        public static BitmapSource GetBarBitmapSource(Bar bar, Rect canvasRect)
        {
            var rect = canvasRect;
            var w = rect.Width;
            var h = rect.Height;
            return BitmapHelper.GetBitmapSource(w,h,
                byteBufferPointer =>
                {
                    // The DspBuf ties the target rectangle, the buffer pointer and the element's
                    // ColorBits together, so DrawBar writes in the same pixel format the bitmap
                    // was created with.
                    var dspBuf = new DspBuf
                    {
                        _rt = TRect.ConvertFrom(rect),
                        _buf = byteBufferPointer,
                        _colorBits = bar.ColorBits
                    };
                    // Position and parameters are recomputed on every call from the current
                    // property values. Nothing is cached between renders.
                    var pos = GetPos(bar);
                    var barPrm = GetBarPrm(bar);
                    // With percentages shown, the percent variant is called with a fixed extra
                    // argument of 33. GetBarPrm has already set the percent flag and font in
                    // barPrm in this case.
                    if (bar.IsShowPercentage)
                    {
                        DrawBar.FGLDrawBar4Percent(pos, 33, barPrm, dspBuf);
                    }
                    else
                    {
                        DrawBar.FGLDrawBar(pos, barPrm, dspBuf);
                    }
                });
        }

        /// <summary>
        /// Collects every appearance setting into one BarPrm. Note that _rt comes from ActualWidth
        /// and ActualHeight rather than from the rectangle the bitmap is drawn into.
        /// </summary>
        private static BarPrm GetBarPrm(Bar bar)
        {
            // Convert.ToInt32 rounds Scale to the nearest integer, with halves going to the even
            // number: 20.5 becomes 20 and 21.5 becomes 22. The frame pen is always solid and one
            // unit wide.
            var barPrm = new BarPrm
            {
                _rt = new TRect(bar.ActualWidth, bar.ActualHeight),
                _arc = new TArc(bar.StartAngle, bar.EndAngle),
                _scale = Convert.ToInt32(bar.Scale),
                _frm = new TPen(DashStyleType.Solid.ToFlag(), 1, bar.BorderColor, bar.ColorBits),
                _bkGrd = new TBrush(bar.BackgroundColor, bar.ColorBits)
            };

            // The bar fill is described as an FsBrush with UseBrush forced on. Its conversion into
            // a TBrush decides how the fill type, gradient and texture path are applied.
            var fsBrush = new FsBrush
            {
                UseBrush = true,
                Foreground = bar.BarForegroundColor,
                Backround = bar.BarBackgroundColor,
                FillType = bar.BarFillType,
                GradientOrientation = bar.BarGradientOrientationType,
                GradientType = bar.BarGradientType,
                TextureUri = bar.BarTextureUri
            };

            barPrm._bar = fsBrush.GetTBrushFromFsBrush(bar.ColorBits);
            // The shape is set first. Then only the direction matching that shape is passed:
            // Clavate gets BarClavateDirection and Sector gets BarSectorDirection, and the other
            // direction property is ignored.
            barPrm.SetBarShape(bar.BarShape);
            switch (bar.BarShape)
            {
                case BarShape.Clavate:
                    barPrm.SetBarDirection(bar.BarClavateDirection);
                    break;
                case BarShape.Sector:
                    barPrm.SetSectorDirection(bar.BarSectorDirection);
                    break;
            }

            // The border and background colours are always stored in BarPrm above. These flags
            // decide whether they are switched on.
            if (bar.BorderColorIsEnabled)
            {
                barPrm.UseBorderColor();
            }
            if (bar.BackgroundColorIsEnabled)
            {
                barPrm.UseBackground();
            }
            // The percentage font is converted only when percentages are shown, so PercentageFont
            // is never read otherwise.
            if (bar.IsShowPercentage)
            {
                barPrm.ShowPercent();
                barPrm._ft = FontConverter.ConvertFrom(bar.PercentageFont, bar.ColorBits);
            }

            return barPrm;
        }

        /// <summary>
        /// Returns a two-element int array chosen by shape and BarType. Any enum value outside the
        /// handled cases throws ArgumentOutOfRangeException, including during rendering.
        /// </summary>
        private static int[] GetPos(Bar bar)
        {
            int[] pos;

            switch (bar.BarShape)
            {
                case BarShape.Clavate:
                    switch (bar.BarType)
                    {
                        case BarType.Standard:
                            pos = GetClavateStandardPos(bar);
                            break;
                        case BarType.Declinational:
                            pos = GetClavateDeclinationalPos(bar);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case BarShape.Sector:
                    switch (bar.BarType)
                    {
                        case BarType.Standard:
                            pos = GetSectorStandardPos(bar);
                            break;
                        case BarType.Declinational:
                            pos = GetSectorDeclinationalPos(bar);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return pos;
        }

        /// <summary>
        /// For sectors, the span is EndAngle - StartAngle when End is greater. Otherwise it is End
        /// + 360 - Start, so equal angles count as a full 360. Example, clockwise with 0 to 270:
        /// [135, 202], because 202.5 rounds to the even 202.
        /// </summary>
        private static int[] GetSectorDeclinationalPos(Bar bar)
        {
            var result = new int[2];
            switch (bar.BarSectorDirection)
            {
                case BarSectorDirection.Clockwise:
                    if (bar.EndAngle > bar.StartAngle)
                    {
                        result[0] = Convert.ToInt32((bar.EndAngle - bar.StartAngle) / 2);
                        result[1] = Convert.ToInt32((bar.EndAngle - bar.StartAngle) / 4 * 3);
                    }
                    else
                    {
                        result[0] = Convert.ToInt32((bar.EndAngle + 360 - bar.StartAngle) / 2);
                        result[1] = Convert.ToInt32((bar.EndAngle + 360 - bar.StartAngle) / 4 * 3);
                    }
                    break;
                // Anticlockwise takes the first quarter and the half of the span. Example, a 270
                // span gives [68, 135], since 67.5 rounds to the even 68.
                case BarSectorDirection.Anticlockwise:
                    if (bar.EndAngle > bar.StartAngle)
                    {
                        result[0] = Convert.ToInt32((bar.EndAngle - bar.StartAngle) / 4);
                        result[1] = Convert.ToInt32((bar.EndAngle - bar.StartAngle) / 2);
                    }
                    else
                    {
                        result[0] = Convert.ToInt32((bar.EndAngle + 360 - bar.StartAngle) / 4);
                        result[1] = Convert.ToInt32((bar.EndAngle + 360 - bar.StartAngle) / 2);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        /// <summary>
        /// Standard sector positions are one third of the span. Example: the default angles 0 and
        /// 360 give span 360, so clockwise returns [0, 120] and anticlockwise returns [240, 360].
        /// </summary>
        private static int[] GetSectorStandardPos(Bar bar)
        {
            var result = new int[2];
            switch (bar.BarSectorDirection)
            {
                case BarSectorDirection.Clockwise:
                    if (bar.EndAngle > bar.StartAngle)
                    {
                        result[0] = 0;
                        result[1] = Convert.ToInt32((bar.EndAngle - bar.StartAngle) / 3);
                    }
                    else
                    {
                        result[0] = 0;
                        result[1] = Convert.ToInt32((bar.EndAngle + 360 - bar.StartAngle) / 3);
                    }
                    break;
                case BarSectorDirection.Anticlockwise:
                    if (bar.EndAngle > bar.StartAngle)
                    {
                        result[0] = Convert.ToInt32((bar.EndAngle - bar.StartAngle) / 3 * 2);
                        result[1] = Convert.ToInt32(bar.EndAngle - bar.StartAngle);
                    }
                    else
                    {
                        result[0] = Convert.ToInt32((bar.EndAngle + 360 - bar.StartAngle) / 3 * 2);
                        result[1] = Convert.ToInt32(bar.EndAngle + 360 - bar.StartAngle);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        /// <summary>
        /// Clavate positions are pixel offsets taken from ActualHeight for Up and Down and from
        /// ActualWidth for Left and Right. Example, a height of 100 gives Up [25, 50] and Down [50,
        /// 75].
        /// </summary>
        private static int[] GetClavateDeclinationalPos(Bar bar)
        {
            var result = new int[2];
            switch (bar.BarClavateDirection)
            {
                case BarClavateDirection.Up:
                    result[0] = Convert.ToInt32(bar.ActualHeight / 4);
                    result[1] = Convert.ToInt32(bar.ActualHeight / 2);
                    break;
                case BarClavateDirection.Down:
                    result[0] = Convert.ToInt32(bar.ActualHeight / 2);
                    result[1] = Convert.ToInt32(bar.ActualHeight / 4 * 3);
                    break;
                case BarClavateDirection.Left:
                    result[0] = Convert.ToInt32(bar.ActualWidth / 4);
                    result[1] = Convert.ToInt32(bar.ActualWidth / 2);
                    break;
                case BarClavateDirection.Right:
                    result[0] = Convert.ToInt32(bar.ActualWidth / 2);
                    result[1] = Convert.ToInt32(bar.ActualWidth / 4 * 3);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        /// <summary>
        /// Standard Clavate takes the last third for Up and Left and the first third for Down and
        /// Right. Example, a height of 90 gives Up [60, 90] and Down [0, 30].
        /// </summary>
        private static int[] GetClavateStandardPos(Bar bar)
        {
            var result = new int[2];
            switch (bar.BarClavateDirection)
            {
                case BarClavateDirection.Up:
                    result[0] = Convert.ToInt32(bar.ActualHeight / 3 * 2);
                    result[1] = Convert.ToInt32(bar.ActualHeight);
                    break;
                case BarClavateDirection.Down:
                    result[0] = 0;
                    result[1] = Convert.ToInt32(bar.ActualHeight / 3);
                    break;
                case BarClavateDirection.Left:
                    result[0] = Convert.ToInt32(bar.ActualWidth / 3 * 2);
                    result[1] = Convert.ToInt32(bar.ActualWidth);
                    break;
                case BarClavateDirection.Right:
                    result[0] = 0;
                    result[1] = Convert.ToInt32(bar.ActualWidth / 3);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }
    }
}
