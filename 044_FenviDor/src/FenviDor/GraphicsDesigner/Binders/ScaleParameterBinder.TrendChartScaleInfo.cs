/*
 * Connects a ScaleParameter shape to a trend chart's scale settings with one-way WPF data
 * bindings, so the drawn scale follows the model and edits never flow back to it. The isX flag
 * chooses, for each target property, between an X-axis and a Y-axis property path on the same
 * TrendChartScaleInfo source. The three direction-derived properties, and the X-axis maximum, bind
 * to the parent TrendChartInfo and are set up only when the scale info's Parent is one. The Y axis
 * gets value-range multibindings that mix stacking flags with per-model limits, while the X axis
 * gets a sample-count maximum, a fixed zero minimum and date/time label settings.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.TrendChartPart;
    using FenviDor.GraphicsDesigner.Binders.Converters;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// Keeps the JIT from inlining this method into its callers; it has no effect on the
        /// bindings it creates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Bind([NotNull] ScaleParameter scaleParameter, [NotNull] TrendChartScaleInfo trendChartScaleInfo, bool isX)
        {
            // Both arguments are dereferenced below, so a null fails here with the parameter name
            // instead of later inside SetBinding or on a Binding source.
            if (scaleParameter == null)
            {
                throw new ArgumentNullException("scaleParameter");
            }
            if (trendChartScaleInfo == null)
            {
                throw new ArgumentNullException("trendChartScaleInfo");
            }
            // The cast yields null when Parent is missing or of another type; then the direction
            // bindings and the X-axis MaxSamples block below are skipped, and those ScaleParameter
            // properties keep whatever values they already had.
            var trendChart = trendChartScaleInfo.Parent as TrendChartInfo;

            if (trendChart != null)
            {
                // All three direction bindings read the same path on the chart, and each converter
                // receives isX as its parameter, so one converter class serves both axes and turns
                // a single chart direction into axis-specific type, position and reversal values.
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, new Binding(TrendChartDirectionPath)
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChart,
                    Converter = new TrendChartDirectionToScaleTypeConverter(),
                    ConverterParameter = isX
                });

                scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty, new Binding(TrendChartDirectionPath)
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChart,
                    Converter = new TrendChartDirectionToScalePositionTypeConverter(),
                    ConverterParameter = isX
                });

                scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty, new Binding(TrendChartDirectionPath)
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChart,
                    Converter = new TrendChartDirectionToReverseScaleConverter(),
                    ConverterParameter = isX
                });
            }

            // From here on the source is the scale info itself, so these bindings are created
            // whatever the scale info's Parent is.
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(isX ? "y_line1" : "y_line0")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding(isX ? "xshowscore" : "yshowscore")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo
            });

            scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, new Binding(isX ? "MasterScaleLengthX" : "MasterScaleLengthY")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo
            });

            // Each slave-scale binding takes the property name the ternary picks for that axis,
            // exactly as written, so changing an axis here means editing the matching string in
            // this ternary.
            scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(isX ? "ShowExYMark" : "ShowExXMark")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding(isX ? "ExXMarkShowScore" : "ExYMarkShowScore")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo
            });

            scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty, new Binding(isX ? "ExYMarkLen" : "ExXMarkLen")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, new Binding(isX ? "???" : "DisplayMark")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            // The mark integer and decimal lengths are bound only for the Y axis; an X scale
            // leaves those two properties untouched.
            if (! isX)
            {
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding("ValueIntegersLen")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo,
                });

                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding("ValueFracsLen")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo,
                });
            }

            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding(isX ? "strFontNamex" : "strFontNamey")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding(isX ? "strFontSizex" : "strFontSizey0")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding(isX ? "strFontColorx" : "strFontColory0")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            if (! isX)
            {
                // A MultiBinding hands its converter the child values in list order: the stacking
                // flag, the scale's own MaxValue, then Model1's stack upper limit; the converter
                // picks the result from these three. If any segment of a dotted path such as
                // Info.SlaveGraphModel resolves to null, WPF passes DependencyProperty.UnsetValue
                // in that slot.
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, new MultiBinding
                {
                    Converter = new TrendChartScaleYToMaxValueConverter(),
                    Bindings =
                    {
                        new Binding("Info.SlaveGraphModel.YStackFlag")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },

                        new Binding("MaxValue")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },

                        new Binding("Info.MasterScaleModel.Model1.YStackUpperLimit")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        }
                    }
                });

                // Same three-slot pattern for the maximum's value type: stacking flag, whether
                // Model1 stacking is enabled, and Model1's stack value, in that order.
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, new MultiBinding
                {
                    Converter = new TrendChartScaleYToMaxValueTypeConverter(),
                    Bindings =
                    {
                        new Binding("Info.SlaveGraphModel.YStackFlag")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },

                        new Binding("Info.MasterScaleModel.Model1.IsYStackEnabled")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },

                        new Binding("Info.MasterScaleModel.Model1.YStackValue")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        }
                    }
                });

                // Whether the scale shows floating-point values is derived from the scale info's
                // DataType through a converter rather than bound directly.
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding("DataType")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo,
                    Converter = new DataTypeToIsFloatConverter()
                });

                // The minimum mirrors the maximum binding but reads MinValue and Model0's upper
                // limit, passed to the converter in the same slot order as for the maximum.
                scaleParameter.SetBinding(ScaleParameter.MinValueProperty, new MultiBinding
                {
                    Converter = new TrendChartScaleYToMaxValueConverter(),
                    Bindings =
                    {
                        new Binding("Info.SlaveGraphModel.YStackFlag")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },
                        new Binding("MinValue")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },
                        new Binding("Info.MasterScaleModel.Model0.YStackUpperLimit")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        }
                    }
                });

                // Minimum value type likewise mirrors the maximum type binding, swapping in
                // Model0's stacking flag and stack value.
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, new MultiBinding
                {
                    Converter = new TrendChartScaleYToMaxValueTypeConverter(),
                    Bindings =
                    {
                        new Binding("Info.SlaveGraphModel.YStackFlag")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },

                        new Binding("Info.MasterScaleModel.Model0.IsYStackEnabled")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        },

                        new Binding("Info.MasterScaleModel.Model0.YStackValue")
                        {
                            Mode = BindingMode.OneWay,
                            Source = trendChartScaleInfo
                        }
                    }
                });
            }
            else if (trendChart != null)
            {
                // For the X axis the maximum comes from the chart's MaxSamples, which a converter
                // maps to a scale maximum; the binding's source is the chart, not the scale info.
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, new Binding("MaxSamples")
                {
                    Converter = new TrendChartMaxSamplesToScaleParameterMaxValueConverter(),
                    Mode = BindingMode.OneWay,
                    Source = trendChart
                });
                // These three are plain local values, not bindings, so they stay fixed when the
                // chart changes; default(ScaleValueType) is the enum member whose underlying value
                // is zero. On an X scale whose Parent is not a TrendChartInfo they are never set.
                scaleParameter.MaxValueType = default(ScaleValueType);
                scaleParameter.MinValue = 0;
                scaleParameter.MinValueType = default(ScaleValueType);
            }

            // Grid visibility and colour come from the per-axis grid properties of the scale info
            // for both axes.
            scaleParameter.SetBinding(ScaleParameter.ShowGridProperty, new Binding(isX ? "Draw_x_grid" : "Draw_y_grid")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            scaleParameter.SetBinding(ScaleParameter.GridColorProperty, new Binding(isX ? "x_grid_color" : "y_grid_color")
            {
                Mode = BindingMode.OneWay,
                Source = trendChartScaleInfo,
            });

            // Only the X axis gets custom labels; IsCustomLabels is a local value set to true
            // once, while the label settings below stay bound so they follow later edits.
            if (isX)
            {
                scaleParameter.IsCustomLabels = true;

                // The scale info's ValueType selects the label type through a converter, which
                // decides whether the time and date settings bound below matter for the labels.
                scaleParameter.SetBinding(ScaleParameter.LabelTypeProperty, new Binding("ValueType")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo,
                    Converter = new TrendChartXScaleValueTypeToLabelTypeConverter()
                });

                // The model's time and date format values go through their own converters into the
                // label format types the ScaleParameter expects.
                scaleParameter.SetBinding(ScaleParameter.TimeLabelFormatProperty, new Binding("TimeFormat")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo,
                    Converter = new TrendChartTimeFormatToTimeLabelFormatConverter()
                });

                // ShowTime and ShowDate bind straight across with no converter, so the source
                // properties must already hold values the target properties accept.
                scaleParameter.SetBinding(ScaleParameter.ShowTimeProperty, new Binding("ShowTime")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo
                });

                scaleParameter.SetBinding(ScaleParameter.ShowDateProperty, new Binding("ShowDate")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo
                });

                scaleParameter.SetBinding(ScaleParameter.DateLabelFormatProperty, new Binding("DateFormat")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo,
                    Converter = new TrendChartDateFormatToDateLabelFormatConverter()
                });

                // The date separator is bound without a converter, so whatever value the scale
                // info holds is used as the separator.
                scaleParameter.SetBinding(ScaleParameter.DateSeparatorProperty, new Binding("DateSeparator")
                {
                    Mode = BindingMode.OneWay,
                    Source = trendChartScaleInfo
                });
            }
        }
    }
}
