/*
 * Makes a ScaleParameter follow one axis of a DataBlockScaleInfo through one-way WPF bindings, so
 * the scale updates when the source changes but never writes back. The isX flag picks the X or Y
 * binding-path constant for each property. Bind checks its arguments first. It then binds the
 * direction-derived settings, the appearance settings, the value range and the grid settings. The
 * X axis gets a maximum derived from the trend chart's maximum sample count, a fixed minimum of
 * zero and custom labels. The Y axis instead gets its limits, limit types and float flag from
 * single bindings and multi-bindings on the scale info.
 */
#pragma warning disable 1591

namespace FenviDor.GraphicsDesigner.Binders
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Components;
    using FenviDor.Components.Parts.DataBlockPart;
    using FenviDor.GraphicsDesigner.Binders.Converters;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// Calling this again on the same scaleParameter replaces the earlier bindings, because
        /// SetBinding on a property overwrites any binding already on it. The exception is the
        /// X-axis local values set further down.
        /// </summary>
        public static void Bind(ScaleParameter scaleParameter, DataBlockScaleInfo dataBlockScaleInfo, bool isX)
        {
            if(scaleParameter == null)
            {
                throw new ArgumentNullException("scaleParameter");
            }

            if(dataBlockScaleInfo == null)
            {
                throw new ArgumentNullException("dataBlockScaleInfo");
            }

            // The as cast yields null when DataBlock is missing or is not a DataBlockInfo. In that
            // case the direction bindings and the X-axis maximum binding are skipped, and the
            // scale keeps its own values for those properties.
            var dataBlock = dataBlockScaleInfo.DataBlock as DataBlockInfo;

            if(dataBlock != null)
            {
                // The three direction bindings share one source path but use different converters.
                // Each receives isX, boxed as its ConverterParameter, so the same converter class
                // can give X-axis and Y-axis results.
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, new Binding(DirectionBindingPath) { Mode = BindingMode.OneWay, Source = dataBlock, Converter = new DataBlockDirectionToScaleTypeConverter(), ConverterParameter = isX });
                scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty, new Binding(DirectionBindingPath) { Mode = BindingMode.OneWay, Source = dataBlock, Converter = new DataBlockDirectionToScalePositionTypeConverter(), ConverterParameter = isX });
                scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty, new Binding(DirectionBindingPath) { Mode = BindingMode.OneWay, Source = dataBlock, Converter = new DataBlockDirectionToReverseScaleConverter(), ConverterParameter = isX });
            }

            // Every binding on dataBlockScaleInfo is OneWay. Changes it raises reach the scale,
            // while the scale's own edits never flow back into the scale info.
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(isX ? LineColorXPath : LineColorYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding(isX ? MasterScoresXPath : MasterScoresYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, new Binding(isX ? MasterLengthXPath : MasterLengthYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(isX ? DisplaySlaveScaleXPath : DisplaySlaveScaleYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding(isX ? SlaveScoresXPath : SlaveScoresYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty, new Binding(isX ? SlaveScaleLengthXPath : SlaveScaleLengthYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, new Binding(isX ? DisplayMarkXPath : DisplayMarkYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });

            // Only the Y axis binds the integer and decimal digit counts of its marks. On the X
            // axis these properties keep whatever value the scale already holds.
            if(!isX)
            {
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding(MarkIntegerLengthPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding(MarkDecimalLengthPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            }

            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding(isX ? MarkFontFamilyXPath : MarkFontFamilyYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding(isX ? MarkFontSizeXPath : MarkFontSizeYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding(isX ? MarkFontColorXPath : MarkFontColorYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });

            if(isX)
            {
                if(dataBlock != null)
                {
                    // Only the maximum is bound to the data block. The type values and the minimum
                    // are plain local values, so later changes to the data block do not move them.
                    scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, new Binding(TrendMaxSamplesPath) { Mode = BindingMode.OneWay, Source = dataBlock, Converter = new TrendChartMaxSamplesToScaleParameterMaxValueConverter() });
                    // default(ScaleValueType) is the enum member whose value is zero, and the same
                    // applies to MinValueType two lines below.
                    scaleParameter.MaxValueType = default(ScaleValueType);
                    scaleParameter.MinValue     = 0;
                    scaleParameter.MinValueType = default(ScaleValueType);
                }
            }
            else
            {
                // Each Y-axis limit is a MultiBinding over SharedDataPath plus two more paths. The
                // converter runs again whenever any of the three sources changes.
                var binding = new MultiBinding();
                binding.Bindings.Add(new Binding(SharedDataPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(AuxiliaryPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(AuxiliaryPathTwo) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Converter = new DataBlockScaleToMaxValueConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, binding);
                // The binding variable is reused for each new MultiBinding. This is safe because
                // SetBinding has already attached the previous object to its target property.
                binding = new MultiBinding();
                binding.Bindings.Add(new Binding(SharedDataPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(OffsetPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(PrefixPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Converter = new DataBlockScaleToMaxValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, binding);
                // DataTypeToIsFloatConverter turns the value at IsFloatPath into the scale's
                // IsFloat flag. The scale uses this only on the Y axis.
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding(IsFloatPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo, Converter = new DataTypeToIsFloatConverter() });
                // The minimum is built the same way as the maximum: SharedDataPath plus two
                // further paths go through DataBlockScaleToMaxValueConverter.
                binding = new MultiBinding();
                binding.Bindings.Add(new Binding(SharedDataPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(SuffixPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(SecondaryPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Converter = new DataBlockScaleToMaxValueConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueProperty, binding);
                // Mirrors the maximum-type binding for the minimum, using TertiaryPath and
                // QuaternaryPath with DataBlockScaleToMaxValueTypeConverter.
                binding = new MultiBinding();
                binding.Bindings.Add(new Binding(SharedDataPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(TertiaryPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Bindings.Add(new Binding(QuaternaryPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
                binding.Converter = new DataBlockScaleToMaxValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, binding);
            }

            // Grid visibility and grid colour are bound for both axes, after the axis-specific
            // range setup.
            scaleParameter.SetBinding(ScaleParameter.ShowGridProperty, new Binding(isX ? ShowGridXPath : ShowGridYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.GridColorProperty, new Binding(isX ? GridColorXPath : GridColorYPath) { Mode = BindingMode.OneWay, Source = dataBlockScaleInfo });

            // The X axis always switches to custom labels with the zero-valued
            // ChartCustomLabelType. Unlike the maximum setup above, this happens even when
            // dataBlock is null.
            if(isX)
            {
                scaleParameter.IsCustomLabels = true;
                scaleParameter.LabelType      = default(ChartCustomLabelType);
            }
        }
    }
}

#pragma warning disable 1591
