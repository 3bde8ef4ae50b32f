/*
 * Connects a chart axis's ScaleParameter to the settings of a data block scale, using one-way WPF
 * bindings whose source paths come in horizontal and vertical pairs chosen by isX. Orientation,
 * position and reversal follow the parent DataBlockInfo's direction through converters that also
 * get isX. Colors, master and slave scales, marks and grid bind directly to same-named source
 * settings. On the vertical axis, the range ends and their value types come from three-input
 * MultiBindings, while the horizontal range follows the parent's maximum sample count and its
 * labels become custom DateTime labels. All bindings are OneWay, so the ScaleParameter follows
 * change notifications from its sources and never writes values back.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.Components.Parts.DataBlockPart;

#endregion

namespace FenviDor.GraphicsDesigner.Binders
{
	/// <summary>
	/// 范围对应绑定类。
	/// </summary>
	public static partial class ScaleParameterBinder
	{
		/// <summary>
		/// 绑定参数。
		/// </summary>
		/// <param name="scaleParameter"></param>
		/// <param name="dataBlockScaleInfo"></param>
		/// <param name="isX"></param>
		public static void Bind(ScaleParameter scaleParameter, DataBlockScaleInfo dataBlockScaleInfo, bool isX)
		{
			// Both arguments are checked before any binding is attached, so a null argument throws
			// ArgumentNullException and leaves the ScaleParameter unchanged.
			if (scaleParameter == null)
			{
				throw new ArgumentNullException("scaleParameter");
			}

			if (dataBlockScaleInfo == null)
			{
				throw new ArgumentNullException("dataBlockScaleInfo");
			}

			// When the parent is not a DataBlockInfo, no direction-based bindings are made,
			// and the horizontal range is left as it was instead of following the sample count.
			DataBlockInfo dataBlockInfo = dataBlockScaleInfo.Parent as DataBlockInfo;

			// The three direction bindings share one source path and pass isX as the converter
			// parameter, so a single data block direction can give different type, position and
			// reversal results for the X and Y axes.
			if (dataBlockInfo != null)
			{
				scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty,
					new Binding(DataBlockDirectionPath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockInfo,
						Converter = new DataBlockDirectionToScaleTypeConverter(),
						ConverterParameter = isX
					});

				scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty,
					new Binding(DataBlockDirectionPath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockInfo,
						Converter = new DataBlockDirectionToScalePositionTypeConverter(),
						ConverterParameter = isX
					});

				scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty,
					new Binding(DataBlockDirectionPath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockInfo,
						Converter = new DataBlockDirectionToReverseScaleConverter(),
						ConverterParameter = isX
					});
			}

			// From here on, each setting has a Horizontal and a Vertical path, and isX true picks
			// the horizontal one.
			scaleParameter.SetBinding(ScaleParameter.LineColorProperty,
				new Binding(isX ? HorizontalLineColorPath : VerticalLineColorPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			// Master and slave scales each get a score and a length binding; only the slave scale
			// has a display switch, bound below.
			scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty,
				new Binding(isX ? HorizontalMasterScoresPath : VerticalMasterScoresPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty,
				new Binding(isX ? HorizontalMasterLengthPath : VerticalMasterLengthPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty,
				new Binding(isX ? HorizontalSlaveScalePath : VerticalSlaveScalePath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty,
				new Binding(isX ? HorizontalSlaveScoresPath : VerticalSlaveScoresPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty,
				new Binding(isX ? HorizontalSlaveLengthPath : VerticalSlaveLengthPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty,
				new Binding(isX ? HorizontalDisplayMarkPath : VerticalDisplayMarkPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			// Mark integer and decimal lengths are bound only for the vertical axis, so a
			// horizontal axis keeps whatever values its ScaleParameter already holds for them.
			if (!isX)
			{
				scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty,
					new Binding(MarkIntegerLengthPath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});

				scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty,
					new Binding(MarkDecimalLengthPath2)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
			}

			scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty,
				new Binding(isX ? HorizontalMarkFontFamilyPath : VerticalMarkFontFamilyPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty,
				new Binding(isX ? HorizontalMarkFontSizePath : VerticalMarkFontSizePath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty,
				new Binding(isX ? HorizontalMarkFontColorPath : VerticalMarkFontColorPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			// The horizontal range runs from 0 up to the converted maximum sample count, and both
			// ends are marked Constant. These values are set only when a DataBlockInfo is present.
			if (isX)
			{
				if (dataBlockInfo != null)
				{
					// Only MaxValue is bound here; MaxValueType, MinValue and MinValueType are set
					// as plain local values, so later changes to the source do not update them.
					scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
						new Binding(TrendMaxSamplesPath)
						{
							Mode = BindingMode.OneWay,
							Source = dataBlockInfo,
							Converter = new TrendChartMaxSamplesToScaleParameterMaxValueConverter()
						});

					scaleParameter.MaxValueType = ScaleValueType.Constant;

					scaleParameter.MinValue = 0d;

					scaleParameter.MinValueType = ScaleValueType.Constant;
				}
			}
			else
			{
				// A MultiBinding converter gets its values in the order the child bindings are
				// added, so the ScaleValue, MaxValue and RangeSource order must match what
				// DataBlockScaleToMaxValueConverter expects.
				MultiBinding binding = new MultiBinding();

				binding.Bindings.Add(new Binding(ScaleValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				binding.Bindings.Add(new Binding(MaxValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				binding.Bindings.Add(new Binding(RangeSourcePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});

				binding.Converter = new DataBlockScaleToMaxValueConverter();

				scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, binding);

				// Each range property needs a new MultiBinding instance, because WPF does not
				// allow a binding to be changed once it is in use, and the one above is already
				// attached.
				binding = new MultiBinding();

				binding.Bindings.Add(new Binding(ScaleValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				// The max value type takes ScaleValue, ValueTypeSource and MinValue, in that
				// order, as its three inputs.
				binding.Bindings.Add(new Binding(ValueTypeSourcePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				binding.Bindings.Add(new Binding(MinValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});

				binding.Converter = new DataBlockScaleToMaxValueTypeConverter();

				scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, binding);

				// IsFloat follows the data type through a converter, so the vertical scale's float
				// setting changes when the block's data type changes.
				scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
					new Binding(IsFloatDataTypePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo,
						Converter = new DataTypeToIsFloatConverter()
					});

				binding = new MultiBinding();

				binding.Bindings.Add(new Binding(ScaleValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				// The minimum value uses the same converter class as the maximum but takes
				// ScaleValue, MultiBindingValue and ExtraScale as its inputs, so the two ends can
				// be worked out from different settings.
				binding.Bindings.Add(new Binding(MultiBindingValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				binding.Bindings.Add(new Binding(ExtraScalePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});

				binding.Converter = new DataBlockScaleToMaxValueConverter();

				scaleParameter.SetBinding(ScaleParameter.MinValueProperty, binding);

				binding = new MultiBinding();

				binding.Bindings.Add(new Binding(ScaleValuePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				// The minimum value type pairs ScaleValue with ValueType and DataBlockMinimumType,
				// in the same way the maximum type binding combines its three inputs.
				binding.Bindings.Add(new Binding(ValueTypePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});
				binding.Bindings.Add(new Binding(DataBlockMinimumTypePath)
					{
						Mode = BindingMode.OneWay,
						Source = dataBlockScaleInfo
					});

				binding.Converter = new DataBlockScaleToMaxValueTypeConverter();

				scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, binding);
			}

			// Grid visibility and grid color are bound for both axes, using the same horizontal or
			// vertical path choice as the earlier settings.
			scaleParameter.SetBinding(ScaleParameter.ShowGridProperty,
				new Binding(isX ? HorizontalShowGridPath : VerticalShowGridPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			scaleParameter.SetBinding(ScaleParameter.GridColorProperty,
				new Binding(isX ? HorizontalGridColorPath : VerticalGridColorPath)
				{
					Mode = BindingMode.OneWay,
					Source = dataBlockScaleInfo
				});

			if (isX)
			{
				// The horizontal axis is always switched to custom DateTime labels as fixed local
				// values, while the vertical axis's label settings are left as they were.
				scaleParameter.IsCustomLabels = true;

				scaleParameter.LabelType = ChartCustomLabelType.DateTime;
			}
		}
	}
}
