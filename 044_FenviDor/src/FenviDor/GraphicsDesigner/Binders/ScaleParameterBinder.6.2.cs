/*
 * Ties a ScaleParameter's dependency properties to one DiskCurveScaleInfo through one-way WPF data
 * bindings, so the scale follows the configuration object. All of the work happens in one static
 * Bind call. It checks both arguments, then binds seven properties common to either axis, choosing
 * the X or Y property path by the isX flag. It then binds six axis-specific properties. The path
 * strings live in static fields, and no other state is kept.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    #region 命名空间引用

    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts;
    using FenviDor.GraphicsDesigner.Binders.Converters;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    #endregion

    public static class ScaleParameterBinder
    {
        #region 、成员字段、

        /// <summary>
        /// Each field holds the name of a property on DiskCurveScaleInfo, and a Binding looks that
        /// name up at run time. Renaming the source property without changing the string leaves
        /// that target unbound; it does not fail to compile.
        /// </summary>
        private static readonly string lineColorXPath = "LineColorX";
        private static readonly string lineColorYPath2 = "LineColorY";
        private static readonly string masterScaleScoresYPath2 = "MasterScaleScoresY";
        private static readonly string displaySlaveScalePath = "DisplayScaleSX";
        private static readonly string slaveScaleScoresPath2 = "SlaveScaleScoresX";
        private static readonly string displayMarkXPath2 = "DisplayMarkX";
        private static readonly string displayMarkYPath2 = "DisplayMarkY";
        private static readonly string markIntegerLengthPath = "MarkIntegerLength";
        private static readonly string markDecimalLengthPath = "MarkDecimalLength";
        private static readonly string markFontFamilyXPath = "MarkFontFamilyX";
        private static readonly string markFontFamilyYPath = "MarkFontFamilyY";
        private static readonly string markFontSizeXPath2 = "MarkFontSizeX";
        private static readonly string markFontSizeYPath = "MarkFontSizeY";
        private static readonly string markFontColorXPath = "MarkFontColorX";
        private static readonly string markFontColorYPath2 = "MarkFontColorY";
        private static readonly string showGridPath = "ShowGrid";
        /// <summary>
        /// gridColorPath holds GridColorDateX and is used only in the Y branch, while
        /// gridColorSecondaryPath holds GridColorTimeY and feeds GridColorProperty in the X branch.
        /// Trace grid colour by these values, not by the field names.
        /// </summary>
        private static readonly string gridColorPath = "GridColorDateX";
        private static readonly string gridColorSecondaryPath = "GridColorTimeY";
        private static readonly string timeLabelFormatPath = "TimeFormat";
        private static readonly string displayAxisXPath = "DisplayAxisX";
        private static readonly string displayAxisYPath = "DisplayAxisY";
        private static readonly string dateLabelFormatPath = "DateFormat";
        private static readonly string masterScaleLengthPath = "MasterScaleLengthY";
        private static readonly string masterScaleScoresXPath = "MasterScaleScoresX";
        /// <summary>
        /// showDatePath reads EnableShowTime and dateSeparatorPath reads DividingLineColorX; both
        /// are bound only when isX is true.
        /// </summary>
        private static readonly string showDatePath = "EnableShowTime";
        private static readonly string dateSeparatorPath = "DividingLineColorX";
        #endregion

        #region 成员方法

        /// <summary>
        /// 绑定刻度
        /// </summary>
        /// <param name="scaleParameter">刻度</param>
        /// <param name="diskCurveScaleInfo">刻度配置</param>
        /// <param name="isX">是否为X</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Bind([NotNull] ScaleParameter scaleParameter,
            [NotNull] DiskCurvePart.DiskCurveScaleInfo diskCurveScaleInfo, bool isX)
        {
            // Both checks run before any SetBinding, so a null argument throws before any property
            // on the target has been bound.
            if (scaleParameter == null)
                throw new ArgumentNullException("scaleParameter");
            if (diskCurveScaleInfo == null)
                throw new ArgumentNullException("diskCurveScaleInfo");

            // Source is set on every binding, so the target's DataContext plays no part. OneWay
            // means changes on diskCurveScaleInfo reach scaleParameter but nothing flows back, and
            // setting a local value on one of these properties drops its binding. With isX true,
            // LineColorProperty follows LineColorX; with false, it follows LineColorY.
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(isX ? lineColorXPath : lineColorYPath2) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty,
                new Binding(isX ? displayMarkXPath2 : displayMarkYPath2) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty,
                new Binding(isX ? markFontFamilyXPath : markFontFamilyYPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty,
                new Binding(isX ? markFontSizeXPath2 : markFontSizeYPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty,
                new Binding(isX ? markFontColorXPath : markFontColorYPath2) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            scaleParameter.SetBinding(ScaleParameter.DisplayAxisProperty,
                new Binding(isX ? displayAxisXPath : displayAxisYPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty,
                new Binding(isX ? masterScaleScoresXPath : masterScaleScoresYPath2) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });

            // SetBinding replaces an earlier binding only on the property it touches. Calling Bind
            // with isX true and then false rebinds the seven shared properties and GridColor to
            // the second call's paths. TimeLabelFormat, DateLabelFormat, MasterScaleLength,
            // ShowDate and DateSeparator keep their X-axis bindings.
            if (isX)
            {
                // The two format properties pass through value converters created anew on each
                // Bind call; every other binding here hands the source value over unconverted.
                scaleParameter.SetBinding(ScaleParameter.TimeLabelFormatProperty, new Binding(timeLabelFormatPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo, Converter = new DiskCurveTimeFormatToTimeLabelFormatConverter() });
                scaleParameter.SetBinding(ScaleParameter.DateLabelFormatProperty, new Binding(dateLabelFormatPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo, Converter = new TrendChartDateFormatToDateLabelFormatConverter() });
                scaleParameter.SetBinding(ScaleParameter.GridColorProperty,
                    new Binding(gridColorSecondaryPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty,
                    new Binding(masterScaleLengthPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.ShowDateProperty, new Binding(showDatePath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.DateSeparatorProperty, new Binding(dateSeparatorPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
            }
            else
            {
                // Only the Y axis gets the slave-scale, mark-length and ShowGrid bindings.
                scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(displaySlaveScalePath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty,
                    new Binding(slaveScaleScoresPath2) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty,
                    new Binding(markIntegerLengthPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty,
                    new Binding(markDecimalLengthPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.ShowGridProperty,
                    new Binding(showGridPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.GridColorProperty,
                    new Binding(gridColorPath) { Mode = BindingMode.OneWay, Source = diskCurveScaleInfo });
            }
        }

        #endregion
    }
}
