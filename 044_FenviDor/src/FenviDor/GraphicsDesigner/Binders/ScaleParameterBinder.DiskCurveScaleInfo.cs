/*
 * Keeps a ScaleParameter in step with a disk curve's scale settings by binding many of its
 * dependency properties to a DiskCurveScaleInfo instance. The isX flag chooses between two sets of
 * source paths: one for the horizontal time axis and one for the vertical value axis. Seven
 * properties are bound for either axis. Each branch then adds six axis-specific bindings. Every
 * binding is one-way, so values flow from the scale info into the ScaleParameter and never back.
 */
#region

using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using DiskCurvePart = FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using IValueConverter = System.Windows.Data.IValueConverter;

#endregion

namespace FenviDor.GraphicsDesigner.Binders
{
    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method into its callers, so it keeps its own
        /// stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Bind([NotNull] ScaleParameter scaleParameter, [NotNull] DiskCurvePart.DiskCurveScaleInfo diskCurveScaleInfo, bool isX)
        {
            // Both arguments are checked before any SetBinding call, so a null argument throws
            // before the ScaleParameter gets any new binding.
            if (scaleParameter == null)
                throw new ArgumentNullException("scaleParameter");

            // Each Binding sets Source explicitly to this object, so the bindings resolve against
            // diskCurveScaleInfo whatever DataContext the ScaleParameter inherits.
            if (diskCurveScaleInfo == null)
                throw new ArgumentNullException("diskCurveScaleInfo");

            // The target property is the same for both axes, and only the source path changes with
            // isX. For example, isX = true reads DiskTimeScaleColorPath and isX = false reads
            // LineColorYPath, both into LineColorProperty.
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(isX ? DiskTimeScaleColorPath : LineColorYPath)
                                                                        {
                                                                            Mode = BindingMode.OneWay,
                                                                            Source = diskCurveScaleInfo
                                                                        });

