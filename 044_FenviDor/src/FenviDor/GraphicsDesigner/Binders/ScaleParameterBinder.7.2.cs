/*
 * Builds the dotted property-path strings held in the scale parameter binder's static fields,
 * once. Each path joins the Name of registered property objects with "." separators. The runtime
 * runs this static constructor before any static member of the class is first used, so binding
 * code elsewhere in the class can read these fields without setting them up. Each region targets
 * one model: generic scales, scale property info, bars, meters, sliding parts, trend charts, XY
 * charts, data blocks and disk curves. A path's first segment fixes which object it must be
 * resolved against. No assignment reads another field, so the order of steps carries no
 * dependency.
 */
using System.Linq;
using FenviDor.Components;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Models.AO;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 刻度属性绑定
    /// </summary>
    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// A static constructor takes no access modifier and runs once, before the first access to
        /// any static member. If any property object read below is null, the Name access throws.
        /// The runtime then wraps that failure in a TypeInitializationException, which is raised on
        /// the first use of the class and again on every later use, so one broken registration
        /// disables all scale bindings.
        /// </summary>
        static ScaleParameterBinder()
        {
            #region common info

            // Every common-region path starts at ScaleInfo's NormalInfo member, so it resolves
            // only against a ScaleInfo-shaped source. For example, if the two names were
            // "NormalInfo" and "ScaleType", the result would be "NormalInfo.ScaleType". Reading
            // Name rather than writing literals keeps each path in step with the name the property
            // was registered under.
            scaleTypePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.ScaleTypeProperty.Name);
            scalePositionTypePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.ScalePositionTypeProperty.Name);
            // Three-segment paths go one object deeper: NormalInfo, then its LineStyle dash-style
            // object, then a member of that object. This line and the next two share their first
            // two segments and differ only in colour, width and dash pattern, so renaming the
            // LineStyle member changes all three.
            lineColorPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.LineStyleProperty.Name, ".", ScaleGraphicsDashStyle.LineColorProperty.Name);
            lineThicknessPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.LineStyleProperty.Name, ".", ScaleGraphicsDashStyle.LineWidthProperty.Name);
            dashStylePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.LineStyleProperty.Name, ".", ScaleGraphicsDashStyle.LineDashStyleProperty.Name);
            // Start and end angles go through the GraphicsAngle object held by NormalInfo. The bar
            // region uses a different angle type, BarSecterAngle, for its own angle paths.
            startAnglePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.GraphicsAngleProperty.Name, ".", GraphicsAngle.StartAngleProperty.Name);
            endAnglePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.GraphicsAngleProperty.Name, ".", GraphicsAngle.EndAngleProperty.Name);
            masterScaleScoresPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.MainScaleBisectionProperty.Name);
            // This field ends in 2 because masterScaleLengthPath is a separate field, set in the
            // disk curve region to a different member. Changing one has no effect on the other.
            masterScaleLengthPath2 = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.MainScaleLengthProperty.Name);
            useSubScalePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.IsUseSubScaleProperty.Name);
            slaveScaleScoresPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.SubScaleBitsectionProperty.Name);
            slaveScaleLengthPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.SubScaleLengthProperty.Name);
            displayAxisPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.IsUseAxisProperty.Name);
            displayMarkPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.IsUseFlagProperty.Name);
            // The integer and decimal digit-count paths also carry a 2 suffix. Their unsuffixed
            // twins, markIntegerLengthPath and markDecimalLengthPath, point at DiskCurveScaleInfo
            // members further down.
            markIntegerLengthPath2 = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.IntergeProperty.Name);
            markDecimalLengthPath2 = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.DecimalProperty.Name);
            markFontFamilyPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.FontInfoProperty.Name, ".", FontInfo.FontNameProperty.Name);
            markFontSizePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.FontInfoProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            markFontColorPath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.FontInfoProperty.Name, ".", FontInfo.FontColorProperty.Name);
            // Each scale limit has two paths side by side: one for its constant value and one for
            // its value type. Maximum uses MaxConstantValue with MaxValueType, and minimum uses
            // MinConstantValue with MinValueType.
            maxValuePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.MaxConstantValueProperty.Name);
            maxValueTypePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.MaxValueTypeProperty.Name);
            minValuePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.MinConstantValueProperty.Name);
            minValueTypePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.MinValueTypeProperty.Name);
            reversePath = string.Concat(ScaleInfo.NormalInfoProperty.Name, ".", ScaleNormalInfo.IsReverseProperty.Name);

            #endregion

            #region scale property info

            // Paths in this region begin directly at ScalePropertyInfo's own members, so their
            // source is a ScalePropertyInfo object itself rather than a ScaleInfo. A
            // single-segment path is just the bare registered name with no separator. This region
            // has no scale type, angle or limit paths, unlike the common region.
            propertyScalePositionTypePath = ScalePropertyInfo.ScalePositionTypeProperty.Name;
            // These paths follow the same line-style pattern as the common region, minus the
            // NormalInfo prefix: LineStyle, then colour, width or dash style.
            propertyLineColorPath = string.Concat(ScalePropertyInfo.LineStyleProperty.Name, ".", ScaleGraphicsDashStyle.LineColorProperty.Name);
            propertyLineWidthPath = string.Concat(ScalePropertyInfo.LineStyleProperty.Name, ".", ScaleGraphicsDashStyle.LineWidthProperty.Name);
            propertyDashStylePath = string.Concat(ScalePropertyInfo.LineStyleProperty.Name, ".", ScaleGraphicsDashStyle.LineDashStyleProperty.Name);
            propertyMainScalePartsPath = ScalePropertyInfo.MainScalePartsProperty.Name;
            propertyMainScaleLengthPath = ScalePropertyInfo.MainScaleLengthProperty.Name;
            propertyUseSubScalePath = ScalePropertyInfo.IsUseSubScaleProperty.Name;
            propertySubScalePartsPath = ScalePropertyInfo.SubScalePartsProperty.Name;
            propertySubScaleLengthPath = ScalePropertyInfo.SubScaleLengthProperty.Name;
            propertyUseAxisPath = ScalePropertyInfo.IsUseAxisProperty.Name;
            propertyUseFlagPath = ScalePropertyInfo.IsUseFlagProperty.Name;
            propertyIntegerPath = ScalePropertyInfo.IntergeProperty.Name;
            propertyDecimalPath = ScalePropertyInfo.DecimalProperty.Name;
            // Font paths go through the FontInfo object for its name, size and colour. The same
            // FontInfo member names recur in the trend, XY, data block and disk regions.
            propertyFontNamePath = string.Concat(ScalePropertyInfo.FontInfoProperty.Name, ".", FontInfo.FontNameProperty.Name);
            propertyFontSizePath = string.Concat(ScalePropertyInfo.FontInfoProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            propertyFontColorPath = string.Concat(ScalePropertyInfo.FontInfoProperty.Name, ".", FontInfo.FontColorProperty.Name);
            propertyReversePath = ScalePropertyInfo.IsReverseProperty.Name;

            #endregion

            #region bar info

            // Every bar path starts at BarInfo's Generic member, so the source is the bar info
            // object.
            barShapePath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.BarShapeProperty.Name);
            // Reads the data type of the bar's read address: Generic, then ReadAddress, then
            // DataType. The meter and sliding regions build the same three-segment shape from
            // their own read-address members.
            barReadAddressDataTypePath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.ReadAddressProperty.Name, ".", AddressInfo.DataTypeProperty.Name);
            barClavateDirectionPath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.ClavateDirectionProperty.Name);
            barStartAnglePath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.AngleProperty.Name, ".", BarSecterAngle.StartAngleProperty.Name);
            barEndAnglePath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.AngleProperty.Name, ".", BarSecterAngle.EndAngleProperty.Name);
            // Bar limits go through a NumberInfo object, and each limit gets a Constant path and a
            // Type path. For example, the maximum yields Generic + Maximun + Constant and Generic
            // + Maximun + Type, joined with dots.
            barMaximumConstantPath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.MaximunProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            barMaximumTypePath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.MaximunProperty.Name, ".", NumberInfo.TypeProperty.Name);
            barMinimumConstantPath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.MinimunProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            barMinimumTypePath = string.Concat(BarInfo.GenericProperty.Name, ".", BarGenericInfo.MinimunProperty.Name, ".", NumberInfo.TypeProperty.Name);

            #endregion

            #region meter info

            // Every meter path starts at MeterInfo's MeterNormalInfo member. The first path reads
            // the data type of the read address, like the bar and sliding regions.
            meterReadAddressDataTypePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.ReadAddressProperty.Name, ".", AddressInfo.DataTypeProperty.Name);
            meterStartingAnglePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.StartingAngleProperty.Name);
            meterEndAnglePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.EndAngleProperty.Name);
            // Meter limits are flat members of MeterNormalInfo, so these are two-segment paths.
            // This differs from the bar and sliding regions, which reach limits through a
            // NumberInfo object and its Constant and Type members.
            meterMaxConstantValuePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.MaxConstantValueProperty.Name);
            meterMaxValuePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.MaxValueProperty.Name);
            meterMinConstantValuePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.MinConstantValueProperty.Name);
            meterMinValuePath = string.Concat(MeterInfo.MeterNormalInfoProperty.Name, ".", MeterNormalInfo.MinValueProperty.Name);

            #endregion

            #region sliding

            // Every sliding path starts at SlidingInfo's SlidingGenera member, and the names are
            // used as declared. The region mirrors the bar layout: read-address data type, type,
            // direction, angles and NumberInfo limits.
            slidingReadAddressDataTypePath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.ReadAddressProperty.Name, ".", AddressInfo.DataTypeProperty.Name);
            slidingTypePath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.TypeProperty.Name);
            slidingDirectionPath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.SlidingDirectionProperty.Name);
            slidingStartAnglePath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.StartAngleProperty.Name);
            slidingEndAnglePath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.EndAngleProperty.Name);
            // Each sliding limit gets a Constant path and a Type path through NumberInfo, exactly
            // as in the bar region.
            slidingMaximumConstantPath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.MaximunProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            slidingMaximumTypePath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.MaximunProperty.Name, ".", NumberInfo.TypeProperty.Name);
            slidingMinimumConstantPath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.MinimunProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            slidingMinimumTypePath = string.Concat(SlidingInfo.SlidingGeneraProperty.Name, ".", SlidingGeneraInfo.MinimunProperty.Name, ".", NumberInfo.TypeProperty.Name);

            #endregion

            #region trend chart

            // This path, like trendMaxSamplesPath, starts at TrendChartInfo's
            // TrendChartNormalInfo. Nearly all other trend paths are names on TrendChartScaleInfo,
            // so binding this region needs two different source objects.
            trendDirectionPath = string.Concat(TrendChartInfo.TrendChartNormalInfoProperty.Name, ".", TrendChartNormalInfo.DirectionProperty.Name);
            // From here on, most trend settings come in X and Y pairs that differ only in the
            // member they name.
            trendScaleXColorPath = TrendChartScaleInfo.ScaleXColorProperty.Name;
            trendScaleYColorPath = TrendChartScaleInfo.ScaleYColorProperty.Name;
            trendMainScaleBisectionXPath = TrendChartScaleInfo.MainScaleBisectionXProperty.Name;
            trendMainScaleBisectionYPath = TrendChartScaleInfo.MainScaleBisectionYProperty.Name;
            trendMainScaleLengthXPath = TrendChartScaleInfo.MainScaleLengthXProperty.Name;
            trendMainScaleLengthYPath = TrendChartScaleInfo.MainScaleLengthYProperty.Name;
            trendUseSubScaleXPath = TrendChartScaleInfo.IsUseSubScaleXProperty.Name;
            trendUseSubScaleYPath = TrendChartScaleInfo.IsUseSubScaleYProperty.Name;
            trendSubScaleBitsectionXPath = TrendChartScaleInfo.SubScaleBitsectionXProperty.Name;
            trendSubScaleBitsectionYPath = TrendChartScaleInfo.SubScaleBitsectionYProperty.Name;
            trendSubScaleLengthXPath = TrendChartScaleInfo.SubScaleLengthXProperty.Name;
            trendSubScaleLengthYPath = TrendChartScaleInfo.SubScaleLengthYProperty.Name;
            trendUseFlagXPath = TrendChartScaleInfo.IsUseFlagXProperty.Name;
            trendUseFlagYPath = TrendChartScaleInfo.IsUseFlagYProperty.Name;
            // Integer and decimal digit counts are single members of TrendChartScaleInfo, shared
            // by both axes. By contrast, the XY chart region keeps one pair per axis.
            trendIntegerPath = TrendChartScaleInfo.IntergeProperty.Name;
            trendDecimalPath = TrendChartScaleInfo.DecimalProperty.Name;
            // Each axis has its own FontInfo object, FontInfoX or FontInfoY, for its font name,
            // size and colour.
            trendFontNameXPath = string.Concat(TrendChartScaleInfo.FontInfoXProperty.Name, ".", FontInfo.FontNameProperty.Name);
            trendFontNameYPath = string.Concat(TrendChartScaleInfo.FontInfoYProperty.Name, ".", FontInfo.FontNameProperty.Name);
            trendFontSizeXPath = string.Concat(TrendChartScaleInfo.FontInfoXProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            trendFontSizeYPath = string.Concat(TrendChartScaleInfo.FontInfoYProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            trendFontColorXPath = string.Concat(TrendChartScaleInfo.FontInfoXProperty.Name, ".", FontInfo.FontColorProperty.Name);
            trendFontColorYPath = string.Concat(TrendChartScaleInfo.FontInfoYProperty.Name, ".", FontInfo.FontColorProperty.Name);
            // This path is not a scale-info member. It reads the sample count from
            // TrendChartNormalInfo, the same source as the direction path.
            trendMaxSamplesPath = string.Concat(TrendChartInfo.TrendChartNormalInfoProperty.Name, ".", TrendChartNormalInfo.MaxSamplesProperty.Name);
            trendYScaleValueTypePath = TrendChartScaleInfo.YScaleValueTypeProperty.Name;
            // Each trend limit is stored two ways. There are flat channel value and channel
            // value-type members on the scale info, and a Maximum or Minimum NumberInfo with its
            // own Constant and Type. Both ways get paths here.
            trendChannelMaxValuePath = TrendChartScaleInfo.ChannelMaxValueProperty.Name;
            trendMaximumConstantPath = string.Concat(TrendChartScaleInfo.MaximumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            trendChannelMaxValueTypePath = TrendChartScaleInfo.ChannelMaxValueTypeProperty.Name;
            trendMaximumTypePath = string.Concat(TrendChartScaleInfo.MaximumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            trendChannelDataTypePath = TrendChartScaleInfo.ChannelDataTypeProperty.Name;
            trendChannelMinValuePath = TrendChartScaleInfo.ChannelMinValueProperty.Name;
            trendMinimumConstantPath = string.Concat(TrendChartScaleInfo.MinimumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            trendChannelMinValueTypePath = TrendChartScaleInfo.ChannelMinValueTypeProperty.Name;
            trendMinimumTypePath = string.Concat(TrendChartScaleInfo.MinimumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            // Grid visibility and grid colour each have separate X and Y members.
            trendShowGridXPath = TrendChartScaleInfo.IsXShowGridProperty.Name;
            trendShowGridYPath = TrendChartScaleInfo.IsYShowGridProperty.Name;
            trendGridColorXPath = TrendChartScaleInfo.XGridColorProperty.Name;
            trendGridColorYPath = TrendChartScaleInfo.YGridColorProperty.Name;
            // The X-axis value type sits with the time and date settings: time format, show time,
            // show date, date format and date separator. These paths are single names on
            // TrendChartScaleInfo.
            trendXScaleValueTypePath = TrendChartScaleInfo.XScaleValueTypeProperty.Name;
            trendTimeScaleFormatPath = TrendChartScaleInfo.TimeScaleFormatProperty.Name;
            trendShowTimePath = TrendChartScaleInfo.ShowTimeProperty.Name;
            trendShowDatePath = TrendChartScaleInfo.ShowDateProperty.Name;
            trendDateFormatPath = TrendChartScaleInfo.DateFormatPorperty.Name;
            trendDateSeparatorPath = TrendChartScaleInfo.DateSeparatorProperty.Name;

            #endregion

            #region xychart info

            // Every XY chart path starts at XYChartScaleInfo's XAxisSetting or YAxisSetting, both
            // of which lead into a ScaleSettingInfo. Each X line is followed by a Y twin that
            // differs only in that first segment. This field ends in 2 because lineColorXPath is
            // set in the disk curve region to a different member.
            lineColorXPath2 = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ScaleColorProperty.Name);
            lineColorYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ScaleColorProperty.Name);
            // Main and secondary scale divisions use ScaleSettingInfo's MainScaleDivNumber and
            // SecScaleDivNumber. Their lengths use MainScaleLength and SecScaleLength.
            masterScaleScoresXPath2 = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.MainScaleDivNumberProperty.Name);
            masterScaleScoresYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.MainScaleDivNumberProperty.Name);
            masterScaleLengthXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.MainScaleLengthProperty.Name);
            masterScaleLengthYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.MainScaleLengthProperty.Name);
            displaySlaveScaleXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.UseSecScaleProperty.Name);
            displaySlaveScaleYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.UseSecScaleProperty.Name);
            slaveScaleScoresXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.SecScaleDivNumberProperty.Name);
            slaveScaleScoresYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.SecScaleDivNumberProperty.Name);
            slaveScaleLengthXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.SecScaleLengthProperty.Name);
            slaveScaleLengthYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.SecScaleLengthProperty.Name);
            displayMarkXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.UseMarkProperty.Name);
            displayMarkYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.UseMarkProperty.Name);
            // Unlike the trend region, digit counts here are kept per axis, through each axis
            // setting's IntergerDigits and DecimalDigits members.
            markIntegerLengthXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.IntergerDigitsProperty.Name);
            markIntegerLengthYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.IntergerDigitsProperty.Name);
            markDecimalLengthXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.DecimalDigitsProperty.Name);
            markDecimalLengthYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.DecimalDigitsProperty.Name);
            // Both font-family fields here carry a 2 suffix, while markFontSizeXPath has none. The
            // suffix only separates these fields from same-named disk curve fields, and in some
            // pairs the suffix falls on the disk side, so check the region before reusing a field.
            markFontFamilyXPath2 = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.FontProperty.Name, ".", FontInfo.FontNameProperty.Name);
            markFontFamilyYPath2 = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.FontProperty.Name, ".", FontInfo.FontNameProperty.Name);
            markFontSizeXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.FontProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            markFontSizeYPath2 = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.FontProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            markFontColorXPath2 = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.FontProperty.Name, ".", FontInfo.FontColorProperty.Name);
            markFontColorYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.FontProperty.Name, ".", FontInfo.FontColorProperty.Name);
            // valueXPath and valueYPath hold the path to each axis's ValueSettingMode.
            valueXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ValueSettingModeProperty.Name);
            valueYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ValueSettingModeProperty.Name);
            // Each axis's maximum is covered by four fields. minValue holds ChannelMaxValue and
            // secondaryValue holds CurrentMaximum's Constant. tertiaryValue holds
            // ChannelMaxValueType, and auxiliaryValue holds CurrentMaximum's Type.
            minValueXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMaxValueProperty.Name);
            minValueYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMaxValueProperty.Name);
            secondaryValueXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMaximumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            secondaryValueYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMaximumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            tertiaryValueXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMaxValueTypeProperty.Name);
            tertiaryValueYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMaxValueTypeProperty.Name);
            auxiliaryValueXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMaximumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            auxiliaryValueYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMaximumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            // isFloat holds ChannelDataType. The minimum side follows the same layout as the
            // maximum: label holds ChannelMinValue and caption holds CurrentMinimum's Constant.
            // prefix holds ChannelMinValueType, and suffix holds CurrentMinimum's Type.
            isFloatXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelDataTypeProperty.Name);
            isFloatYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelDataTypeProperty.Name);
            labelXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMinValueProperty.Name);
            labelYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMinValueProperty.Name);
            captionXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMinimumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            captionYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMinimumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            prefixXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMinValueTypeProperty.Name);
            prefixYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.ChannelMinValueTypeProperty.Name);
            suffixXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMinimumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            suffixYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.CurrentMinimumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            // Grid visibility comes from UseGrid and grid colour from LineColor on each axis
            // setting.
            showGridXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.UseGridProperty.Name);
            showGridYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.UseGridProperty.Name);
            gridColorXPath = string.Concat(XYChartScaleInfo.XAxisSettingProperty.Name, ".", ScaleSettingInfo.LineColorProperty.Name);
            gridColorYPath = string.Concat(XYChartScaleInfo.YAxisSettingProperty.Name, ".", ScaleSettingInfo.LineColorProperty.Name);

            #endregion

            #region datablock info

            // Data block fields use PascalCase names. C# identifiers are case-sensitive, so
            // LineColorXPath, ShowGridXPath and similar fields are distinct from their camelCase
            // namesakes in other regions. Direction and sample count start at DataBlockInfo's
            // DataBlockNormalInfo, while the rest are single names on DataBlockScaleInfo.
            DirectionBindingPath = string.Concat(DataBlockInfo.DataBlockNormalInfoProperty.Name, ".", DataBlockNormalInfo.DirectionProperty.Name);
            LineColorXPath = DataBlockScaleInfo.XAxisColorProperty.Name;
            LineColorYPath = DataBlockScaleInfo.YAxisColorProperty.Name;
            MasterScoresXPath = DataBlockScaleInfo.XMainScaleBisectionProperty.Name;
            MasterScoresYPath = DataBlockScaleInfo.YMainScaleBisectionProperty.Name;
            MasterLengthXPath = DataBlockScaleInfo.XMainScaleLengthProperty.Name;
            MasterLengthYPath = DataBlockScaleInfo.YMainScaleLengthProperty.Name;
            DisplaySlaveScaleXPath = DataBlockScaleInfo.IsXAxisSubScaleProperty.Name;
            DisplaySlaveScaleYPath = DataBlockScaleInfo.IsYAxisSubScaleProperty.Name;
            SlaveScoresXPath = DataBlockScaleInfo.XSubScaleBisectionProperty.Name;
            SlaveScoresYPath = DataBlockScaleInfo.YSubScaleBisectionProperty.Name;
            SlaveScaleLengthXPath = DataBlockScaleInfo.XSubScaleLengthProperty.Name;
            SlaveScaleLengthYPath = DataBlockScaleInfo.YSubScaleLengthProperty.Name;
            DisplayMarkXPath = DataBlockScaleInfo.IsXMarkProperty.Name;
            DisplayMarkYPath = DataBlockScaleInfo.IsYMarkProperty.Name;
            // The digit-count paths read only the Y-axis members, YInteger and YDecimal. There is
            // no X counterpart field in this region.
            MarkIntegerLengthPath = DataBlockScaleInfo.YIntegerProperty.Name;
            MarkDecimalLengthPath = DataBlockScaleInfo.YDecimalProperty.Name;
            MarkFontFamilyXPath = string.Concat(DataBlockScaleInfo.XFontInfoProperty.Name, ".", FontInfo.FontNameProperty.Name);
            MarkFontFamilyYPath = string.Concat(DataBlockScaleInfo.YFontInfoProperty.Name, ".", FontInfo.FontNameProperty.Name);
            MarkFontSizeXPath = string.Concat(DataBlockScaleInfo.XFontInfoProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            MarkFontSizeYPath = string.Concat(DataBlockScaleInfo.YFontInfoProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            MarkFontColorXPath = string.Concat(DataBlockScaleInfo.XFontInfoProperty.Name, ".", FontInfo.FontColorProperty.Name);
            MarkFontColorYPath = string.Concat(DataBlockScaleInfo.YFontInfoProperty.Name, ".", FontInfo.FontColorProperty.Name);
            // TrendMaxSamplesPath is a different field from trendMaxSamplesPath in the trend
            // region. It reads SamplesCount from DataBlockNormalInfo instead of MaxSamples from
            // TrendChartNormalInfo.
            TrendMaxSamplesPath = string.Concat(DataBlockInfo.DataBlockNormalInfoProperty.Name, ".", DataBlockNormalInfo.SamplesCountProperty.Name);
            // SharedDataPath holds MinMaxType. The maximum then appears as ChannelMaxValue
            // (AuxiliaryPath), Maximum's Constant (AuxiliaryPathTwo), ChannelMaxValueType
            // (OffsetPath) and Maximum's Type (PrefixPath).
            SharedDataPath = DataBlockScaleInfo.MinMaxTypeProperty.Name;
            AuxiliaryPath = DataBlockScaleInfo.ChannelMaxValueProperty.Name;
            AuxiliaryPathTwo = string.Concat(DataBlockScaleInfo.MaximumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            OffsetPath = DataBlockScaleInfo.ChannelMaxValueTypeProperty.Name;
            PrefixPath = string.Concat(DataBlockScaleInfo.MaximumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            IsFloatPath = DataBlockScaleInfo.ChannelDataTypeProperty.Name;
            // SuffixPath holds ChannelMinValue. SecondaryPath holds Minimum's Constant,
            // TertiaryPath holds ChannelMinValueType, and QuaternaryPath holds Minimum's Type,
            // matching the maximum layout above.
            SuffixPath = DataBlockScaleInfo.ChannelMinValueProperty.Name;
            SecondaryPath = string.Concat(DataBlockScaleInfo.MinimumProperty.Name, ".", NumberInfo.ConstantProperty.Name);
            TertiaryPath = DataBlockScaleInfo.ChannelMinValueTypeProperty.Name;
            QuaternaryPath = string.Concat(DataBlockScaleInfo.MinimumProperty.Name, ".", NumberInfo.TypeProperty.Name);
            // Grid visibility uses the IsXShowGird and IsYShowGird members as declared, and grid
            // colour uses XGridColor and YGridColor.
            ShowGridXPath = DataBlockScaleInfo.IsXShowGirdProperty.Name;
            ShowGridYPath = DataBlockScaleInfo.IsYShowGirdProperty.Name;
            GridColorXPath = DataBlockScaleInfo.XGridColorProperty.Name;
            GridColorYPath = DataBlockScaleInfo.YGridColorProperty.Name;

            #endregion

            #region disk curve info

            // Only this path starts at DiskCurveInfo's NormalInfo. Every other disk curve path is
            // a name on DiskCurveScaleInfo, so this region also needs two source objects.
            diskStartPositionTypePath = string.Concat(DiskCurveInfo.NormalInfoProperty.Name, ".", DiskCurveNormalInfo.StartPositionTypeProperty.Name);
            // For the disk curve, X-named fields mostly map to time members, such as
            // TimeScaleColor and FontInfoTime. Y-named fields map to Y members.
            lineColorXPath = DiskCurveScaleInfo.TimeScaleColorProperty.Name;
            lineColorYPath2 = DiskCurveScaleInfo.ScaleYColorProperty.Name;
            masterScaleScoresYPath2 = DiskCurveScaleInfo.MainScaleBisectionYProperty.Name;
            // Sub-scale visibility and division use only the Y members, IsUseSubScaleY and
            // SubScaleBitsectionY.
            displaySlaveScalePath = DiskCurveScaleInfo.IsUseSubScaleYProperty.Name;
            slaveScaleScoresPath2 = DiskCurveScaleInfo.SubScaleBitsectionYProperty.Name;
            displayMarkXPath2 = DiskCurveScaleInfo.IsUseFlagXProperty.Name;
            displayMarkYPath2 = DiskCurveScaleInfo.IsUseFlagYProperty.Name;
            markIntegerLengthPath = DiskCurveScaleInfo.IntergeProperty.Name;
            markDecimalLengthPath = DiskCurveScaleInfo.DecimalProperty.Name;
            // X font paths go through FontInfoTime and Y font paths through FontInfoY, each giving
            // the font name, size and colour.
            markFontFamilyXPath = string.Concat(DiskCurveScaleInfo.FontInfoTimeProperty.Name, ".", FontInfo.FontNameProperty.Name);
            markFontFamilyYPath = string.Concat(DiskCurveScaleInfo.FontInfoYProperty.Name, ".", FontInfo.FontNameProperty.Name);
            markFontSizeXPath2 = string.Concat(DiskCurveScaleInfo.FontInfoTimeProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            markFontSizeYPath = string.Concat(DiskCurveScaleInfo.FontInfoYProperty.Name, ".", FontInfo.FontSizeProperty.Name);
            markFontColorXPath = string.Concat(DiskCurveScaleInfo.FontInfoTimeProperty.Name, ".", FontInfo.FontColorProperty.Name);
            markFontColorYPath2 = string.Concat(DiskCurveScaleInfo.FontInfoYProperty.Name, ".", FontInfo.FontColorProperty.Name);
            // showGridPath and gridColorPath read the Y grid members. gridColorSecondaryPath reads
            // ScaleTimeColor.
            showGridPath = DiskCurveScaleInfo.IsYShowGridProperty.Name;
            gridColorPath = DiskCurveScaleInfo.YGridColorProperty.Name;
            gridColorSecondaryPath = DiskCurveScaleInfo.ScaleTimeColorProperty.Name;
            // Time and date label paths: TimeFormat, then the time-scale and Y-scale visibility
            // flags, then DateFormatType. UseDateFormat and DateSeparator follow below.
            timeLabelFormatPath = DiskCurveScaleInfo.TimeFormatProperty.Name;
            displayAxisXPath = DiskCurveScaleInfo.UseTimeScaleProperty.Name;
            displayAxisYPath = DiskCurveScaleInfo.IsScaleYProperty.Name;
            dateLabelFormatPath = DiskCurveScaleInfo.DateFormatTypeProperty.Name;
            // masterScaleLengthPath reads TimeMainScale, and masterScaleScoresXPath reads
            // SubScaleBitsectionX. These fields are separate from masterScaleLengthPath2 and
            // masterScaleScoresXPath2 set in the earlier regions.
            masterScaleLengthPath = DiskCurveScaleInfo.TimeMainScaleProperty.Name;
            masterScaleScoresXPath = DiskCurveScaleInfo.SubScaleBitsectionXProperty.Name;
            showDatePath = DiskCurveScaleInfo.UseDateFormatProperty.Name;
            dateSeparatorPath = DiskCurveScaleInfo.DateSeparatorProperty.Name;

            #endregion
        }
    }
}
