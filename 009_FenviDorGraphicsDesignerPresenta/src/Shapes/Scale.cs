/*
 * Renders a graduated scale as a bitmap from a ScaleParameter object that each instance creates
 * for itself and exposes read-only. When that object is set, the change callback moves the
 * PropertyChanged and RequestInvalidateVisual subscriptions from the old object to the new one.
 * Length, type and score changes then re-measure the element, and the parameter's own invalidate
 * request redraws it. OnRender passes the element's bounds to the static GetScaleBitmapSource,
 * which computes the final rectangle, draws into a pixel buffer through the DrawScale routines and
 * returns the image. A second overload draws a scale beside a component rectangle and can fill in
 * generated labels.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Configurations;
using JetBrains.Annotations;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    ///     Draws Scale
    /// </summary>
    public class Scale : FrameworkElementBase
    {
        #region ScaleParameter ReadOnly DependencyProperty

        /// <summary>
        /// Read-only: only code holding this key can set the value, which the constructor does
        /// once; the change callback wires up the event handlers.
        /// </summary>
        private static readonly DependencyPropertyKey ScaleParameterPropertyKey =
            DependencyProperty.RegisterReadOnly("ScaleParameter",
                typeof(ScaleParameter), typeof(Scale),
                new FrameworkPropertyMetadata(null, OnScaleParameterPropertyChanged));

        /// <summary>
        /// Public identifier used for reading and for bindings; writing still requires the private
        /// key.
        /// </summary>
        public static DependencyProperty ScaleParameterProperty = ScaleParameterPropertyKey.DependencyProperty;

        [NotNull]
        public ScaleParameter ScaleParameter => (ScaleParameter) GetValue(ScaleParameterProperty);

        private static void OnScaleParameterPropertyChanged([NotNull] DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is Scale scale))
            {
                throw new ArgumentNullException(nameof(scale));
            }

            scale.OnScaleParameterPropertyChanged(e);
        }

        /// <summary>
        /// Unhooks the old parameter before hooking the new one. Otherwise a replaced parameter
        /// would keep invalidating this element and holding a reference to it through its event
        /// lists.
        /// </summary>
        private void OnScaleParameterPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ScaleParameter old)
            {
                old.PropertyChanged -= ScaleParameterPropertyChanged;
                old.RequestInvalidateVisual -= ScaleParameterRequestInvalidateVisual;
            }

            if (e.NewValue is ScaleParameter oo)
            {
                oo.PropertyChanged += ScaleParameterPropertyChanged;
                oo.RequestInvalidateVisual += ScaleParameterRequestInvalidateVisual;
            }
        }

        /// <summary>
        /// Only these three property names trigger a new measure pass. Other parameter changes
        /// reach the screen through RequestInvalidateVisual instead.
        /// </summary>
        private void ScaleParameterPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ScaleParameter.MasterScaleLengthProperty.Name
                || e.PropertyName == ScaleParameter.ScaleTypeProperty.Name
                || e.PropertyName == ScaleParameter.MasterScaleScoresProperty.Name)
            {
                InvalidateMeasure();
            }
        }

        private void ScaleParameterRequestInvalidateVisual([NotNull] object sender, EventArgs e)
        {
            InvalidateVisual();
        }

        #endregion ScaleParameter ReadOnly DependencyProperty

        /// <summary>
        /// Setting the value changes it from the null default, which fires the change callback, so
        /// every instance is subscribed to its own parameter from the start.
        /// </summary>
        public Scale()
        {
            SetValue(ScaleParameterPropertyKey,
                new ScaleParameter());
        }

        /// <summary>
        /// Keeps the available size (an unbounded axis measures as zero) and fixes only the thickness
        /// axis to MasterScaleLength; for example, a horizontal scale of length 20 measures as the
        /// available width by 20.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size size = new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);

            // Any ScaleType other than these two keeps both axes as computed above.
            if (ScaleParameter.ScaleType == ScaleType.Horizontal)
            {
                size.Height = ScaleParameter.MasterScaleLength;
            }
            else if (ScaleParameter.ScaleType == ScaleType.Vertical)
            {
                size.Width = ScaleParameter.MasterScaleLength;
            }

            return size;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The returned rect comes from FGLGetRectScale2LabelEx and may differ from the
            // element's own bounds; the image is drawn at that rect, not stretched to ActualWidth
            // and ActualHeight.
            var bitmapSource = GetScaleBitmapSource(new Rect(0, 0, ActualWidth, ActualHeight), ScaleParameter,
                ColorBits, out var rect);

            drawingContext.DrawImage(bitmapSource, rect);
        }

        /// <summary>
        ///     以当前窗口为标准，绘出 BitmapSource
        /// </summary>
        public static BitmapSource GetScaleBitmapSource(Rect rawRect,
            [Torvoto.Annotations.NotNull] ScaleParameter scaleParameter, int colorBits, out Rect actualRect)
        {
            if (scaleParameter == null)
            {
                throw new ArgumentNullException(nameof(scaleParameter));
            }

            // Both the scale parameters and the arc are derived from the same ScaleParameter and
            // colorBits, so the rectangle calculation and the drawing below agree.
            var rttScale = scaleParameter.GetScalePrm(colorBits);
            var arc = scaleParameter.GetArc();

            // Expands or shifts the raw rectangle to the area the scale plus its labels need; the
            // bitmap is sized to this result.
            var dstRect = DrawScale.FGLGetRectScale2LabelEx(rawRect, arc, rttScale);

            // Assigned before the bitmap is built, so the caller receives the placement rectangle
            // the image was sized from.
            actualRect = dstRect;

            return BitmapHelper.GetBitmapSource(dstRect.Width,
                dstRect.Height,
                handle =>
                {
                    // Describes the bitmap's pixel memory to the drawing routine: its rectangle,
                    // the buffer handle and the color depth. The routine then draws the scale laid
                    // out for rawRect into that buffer.
                    var dspBuf = new DspBuf
                    {
                        _rt = TRect.ConvertFrom(dstRect), _buf = handle, _colorBits = colorBits
                    };

                    DrawScale.FGLDrawScaleEx(rawRect, arc, scaleParameter.GetLmt(), rttScale, dspBuf);
                });
        }

        /// <summary>
        ///     以当前窗口为标准，绘出 BitmapSource
        /// </summary>
        public static BitmapSource GetScaleBitmapSource([Torvoto.Annotations.NotNull] ScaleParameter scaleParameter,
            int colorBits, Rect cmpRect, out Rect dstRect,
            bool isDiskCurve = false, bool isMinTimeLength = false)
        {
            if (scaleParameter == null)
            {
                throw new ArgumentNullException(nameof(scaleParameter));
            }

            var arc = scaleParameter.GetArc();
            var rttScale = scaleParameter.GetScalePrm(colorBits);

            // allRect covers scale and labels and sets the bitmap size; dstRectScale, computed
            // separately, is the area of the scale alone within the drawing.
            var allRect = DrawBar.FGLGetRectCmp2LabelEx(cmpRect, arc, rttScale);
            dstRect = allRect;
            var dstRectScale = DrawBar.FGLGetRectCmp2Scale(cmpRect, rttScale);

            return BitmapHelper.GetBitmapSource(allRect.Width,
                allRect.Height,
                handle =>
                {
                    var dspBuf = new DspBuf
                    {
                        _rt = TRect.ConvertFrom(allRect), _buf = handle, _colorBits = colorBits
                    };

                    // Custom labels replace the limit-based labeling. isDiskCurve and
                    // isMinTimeLength only matter on this path.
                    if (scaleParameter.IsCustomLabels)
                    {
                        var customLabel = GetLabels(scaleParameter, isDiskCurve, isMinTimeLength);

                        DrawScale.FGLDrawLabelScale(dstRectScale, arc, customLabel, rttScale, dspBuf);
                    }
                    else
                    {
                        var lmt = scaleParameter.GetLmt();

                        DrawScale.FGLDrawScaleEx(dstRectScale, arc, lmt, rttScale, dspBuf);
                    }
                });
        }

        /// <summary>
        /// Builds one label per tick boundary, which is MasterScaleScores + 1 entries, each
        /// starting empty so positions not set below show no text.
        /// </summary>
        [NotNull]
        private static string[] GetLabels(ScaleParameter scaleParameter, bool isDiskCurve = false,
            bool isMinTimeLength = false)
        {
            var labels = new string[scaleParameter.MasterScaleScores + 1];
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i] = string.Empty;
            }

            switch (scaleParameter.LabelType)
            {
                // Only the two ends get text. For example, with 5 scores, minimum 0 and maximum
                // 100 the array is "0", four empty strings, then "100". With 0 scores both writes
                // hit index 0 and only the maximum remains.
                case ChartCustomLabelType.Number:
                    labels[0] = scaleParameter.MinValue.ToString(CultureInfo.InvariantCulture);
                    labels[scaleParameter.MasterScaleScores] =
                        scaleParameter.MaxValue.ToString(CultureInfo.InvariantCulture);
                    break;
                case ChartCustomLabelType.TimeAndDate:
                    {
                        var timeFormatString = GetTimeFormatString(scaleParameter);
                        var dateFormatString = GetDateFormatString(scaleParameter);

                        if (!isDiskCurve)
                        {
                            var time = !string.IsNullOrEmpty(timeFormatString) ? DateTime.Now.ToString(timeFormatString) : string.Empty;
                            var date = !string.IsNullOrEmpty(dateFormatString) ? DateTime.Now.ToString(dateFormatString) : string.Empty;

                            // A line break is inserted only when both parts are present; if either
                            // format is disabled, the other part is used alone. Both ends show the
                            // same current text.
                            labels[0] = string.IsNullOrEmpty(time) || string.IsNullOrEmpty(date) ? time + date : time + "\n" + date;
                            labels[scaleParameter.MasterScaleScores] = labels[0];
                        }
                        else
                        {
                            // The disk-curve loops below fill indices 0 to MasterScaleScores - 1
                            // only, so the last entry stays empty.
                            var now = DateTime.Now;
                            // Scale.FormatString 应该提供相关参数，表示显示表盘，还是测试曲线
                            if (isMinTimeLength)
                            {
                                // 测试曲线本身没有表盘信息值，需要生成临时数据
                                for (var i = 0; i < scaleParameter.MasterScaleScores; i++)
                                {
                                    // Sample minute labels 15 apart; with i*15 reaching 60 or
                                    // more, the time rolls over into the following hours.
                                    labels[i] = now.Date.AddHours(now.Hour).AddMinutes(i * 15)
                                        .ToString(timeFormatString);
                                }
                            }
                            else
                            {
                                for (var i = 0; i < scaleParameter.MasterScaleScores; i++)
                                {
                                    // Aligns the starting hour down to a multiple of the score
                                    // count, and quantity counts the days the hour rolls past
                                    // midnight. For example, hour 22 with 5 scores gives
                                    // denominator 2 and a start hour of 20. At i = 4, quantity is
                                    // 24 / 24 = 1, so the label reads hour 0 with the next day's
                                    // date.
                                    var denominator = now.Hour % scaleParameter.MasterScaleScores;
                                    var quantity = (i + now.Hour - denominator) / 24;
                                    var time_string = (now.Hour + i - 24 * quantity - denominator) + ":00:00";

                                    var dateText = DateTime.Now.Date.AddDays(quantity).ToString(dateFormatString);
                                    // The whole hour is parsed with the invariant culture and then
                                    // re-formatted with the chosen time format, so the label
                                    // follows TimeLabelFormat rather than the fixed H:00:00 text.
                                    labels[i] = DateTime.Parse(time_string, CultureInfo.InvariantCulture)
                                                    .ToString(timeFormatString) + "\n" + dateText;
                                }
                            }
                        }
                    }

                    break;
                default:
                    // Any other label type throws, so new enum values need a case here.
                    throw new ArgumentOutOfRangeException();
            }

            return labels;
        }
        
        /// <summary>
        /// Returns an empty string when ShowTime is off. The empty string is what lets callers drop
        /// the time part. An unknown format value throws.
        /// </summary>
        private static string GetTimeFormatString(ScaleParameter scaleParameter)
        {
            string result = string.Empty; 
            
            if (scaleParameter.ShowTime)
            {
                switch (scaleParameter.TimeLabelFormat)
                {
                    case ChartTimeLabelFormat.HH_mm:
                        result = "HH:mm";
                        break;
                    case ChartTimeLabelFormat.HH_mm_ss:
                        result = "HH:mm:ss";
                        break;
                    case ChartTimeLabelFormat.mm_ss:
                        result = "mm:ss";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string when ShowDate is off. A DateSeparator that matches none of the
        /// three cases leaves the separator empty, so DD_MM_YY becomes "ddMMyy". In these patterns
        /// MM is the month and yy a two-digit year.
        /// </summary>
        private static string GetDateFormatString(ScaleParameter scaleParameter)
        {
            string result = string.Empty;
            string seperator = string.Empty;

            if (scaleParameter.ShowDate)
            {
                switch (scaleParameter.DateSeparator)
                {
                    case DateSeparatorType.Dot:
                        seperator = ".";
                        break;
                    case DateSeparatorType.Line:
                        seperator = "-";
                        break;
                    case DateSeparatorType.Slash:
                        seperator = "/";
                        break;
                }

                switch (scaleParameter.DateLabelFormat)
                {
                    case ChartDateLabelFormat.DD:
                        result = "dd";
                        break;
                    case ChartDateLabelFormat.DD_MM:
                        result = "dd" + seperator + "MM";
                        break;
                    case ChartDateLabelFormat.DD_MM_YY:
                        result = "dd" + seperator + "MM" + seperator + "yy";
                        break;
                    case ChartDateLabelFormat.MM_DD_YY:
                        result = "MM" + seperator + "dd" + seperator + "yy";
                        break;
                    case ChartDateLabelFormat.MM_DD:
                        result = "MM" + seperator +"dd";
                        break;
                    case ChartDateLabelFormat.YY_MM_DD:
                        result = "yy" + seperator + "MM" + seperator + "dd";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }

    }
}
