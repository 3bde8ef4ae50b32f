/*
 * Holds the binding path strings that ScaleParameterBinder uses to connect a ScaleParameter's
 * dependency properties to model properties, along with a private extension method that applies
 * one binding. The path fields are static readonly, so C# allows them to be assigned only by a
 * field initializer or by the static constructor. None of them has an initializer here, so each
 * keeps the value it gets during type initialization and cannot change afterwards. Because the
 * class is static, every binding it builds shares the same path strings. The extension method is
 * private, so the call form scaleParameter.SetBinding(property, binding) is available only inside
 * ScaleParameterBinder.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders
{
    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// Binding paths of the model properties, set once by the static constructor from the
        /// registered property names.
        /// </summary>
        private static readonly string
            ScaleTypePath, ScalePositionTypePath, LineColorPath, LineWidthPath, DashStylePath, StartAnglePath,
            EndAnglePath, MasterScaleScoresPath, MasterScaleLengthPath, DisplaySlaveScalePath, SlaveScaleScoresPath2,
            SlaveScaleLengthPath, DisplayAxisPath, DisplayMarkPath, MarkIntegerLengthPath2, ScaleDecimalPath,
            MarkFontFamilyPath, MarkFontSizePath, MarkFontColorPath, MaxConstantValuePath, MaxValueTypePath,
            MinValuePath2, MinValueTypePath, ReverseScalePath, PropertyScalePositionTypePath, PropertyLineColorPath,
            PropertyLineWidthPath, PropertyLineDashStylePath, PropertyMainScalePartsPath,
            PropertyMainScaleLengthPath, PropertyIsUseSubScalePath, PropertySubScalePartsPath,
            PropertySubScaleLengthPath, PropertyIsUseAxisPath, PropertyIsUseFlagPath, PropertyIntegerPath,
            PropertyDecimalPath, PropertyFontNamePath, PropertyFontSizePath, PropertyFontColorPath,
            PropertyIsReversePath, BarShapePath, BarReadAddressDataTypePath, BarClavateDirectionPath,
            BarStartAnglePath, BarEndAnglePath, BarMaximumConstantPath, BarMaximumTypePath, BarMinimumConstantPath,
            BarMinimumTypePath, MeterReadAddressDataTypePath, MeterStartingAnglePath, MeterEndAnglePath,
            MeterMaxConstantValuePath, MeterMaxValuePath, MeterMinConstantValuePath, MeterMinValuePath,
            SlidingReadAddressDataTypePath, SlidingTypePath, SlidingDirectionPath, SlidingStartAnglePath,
            SlidingEndAnglePath, SlidingMaximumConstantPath, SlidingMaximumTypePath, SlidingMinimumConstantPath,
            SlidingMinimumTypePath, TrendChartDirectionPath, TrendScaleXColorPath, TrendScaleYColorPath,
            TrendMainScaleBisectionXPath, TrendMainScaleBisectionYPath, TrendMainScaleLengthXPath,
            TrendMainScaleLengthYPath, TrendIsUseSubScaleXPath, TrendIsUseSubScaleYPath,
            TrendSubScaleBitsectionXPath, TrendSubScaleBitsectionYPath, TrendSubScaleLengthXPath,
            TrendSubScaleLengthYPath, TrendIsUseFlagXPath, TrendIsUseFlagYPath, TrendIntegerPath, TrendDecimalPath,
            TrendFontNameXPath, TrendFontNameYPath, TrendFontSizeXPath, TrendFontSizeYPath, TrendFontColorXPath,
            TrendFontColorYPath, TrendChartMaxSamplesPath, TrendYScaleValueTypePath, TrendChannelMaxValuePath,
            TrendMaximumConstantPath, TrendChannelMaxValueTypePath, TrendMaximumTypePath, TrendChannelDataTypePath,
            TrendChannelMinValuePath, TrendMinimumConstantPath, TrendChannelMinValueTypePath, TrendMinimumTypePath,
            TrendIsXShowGridPath, TrendIsYShowGridPath, TrendXGridColorPath, TrendYGridColorPath,
            TrendXScaleValueTypePath, TrendTimeScaleFormatPath, TrendShowTimePath, TrendShowDatePath,
            TrendDateFormatPath, TrendDateSeparatorPath, XLineColorPath, YLineColorPath, MasterScoresXPath,
            MasterScoresYPath, MasterScaleLengthXPath, MasterScaleLengthYPath, DisplaySlaveScaleXPath,
            DisplaySlaveScaleYPath, SlaveScoresXPath, SlaveScoresYPath, SlaveScaleLengthXPath, SlaveScaleLengthYPath,
            DisplayMarkXPath2, DisplayMarkYPath2, MarkIntegerLengthXPath, MarkIntegerLengthYPath,
            MarkDecimalLengthXPath, MarkDecimalLengthYPath, MarkFontFamilyXPath, MarkFontFamilyYPath2,
            MarkFontSizeXPath, MarkFontSizeYPath, MarkFontColorXPath2, MarkFontColorYPath2, SharedBindingXPath,
            SharedBindingYPath, ExtraBindingXPath, ExtraBindingYPath, SetBindingXPath, SetBindingYPath,
            AuxBindingXPath, AuxBindingYPath, MaxValueSourceXPath, MaxValueSourceYPath, IsFloatXPath, IsFloatYPath,
            TrailingBindingXPath, TrailingBindingYPath, SecondaryBindingXPath, SecondaryBindingYPath,
            GroupBindingXPath, GroupBindingYPath, ItemBindingXPath, ItemBindingYPath, ShowGridXPath, ShowGridYPath,
            GridColorXPath, GridColorYPath, DataBlockDirectionPath, HorizontalLineColorPath, VerticalLineColorPath,
            HorizontalMasterScoresPath, VerticalMasterScoresPath, HorizontalMasterLengthPath,
            VerticalMasterLengthPath, HorizontalSlaveScalePath, VerticalSlaveScalePath, HorizontalSlaveScoresPath,
            VerticalSlaveScoresPath, HorizontalSlaveLengthPath, VerticalSlaveLengthPath, HorizontalDisplayMarkPath,
            VerticalDisplayMarkPath, MarkIntegerLengthPath, MarkDecimalLengthPath2, HorizontalMarkFontFamilyPath,
            VerticalMarkFontFamilyPath, HorizontalMarkFontSizePath, VerticalMarkFontSizePath,
            HorizontalMarkFontColorPath, VerticalMarkFontColorPath, TrendMaxSamplesPath, ScaleValuePath,
            MaxValuePath, RangeSourcePath, ValueTypeSourcePath, MinValuePath, IsFloatDataTypePath,
            MultiBindingValuePath, ExtraScalePath, ValueTypePath, DataBlockMinimumTypePath, HorizontalShowGridPath,
            VerticalShowGridPath, HorizontalGridColorPath, VerticalGridColorPath, DiskStartPositionTypePath,
            DiskTimeScaleColorPath, LineColorYPath, DiskMainScaleBisectionYPath, DisplaySlaveScalePath2,
            SlaveScaleScoresPath, DisplayMarkXPath, DisplayMarkYPath, DiskIntegerPath, MarkDecimalLengthPath,
            MarkFontFamilyXPath2, MarkFontFamilyYPath, MarkFontSizeXPath2, DiskFontSizeYPath, MarkFontColorXPath,
            MarkFontColorYPath, ShowGridPath, GridColorSecondaryPath, GridColorPrimaryPath, TimeLabelFormatPath,
            DisplayAxisXPath, DisplayAxisYPath, DateLabelFormatPath, MasterScaleLengthPath2,
            DiskSubScaleBitsectionXPath, ShowDatePath, DateSeparatorPath;

        /// <summary>
        /// ScaleParameter is a DependencyObject, not a FrameworkElement, so its bindings are set
        /// through BindingOperations; a new binding replaces the one the property had.
        /// </summary>
        private static BindingExpressionBase SetBinding(this ScaleParameter scaleParameter, DependencyProperty property, BindingBase binding)
        {
            // Forwards directly to WPF's BindingOperations.SetBinding and returns the resulting
            // expression, which callers can keep to inspect or update the binding later. WPF
            // throws ArgumentNullException when the target, property or binding is null, and
            // nothing here checks them first, so a null model property or binding passed in
            // surfaces as that exception.
            return BindingOperations.SetBinding(scaleParameter, property, binding);
        }
    }
}