            // Mark visibility and the three mark font settings below follow the same X/Y path
            // selection as the line colour.
            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, new Binding(isX ? DisplayMarkXPath : DisplayMarkYPath)
                                                                          {
                                                                              Mode = BindingMode.OneWay,
                                                                              Source = diskCurveScaleInfo
                                                                          });

            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding(isX ? MarkFontFamilyXPath2 : MarkFontFamilyYPath)
                                                                             {
                                                                                 Mode = BindingMode.OneWay,
                                                                                 Source = diskCurveScaleInfo
                                                                             });

            // The X and Y font-size paths have different naming patterns, but both feed
            // MarkFontSizeProperty.
            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding(isX ? MarkFontSizeXPath2 : DiskFontSizeYPath)
                                                                           {
                                                                               Mode = BindingMode.OneWay,
                                                                               Source = diskCurveScaleInfo
                                                                           });

            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding(isX ? MarkFontColorXPath : MarkFontColorYPath)
                                                                            {
                                                                                Mode = BindingMode.OneWay,
                                                                                Source = diskCurveScaleInfo
                                                                            });

            // Axis-line visibility is bound per axis in the same way as the mark settings.
            scaleParameter.SetBinding(ScaleParameter.DisplayAxisProperty, new Binding(isX ? DisplayAxisXPath : DisplayAxisYPath)
                                                                          {
                                                                              Mode = BindingMode.OneWay,
                                                                              Source = diskCurveScaleInfo
                                                                          });

            // For the X axis the master scale scores come from DiskSubScaleBitsectionXPath, and
            // for the Y axis they come from DiskMainScaleBisectionYPath. Both land in
            // MasterScaleScoresProperty.
            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding(isX ? DiskSubScaleBitsectionXPath : DiskMainScaleBisectionYPath)
                                                                                {
                                                                                    Mode = BindingMode.OneWay,
                                                                                    Source = diskCurveScaleInfo
                                                                                });

            // Only the branch for the chosen axis runs, so a ScaleParameter bound once as X never
            // gets the Y-only bindings, and the reverse. If Bind is called again on the same
            // ScaleParameter with the other isX value, SetBinding replaces the bindings on
            // properties both calls share. Properties bound only by the first call keep their old
            // bindings.
            if (isX)
            {
                // The converter turns the disk curve's time-format value into the type
                // TimeLabelFormatProperty expects. A new converter instance is created on each
                // call.
                scaleParameter.SetBinding(ScaleParameter.TimeLabelFormatProperty, new Binding(TimeLabelFormatPath)
                                                                                  {
                                                                                      Mode = BindingMode.OneWay,
                                                                                      Source = diskCurveScaleInfo,
                                                                                      Converter = new DiskCurveTimeFormatToTimeLabelFormatConverter()
                                                                                  });

                // The date label format goes through a converter named for trend-chart date
                // formats. This converter is applied to the disk curve's DateLabelFormatPath
                // value.
                scaleParameter.SetBinding(ScaleParameter.DateLabelFormatProperty, new Binding(DateLabelFormatPath)
                                                                                  {
                                                                                      Mode = BindingMode.OneWay,
                                                                                      Source = diskCurveScaleInfo,
                                                                                      Converter = new TrendChartDateFormatToDateLabelFormatConverter()
                                                                                  });

                // On the X axis the grid colour comes from the primary grid path. The Y branch
                // binds the same GridColorProperty to the secondary path, so each ScaleParameter
                // takes its grid colour from exactly one source.
                scaleParameter.SetBinding(ScaleParameter.GridColorProperty, new Binding(GridColorPrimaryPath)
                                                                            {
                                                                                Mode = BindingMode.OneWay,
                                                                                Source = diskCurveScaleInfo
                                                                            });

                // Only the X axis binds MasterScaleLengthProperty. A Y-axis ScaleParameter keeps
                // whatever value that property already has.
                scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, new Binding(MasterScaleLengthPath2)
                                                                                    {
                                                                                        Mode = BindingMode.OneWay,
                                                                                        Source = diskCurveScaleInfo
                                                                                    });

                // ShowDate and DateSeparator below control how the date part of the time labels is
                // shown, and they are bound only for the X axis.
                scaleParameter.SetBinding(ScaleParameter.ShowDateProperty, new Binding(ShowDatePath)
                                                                           {
                                                                               Mode = BindingMode.OneWay,
                                                                               Source = diskCurveScaleInfo
                                                                           });

                scaleParameter.SetBinding(ScaleParameter.DateSeparatorProperty, new Binding(DateSeparatorPath)
                                                                                {
                                                                                    Mode = BindingMode.OneWay,
                                                                                    Source = diskCurveScaleInfo
                                                                                });
            }
            else
            {
                // Slave-scale visibility and scores are bound only for the Y axis. On an X-axis
                // ScaleParameter these properties are left as they are.
                scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(DisplaySlaveScalePath2)
                                                                                    {
                                                                                        Mode = BindingMode.OneWay,
                                                                                        Source = diskCurveScaleInfo
                                                                                    });

                scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding(SlaveScaleScoresPath)
                                                                                   {
                                                                                       Mode = BindingMode.OneWay,
                                                                                       Source = diskCurveScaleInfo
                                                                                   });

                // The integer and decimal digit lengths of the value marks come from
                // DiskIntegerPath and MarkDecimalLengthPath. They are bound only here, because the
                // X axis shows time and date labels instead of numbers.
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding(DiskIntegerPath)
                                                                                    {
                                                                                        Mode = BindingMode.OneWay,
                                                                                        Source = diskCurveScaleInfo
                                                                                    });

                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding(MarkDecimalLengthPath)
                                                                                    {
                                                                                        Mode = BindingMode.OneWay,
                                                                                        Source = diskCurveScaleInfo
                                                                                    });

                // Grid visibility is bound only for the Y axis. The X branch binds a grid colour
                // but not ShowGridProperty.
                scaleParameter.SetBinding(ScaleParameter.ShowGridProperty, new Binding(ShowGridPath)
                                                                           {
                                                                               Mode = BindingMode.OneWay,
                                                                               Source = diskCurveScaleInfo
                                                                           });

                // This completes the Y-only group. Its counterpart for the X axis is the
                // GridColorPrimaryPath binding in the other branch.
                scaleParameter.SetBinding(ScaleParameter.GridColorProperty, new Binding(GridColorSecondaryPath)
                                                                            {
                                                                                Mode = BindingMode.OneWay,
                                                                                Source = diskCurveScaleInfo
                                                                            });
            }
        }
    }
}
