/*
 * Builds, once per process, the dotted property-path strings that the rest of this partial static
 * class reads. Each path is made by joining the Name of each ...Property field with periods,
 * walking from a component's info object down to a leaf setting. The groups cover a plain scale, a
 * scale property object, bar, meter, sliding switch, trend chart, XY chart, data block and disk
 * curve parts. No values are read or written here. Only strings are produced, and nothing checks
 * that any of them resolves against a real object.
 */
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign.Designer;
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components;
using FenviDor.Components.Parts.SlidingPart;
using  FenviDor.Components.Parts.XYChartPart;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DiskCurvePart;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 单位标尺属性绑定器
    /// </summary>
    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// The static constructor runs once, before the first access to any static member of this
        /// class. If any property field it reads throws during that run, the type fails to
        /// initialize, and every later access to the class throws a TypeInitializationException.
        /// </summary>
        static ScaleParameterBinder()
        {
            // 标尺
            ScaleTypePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.ScaleTypeProperty.Name);
            // Every path in this block starts at ScaleInfo's NormalInfo segment. So each path is
            // resolved against a ScaleInfo instance, not against the ScaleNormalInfo it contains.
            ScalePositionTypePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.ScalePositionTypeProperty.Name);
            // These three line-style paths reach their leaf names through the closed generic
            // GraphicsDashStyleBase<ScaleGraphicsDashStyle>. The "{0}.{1}.{2}" format gives three
            // segments: NormalInfo, then LineStyle, then the colour, width or dash-style name.
            LineColorPath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.LineStyleProperty.Name, GraphicsDashStyleBase<ScaleGraphicsDashStyle>.LineColorProperty.Name);
            LineWidthPath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.LineStyleProperty.Name, GraphicsDashStyleBase<ScaleGraphicsDashStyle>.LineWidthProperty.Name);
            DashStylePath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.LineStyleProperty.Name, GraphicsDashStyleBase<ScaleGraphicsDashStyle>.LineDashStyleProperty.Name);
            // The start and end angles sit one level deeper, under the GraphicsAngle object held
            // by NormalInfo. That is why these two use three segments while most neighbours use
            // two.
            StartAnglePath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.GraphicsAngleProperty.Name, GraphicsAngle.StartAngleProperty.Name);
            EndAnglePath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.GraphicsAngleProperty.Name, GraphicsAngle.EndAngleProperty.Name);
            // Main-scale division count and length are direct children of NormalInfo. The field
            // names say Master while the targets say MainScale; each field still maps to exactly
            // one target named here.
            MasterScaleScoresPath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.MainScaleBisectionProperty.Name);
            MasterScaleLengthPath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.MainScaleLengthProperty.Name);
            DisplaySlaveScalePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.IsUseSubScaleProperty.Name);
            // The "2" suffix separates this field from SlaveScaleScoresPath, which the disk-curve
            // block assigns. Check which block sets a suffixed field before reusing it elsewhere.
            SlaveScaleScoresPath2 = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.SubScaleBitsectionProperty.Name);
            SlaveScaleLengthPath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.SubScaleLengthProperty.Name);
            DisplayAxisPath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.IsUseAxisProperty.Name);
            DisplayMarkPath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.IsUseFlagProperty.Name);
            // MarkIntegerLengthPath2 targets the property registered as Interge, used exactly as
            // spelled. The unsuffixed MarkIntegerLengthPath belongs to the data-block group.
            MarkIntegerLengthPath2 = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.IntergeProperty.Name);
            ScaleDecimalPath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.DecimalProperty.Name);
            MarkFontFamilyPath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.FontInfoProperty.Name, FontInfo.FontNameProperty.Name);
            MarkFontSizePath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.FontInfoProperty.Name, FontInfo.FontSizeProperty.Name);
            MarkFontColorPath = string.Format("{0}.{1}.{2}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.FontInfoProperty.Name, FontInfo.FontColorProperty.Name);
            // The maximum is split into two sibling paths: a constant value and a value-type
            // selector. The minimum below repeats the same pattern.
            MaxConstantValuePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.MaxConstantValueProperty.Name);
            MaxValueTypePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.MaxValueTypeProperty.Name);
            // MinValuePath2 holds the minimum constant-value path of the plain scale. The
            // unsuffixed MinValuePath is assigned in the data-block group.
            MinValuePath2 = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.MinConstantValueProperty.Name);
            MinValueTypePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.MinValueTypeProperty.Name);
            // Reverse is the last path in this group that is rooted at ScaleInfo.
            ReverseScalePath = string.Format("{0}.{1}", ScaleInfo.NormalInfoProperty.Name, ScaleNormalInfo.IsReverseProperty.Name);

            // 标尺属性
            PropertyScalePositionTypePath = ScalePropertyInfo.ScalePositionTypeProperty.Name;
            // Paths in this group start directly at ScalePropertyInfo's own properties, with no
            // NormalInfo prefix. So they resolve against a ScalePropertyInfo instance. The
            // single-name entries are the bare Name with no format call.
            PropertyLineColorPath = string.Format("{0}.{1}", ScalePropertyInfo.LineStyleProperty.Name, GraphicsDashStyleBase<ScaleGraphicsDashStyle>.LineColorProperty.Name);
            PropertyLineWidthPath = string.Format("{0}.{1}", ScalePropertyInfo.LineStyleProperty.Name, GraphicsDashStyleBase<ScaleGraphicsDashStyle>.LineWidthProperty.Name);
            PropertyLineDashStylePath = string.Format("{0}.{1}", ScalePropertyInfo.LineStyleProperty.Name, GraphicsDashStyleBase<ScaleGraphicsDashStyle>.LineDashStyleProperty.Name);
            // The main and sub scale settings here are single-segment names, unlike the
            // two-segment equivalents in the ScaleInfo group above.
            PropertyMainScalePartsPath = ScalePropertyInfo.MainScalePartsProperty.Name;
            PropertyMainScaleLengthPath = ScalePropertyInfo.MainScaleLengthProperty.Name;
            PropertyIsUseSubScalePath = ScalePropertyInfo.IsUseSubScaleProperty.Name;
            PropertySubScalePartsPath = ScalePropertyInfo.SubScalePartsProperty.Name;
            PropertySubScaleLengthPath = ScalePropertyInfo.SubScaleLengthProperty.Name;
            PropertyIsUseAxisPath = ScalePropertyInfo.IsUseAxisProperty.Name;
            PropertyIsUseFlagPath = ScalePropertyInfo.IsUseFlagProperty.Name;
            PropertyIntegerPath = ScalePropertyInfo.IntergeProperty.Name;
            PropertyDecimalPath = ScalePropertyInfo.DecimalProperty.Name;
            // Font settings nest one level under FontInfo. This gives two segments relative to
            // ScalePropertyInfo, against three in the ScaleInfo group.
            PropertyFontNamePath = string.Format("{0}.{1}", ScalePropertyInfo.FontInfoProperty.Name, FontInfo.FontNameProperty.Name);
            PropertyFontSizePath = string.Format("{0}.{1}", ScalePropertyInfo.FontInfoProperty.Name, FontInfo.FontSizeProperty.Name);
            PropertyFontColorPath = string.Format("{0}.{1}", ScalePropertyInfo.FontInfoProperty.Name, FontInfo.FontColorProperty.Name);
            // Reverse ends the ScalePropertyInfo group.
            PropertyIsReversePath = ScalePropertyInfo.IsReverseProperty.Name;

            // 棒图
            BarShapePath = string.Format("{0}.{1}", BarInfo.GenericProperty.Name, BarGenericInfo.BarShapeProperty.Name);
            // Bar paths start at BarInfo's Generic segment. The read-address data type goes two
            // levels down, through the ReadAddress object's AddressInfo data-type property.
            BarReadAddressDataTypePath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.ReadAddressProperty.Name, AddressInfo.DataTypeProperty.Name);
            BarClavateDirectionPath = string.Format("{0}.{1}", BarInfo.GenericProperty.Name, BarGenericInfo.ClavateDirectionProperty.Name);
            // Bar angles pass through a BarSecterAngle object, not GraphicsAngle. The segment
            // names come from BarSecterAngle's own property fields.
            BarStartAnglePath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.AngleProperty.Name, BarSecterAngle.StartAngleProperty.Name);
            BarEndAnglePath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.AngleProperty.Name, BarSecterAngle.EndAngleProperty.Name);
            // Each bound gets two paths through the same NumberInfo object: its Constant and its
            // Type. The property names Maximun and Minimun are used exactly as registered.
            BarMaximumConstantPath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.MaximunProperty.Name, NumberInfo.ConstantProperty.Name);
            BarMaximumTypePath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.MaximunProperty.Name, NumberInfo.TypeProperty.Name);
            // The minimum pair mirrors the maximum pair, with only the middle segment changed.
            BarMinimumConstantPath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.MinimunProperty.Name, NumberInfo.ConstantProperty.Name);
            BarMinimumTypePath = string.Format("{0}.{1}.{2}", BarInfo.GenericProperty.Name, BarGenericInfo.MinimunProperty.Name, NumberInfo.TypeProperty.Name);

            // 仪表
            MeterReadAddressDataTypePath = string.Format("{0}.{1}.{2}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.ReadAddressProperty.Name, AddressInfo.DataTypeProperty.Name);
            // Meter paths start at MeterInfo's MeterNormalInfo segment. Apart from the
            // read-address data type, they stay two segments deep.
            MeterStartingAnglePath = string.Format("{0}.{1}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.StartingAngleProperty.Name);
            MeterEndAnglePath = string.Format("{0}.{1}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.EndAngleProperty.Name);
            // The meter keeps its constant and non-constant max and min as separate direct
            // properties, not nested under a NumberInfo object. So these paths have two segments
            // where the bar and sliding ones have three.
            MeterMaxConstantValuePath = string.Format("{0}.{1}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.MaxConstantValueProperty.Name);
            MeterMaxValuePath = string.Format("{0}.{1}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.MaxValueProperty.Name);
            MeterMinConstantValuePath = string.Format("{0}.{1}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.MinConstantValueProperty.Name);
            MeterMinValuePath = string.Format("{0}.{1}", MeterInfo.MeterNormalInfoProperty.Name, MeterNormalInfo.MinValueProperty.Name);

            // 滑动开关
            SlidingReadAddressDataTypePath = string.Format("{0}.{1}.{2}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.ReadAddressProperty.Name, AddressInfo.DataTypeProperty.Name);
            // Sliding-switch paths start at SlidingInfo's SlidingGenera segment, used as spelled.
            SlidingTypePath = string.Format("{0}.{1}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.TypeProperty.Name);
            SlidingDirectionPath = string.Format("{0}.{1}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.SlidingDirectionProperty.Name);
            // Unlike the bar and scale angles, the sliding start and end angles are direct
            // properties of SlidingGeneraInfo. That makes these paths two segments long.
            SlidingStartAnglePath = string.Format("{0}.{1}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.StartAngleProperty.Name);
            SlidingEndAnglePath = string.Format("{0}.{1}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.EndAngleProperty.Name);
            // As with the bar, each sliding bound is split into Constant and Type paths through
            // NumberInfo.
            SlidingMaximumConstantPath = string.Format("{0}.{1}.{2}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.MaximunProperty.Name, NumberInfo.ConstantProperty.Name);
            SlidingMaximumTypePath = string.Format("{0}.{1}.{2}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.MaximunProperty.Name, NumberInfo.TypeProperty.Name);
            SlidingMinimumConstantPath = string.Format("{0}.{1}.{2}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.MinimunProperty.Name, NumberInfo.ConstantProperty.Name);
            SlidingMinimumTypePath = string.Format("{0}.{1}.{2}", SlidingInfo.SlidingGeneraProperty.Name, SlidingGeneraInfo.MinimunProperty.Name, NumberInfo.TypeProperty.Name);

            // 趋势图
            TrendChartDirectionPath = string.Format("{0}.{1}", TrendChartInfo.TrendChartNormalInfoProperty.Name, TrendChartNormalInfo.DirectionProperty.Name);
            // From here most trend paths are bare names on TrendChartScaleInfo. Only the direction
            // above and the max-samples path below start at TrendChartInfo, so the two kinds
            // resolve against different objects.
            TrendScaleXColorPath = TrendChartScaleInfo.ScaleXColorProperty.Name;
            TrendScaleYColorPath = TrendChartScaleInfo.ScaleYColorProperty.Name;
            TrendMainScaleBisectionXPath = TrendChartScaleInfo.MainScaleBisectionXProperty.Name;
            TrendMainScaleBisectionYPath = TrendChartScaleInfo.MainScaleBisectionYProperty.Name;
            TrendMainScaleLengthXPath = TrendChartScaleInfo.MainScaleLengthXProperty.Name;
            TrendMainScaleLengthYPath = TrendChartScaleInfo.MainScaleLengthYProperty.Name;
            TrendIsUseSubScaleXPath = TrendChartScaleInfo.IsUseSubScaleXProperty.Name;
            TrendIsUseSubScaleYPath = TrendChartScaleInfo.IsUseSubScaleYProperty.Name;
            TrendSubScaleBitsectionXPath = TrendChartScaleInfo.SubScaleBitsectionXProperty.Name;
            TrendSubScaleBitsectionYPath = TrendChartScaleInfo.SubScaleBitsectionYProperty.Name;
            TrendSubScaleLengthXPath = TrendChartScaleInfo.SubScaleLengthXProperty.Name;
            TrendSubScaleLengthYPath = TrendChartScaleInfo.SubScaleLengthYProperty.Name;
            TrendIsUseFlagXPath = TrendChartScaleInfo.IsUseFlagXProperty.Name;
            TrendIsUseFlagYPath = TrendChartScaleInfo.IsUseFlagYProperty.Name;
            // TrendIntegerPath and TrendDecimalPath are shared by both axes. There is no X/Y pair
            // for digit counts in this group.
            TrendIntegerPath = TrendChartScaleInfo.IntergeProperty.Name;
            TrendDecimalPath = TrendChartScaleInfo.DecimalProperty.Name;
            // Font paths come in X/Y pairs, each going through its own FontInfoX or FontInfoY
            // object before the font leaf name.
            TrendFontNameXPath = string.Format("{0}.{1}", TrendChartScaleInfo.FontInfoXProperty.Name, FontInfo.FontNameProperty.Name);
            TrendFontNameYPath = string.Format("{0}.{1}", TrendChartScaleInfo.FontInfoYProperty.Name, FontInfo.FontNameProperty.Name);
            TrendFontSizeXPath = string.Format("{0}.{1}", TrendChartScaleInfo.FontInfoXProperty.Name, FontInfo.FontSizeProperty.Name);
            TrendFontSizeYPath = string.Format("{0}.{1}", TrendChartScaleInfo.FontInfoYProperty.Name, FontInfo.FontSizeProperty.Name);
            TrendFontColorXPath = string.Format("{0}.{1}", TrendChartScaleInfo.FontInfoXProperty.Name, FontInfo.FontColorProperty.Name);
            TrendFontColorYPath = string.Format("{0}.{1}", TrendChartScaleInfo.FontInfoYProperty.Name, FontInfo.FontColorProperty.Name);
            // The max-samples path goes back to the TrendChartInfo root through
            // TrendChartNormalInfo. It is not resolvable against a TrendChartScaleInfo.
            TrendChartMaxSamplesPath = string.Format("{0}.{1}", TrendChartInfo.TrendChartNormalInfoProperty.Name, TrendChartNormalInfo.MaxSamplesProperty.Name);
            // These entries describe the Y value range. The channel max and min values and their
            // types are bare names, while the Maximum and Minimum constants and types nest under
            // NumberInfo.
            TrendYScaleValueTypePath = TrendChartScaleInfo.YScaleValueTypeProperty.Name;
            TrendChannelMaxValuePath = TrendChartScaleInfo.ChannelMaxValueProperty.Name;
            // The "{0}.{1}" here gives Maximum followed by NumberInfo's Constant name. The Type
            // variant two lines below differs only in the last segment.
            TrendMaximumConstantPath = string.Format("{0}.{1}", TrendChartScaleInfo.MaximumProperty.Name, NumberInfo.ConstantProperty.Name);
            TrendChannelMaxValueTypePath = TrendChartScaleInfo.ChannelMaxValueTypeProperty.Name;
            TrendMaximumTypePath = string.Format("{0}.{1}", TrendChartScaleInfo.MaximumProperty.Name, NumberInfo.TypeProperty.Name);
            TrendChannelDataTypePath = TrendChartScaleInfo.ChannelDataTypeProperty.Name;
            TrendChannelMinValuePath = TrendChartScaleInfo.ChannelMinValueProperty.Name;
            TrendMinimumConstantPath = string.Format("{0}.{1}", TrendChartScaleInfo.MinimumProperty.Name, NumberInfo.ConstantProperty.Name);
            TrendChannelMinValueTypePath = TrendChartScaleInfo.ChannelMinValueTypeProperty.Name;
            TrendMinimumTypePath = string.Format("{0}.{1}", TrendChartScaleInfo.MinimumProperty.Name, NumberInfo.TypeProperty.Name);
            // Grid visibility and colour are separate X and Y properties directly on
            // TrendChartScaleInfo.
            TrendIsXShowGridPath = TrendChartScaleInfo.IsXShowGridProperty.Name;
            TrendIsYShowGridPath = TrendChartScaleInfo.IsYShowGridProperty.Name;
            TrendXGridColorPath = TrendChartScaleInfo.XGridColorProperty.Name;
            TrendYGridColorPath = TrendChartScaleInfo.YGridColorProperty.Name;
            // These time and date display settings exist only once, with no Y counterpart.
            TrendXScaleValueTypePath = TrendChartScaleInfo.XScaleValueTypeProperty.Name;
            TrendTimeScaleFormatPath = TrendChartScaleInfo.TimeScaleFormatProperty.Name;
            TrendShowTimePath = TrendChartScaleInfo.ShowTimeProperty.Name;
            TrendShowDatePath = TrendChartScaleInfo.ShowDateProperty.Name;
            // DateFormatPorperty is read exactly as the field is spelled.
            TrendDateFormatPath = TrendChartScaleInfo.DateFormatPorperty.Name;
            TrendDateSeparatorPath = TrendChartScaleInfo.DateSeparatorProperty.Name;

            // XY曲线
            XLineColorPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ScaleColorProperty.Name);
            // Every XY-chart path has an X and a Y twin. The two differ only in the first segment,
            // XAxisSetting or YAxisSetting, and both then name the same ScaleSettingInfo property.
            YLineColorPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ScaleColorProperty.Name);
            MasterScoresXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.MainScaleDivNumberProperty.Name);
            MasterScoresYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.MainScaleDivNumberProperty.Name);
            MasterScaleLengthXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.MainScaleLengthProperty.Name);
            MasterScaleLengthYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.MainScaleLengthProperty.Name);
            // The Display and Slave fields map to ScaleSettingInfo's UseSecScale,
            // SecScaleDivNumber and SecScaleLength properties.
            DisplaySlaveScaleXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.UseSecScaleProperty.Name);
            DisplaySlaveScaleYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.UseSecScaleProperty.Name);
            SlaveScoresXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.SecScaleDivNumberProperty.Name);
            SlaveScoresYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.SecScaleDivNumberProperty.Name);
            SlaveScaleLengthXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.SecScaleLengthProperty.Name);
            SlaveScaleLengthYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.SecScaleLengthProperty.Name);
            DisplayMarkXPath2 = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.UseMarkProperty.Name);
            DisplayMarkYPath2 = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.UseMarkProperty.Name);
            // Integer and decimal digit counts are per axis here, unlike the trend chart's single
            // shared pair.
            MarkIntegerLengthXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.IntergerDigitsProperty.Name);
            MarkIntegerLengthYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.IntergerDigitsProperty.Name);
            MarkDecimalLengthXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.DecimalDigitsProperty.Name);
            MarkDecimalLengthYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.DecimalDigitsProperty.Name);
            // MarkFontFamilyYPath2 carries a suffix while its X twin does not. The unsuffixed
            // MarkFontFamilyYPath is assigned in the disk-curve group.
            MarkFontFamilyXPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.FontProperty.Name, FontInfo.FontNameProperty.Name);
            MarkFontFamilyYPath2 = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.FontProperty.Name, FontInfo.FontNameProperty.Name);
            MarkFontSizeXPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.FontProperty.Name, FontInfo.FontSizeProperty.Name);
            MarkFontSizeYPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.FontProperty.Name, FontInfo.FontSizeProperty.Name);
            MarkFontColorXPath2 = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.FontProperty.Name, FontInfo.FontColorProperty.Name);
            MarkFontColorYPath2 = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.FontProperty.Name, FontInfo.FontColorProperty.Name);
            // The field names in this run do not reveal their targets. SharedBinding holds
            // ValueSettingMode, ExtraBinding holds ChannelMaxValue, and SetBinding holds
            // CurrentMaximum's Constant.
            SharedBindingXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ValueSettingModeProperty.Name);
            SharedBindingYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ValueSettingModeProperty.Name);
            ExtraBindingXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ChannelMaxValueProperty.Name);
            ExtraBindingYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ChannelMaxValueProperty.Name);
            SetBindingXPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.CurrentMaximumProperty.Name, NumberInfo.ConstantProperty.Name);
            SetBindingYPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.CurrentMaximumProperty.Name, NumberInfo.ConstantProperty.Name);
            // AuxBinding holds ChannelMaxValueType. MaxValueSource holds CurrentMaximum's Type, a
            // three-segment path through NumberInfo.
            AuxBindingXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ChannelMaxValueTypeProperty.Name);
            AuxBindingYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ChannelMaxValueTypeProperty.Name);
            MaxValueSourceXPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.CurrentMaximumProperty.Name, NumberInfo.TypeProperty.Name);
            MaxValueSourceYPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.CurrentMaximumProperty.Name, NumberInfo.TypeProperty.Name);
            // IsFloat holds the ChannelDataType path. The type of the property it names is not
            // fixed here.
            IsFloatXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ChannelDataTypeProperty.Name);
            IsFloatYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ChannelDataTypeProperty.Name);
            // The minimum side repeats the maximum layout. TrailingBinding holds ChannelMinValue,
            // and SecondaryBinding holds CurrentMinimum's Constant.
            TrailingBindingXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ChannelMinValueProperty.Name);
            TrailingBindingYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ChannelMinValueProperty.Name);
            SecondaryBindingXPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.CurrentMinimumProperty.Name, NumberInfo.ConstantProperty.Name);
            SecondaryBindingYPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.CurrentMinimumProperty.Name, NumberInfo.ConstantProperty.Name);
            // GroupBinding holds ChannelMinValueType. ItemBinding holds CurrentMinimum's Type.
            GroupBindingXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.ChannelMinValueTypeProperty.Name);
            GroupBindingYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.ChannelMinValueTypeProperty.Name);
            ItemBindingXPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.CurrentMinimumProperty.Name, NumberInfo.TypeProperty.Name);
            ItemBindingYPath = string.Format("{0}.{1}.{2}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.CurrentMinimumProperty.Name, NumberInfo.TypeProperty.Name);
            // Grid visibility uses UseGrid, and grid colour uses the LineColor property of each
            // axis setting.
            ShowGridXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.UseGridProperty.Name);
            ShowGridYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.UseGridProperty.Name);
            GridColorXPath = string.Format("{0}.{1}", XYChartScaleInfo.XAxisSettingProperty.Name, ScaleSettingInfo.LineColorProperty.Name);
            GridColorYPath = string.Format("{0}.{1}", XYChartScaleInfo.YAxisSettingProperty.Name, ScaleSettingInfo.LineColorProperty.Name);

            // 数据块
            DataBlockDirectionPath = string.Format("{0}.{1}", DataBlockInfo.DataBlockNormalInfoProperty.Name, DataBlockNormalInfo.DirectionProperty.Name);
            // Apart from the direction above and the samples count below, data-block paths are
            // bare names on DataBlockScaleInfo. The Horizontal and Vertical fields map to its X
            // and Y properties.
            HorizontalLineColorPath = DataBlockScaleInfo.XAxisColorProperty.Name;
            VerticalLineColorPath = DataBlockScaleInfo.YAxisColorProperty.Name;
            HorizontalMasterScoresPath = DataBlockScaleInfo.XMainScaleBisectionProperty.Name;
            VerticalMasterScoresPath = DataBlockScaleInfo.YMainScaleBisectionProperty.Name;
            HorizontalMasterLengthPath = DataBlockScaleInfo.XMainScaleLengthProperty.Name;
            VerticalMasterLengthPath = DataBlockScaleInfo.YMainScaleLengthProperty.Name;
            // IsXAxisSubScale and IsYAxisSubScale are assigned to the Horizontal and Vertical
            // slave-scale fields.
            HorizontalSlaveScalePath = DataBlockScaleInfo.IsXAxisSubScaleProperty.Name;
            VerticalSlaveScalePath = DataBlockScaleInfo.IsYAxisSubScaleProperty.Name;
            HorizontalSlaveScoresPath = DataBlockScaleInfo.XSubScaleBisectionProperty.Name;
            VerticalSlaveScoresPath = DataBlockScaleInfo.YSubScaleBisectionProperty.Name;
            HorizontalSlaveLengthPath = DataBlockScaleInfo.XSubScaleLengthProperty.Name;
            VerticalSlaveLengthPath = DataBlockScaleInfo.YSubScaleLengthProperty.Name;
            HorizontalDisplayMarkPath = DataBlockScaleInfo.IsXMarkProperty.Name;
            VerticalDisplayMarkPath = DataBlockScaleInfo.IsYMarkProperty.Name;
            // Only the Y integer and decimal properties get a path here. No X digit path is built
            // for the data block.
            MarkIntegerLengthPath = DataBlockScaleInfo.YIntegerProperty.Name;
            MarkDecimalLengthPath2 = DataBlockScaleInfo.YDecimalProperty.Name;
            // Mark font paths nest under XFontInfo or YFontInfo and then the FontInfo leaf name.
            HorizontalMarkFontFamilyPath = string.Format("{0}.{1}", DataBlockScaleInfo.XFontInfoProperty.Name, FontInfo.FontNameProperty.Name);
            VerticalMarkFontFamilyPath = string.Format("{0}.{1}", DataBlockScaleInfo.YFontInfoProperty.Name, FontInfo.FontNameProperty.Name);
            HorizontalMarkFontSizePath = string.Format("{0}.{1}", DataBlockScaleInfo.XFontInfoProperty.Name, FontInfo.FontSizeProperty.Name);
            VerticalMarkFontSizePath = string.Format("{0}.{1}", DataBlockScaleInfo.YFontInfoProperty.Name, FontInfo.FontSizeProperty.Name);
            HorizontalMarkFontColorPath = string.Format("{0}.{1}", DataBlockScaleInfo.XFontInfoProperty.Name, FontInfo.FontColorProperty.Name);
            VerticalMarkFontColorPath = string.Format("{0}.{1}", DataBlockScaleInfo.YFontInfoProperty.Name, FontInfo.FontColorProperty.Name);
            // TrendMaxSamplesPath, despite its prefix, is rooted at DataBlockInfo and names the
            // data block's SamplesCount.
            TrendMaxSamplesPath = string.Format("{0}.{1}", DataBlockInfo.DataBlockNormalInfoProperty.Name, DataBlockNormalInfo.SamplesCountProperty.Name);
            // ScaleValuePath holds MinMaxType, and MaxValuePath holds ChannelMaxValue.
            ScaleValuePath = DataBlockScaleInfo.MinMaxTypeProperty.Name;
            MaxValuePath = DataBlockScaleInfo.ChannelMaxValueProperty.Name;
            // RangeSourcePath holds Maximum's Constant, while ValueTypeSourcePath holds
            // ChannelMaxValueType.
            RangeSourcePath = string.Format("{0}.{1}", DataBlockScaleInfo.MaximumProperty.Name, NumberInfo.ConstantProperty.Name);
            ValueTypeSourcePath = DataBlockScaleInfo.ChannelMaxValueTypeProperty.Name;
            MinValuePath = string.Format("{0}.{1}", DataBlockScaleInfo.MaximumProperty.Name, NumberInfo.TypeProperty.Name);
            // IsFloatDataTypePath holds ChannelDataType, and MultiBindingValuePath holds
            // ChannelMinValue.
            IsFloatDataTypePath = DataBlockScaleInfo.ChannelDataTypeProperty.Name;
            MultiBindingValuePath = DataBlockScaleInfo.ChannelMinValueProperty.Name;
            // ExtraScalePath holds Minimum's Constant, ValueTypePath holds ChannelMinValueType,
            // and DataBlockMinimumTypePath holds Minimum's Type.
            ExtraScalePath = string.Format("{0}.{1}", DataBlockScaleInfo.MinimumProperty.Name, NumberInfo.ConstantProperty.Name);
            ValueTypePath = DataBlockScaleInfo.ChannelMinValueTypeProperty.Name;
            DataBlockMinimumTypePath = string.Format("{0}.{1}", DataBlockScaleInfo.MinimumProperty.Name, NumberInfo.TypeProperty.Name);
            // The grid-visibility properties are registered as IsXShowGird and IsYShowGird and are
            // read as spelled.
            HorizontalShowGridPath = DataBlockScaleInfo.IsXShowGirdProperty.Name;
            VerticalShowGridPath = DataBlockScaleInfo.IsYShowGirdProperty.Name;
            HorizontalGridColorPath = DataBlockScaleInfo.XGridColorProperty.Name;
            VerticalGridColorPath = DataBlockScaleInfo.YGridColorProperty.Name;

            // 圆盘曲线
            DiskStartPositionTypePath = string.Format("{0}.{1}", DiskCurveInfo.NormalInfoProperty.Name, DiskCurveNormalInfo.StartPositionTypeProperty.Name);
            // Apart from the start-position path above, disk-curve paths are bare names on
            // DiskCurveScaleInfo. Here X means the time scale and Y the value scale.
            DiskTimeScaleColorPath = DiskCurveScaleInfo.TimeScaleColorProperty.Name;
            LineColorYPath = DiskCurveScaleInfo.ScaleYColorProperty.Name;
            DiskMainScaleBisectionYPath = DiskCurveScaleInfo.MainScaleBisectionYProperty.Name;
            DisplaySlaveScalePath2 = DiskCurveScaleInfo.IsUseSubScaleYProperty.Name;
            SlaveScaleScoresPath = DiskCurveScaleInfo.SubScaleBitsectionYProperty.Name;
            // DisplayMarkXPath and DisplayMarkYPath map to IsUseFlagX and IsUseFlagY. The suffixed
            // DisplayMarkXPath2 belongs to the XY-chart group.
            DisplayMarkXPath = DiskCurveScaleInfo.IsUseFlagXProperty.Name;
            DisplayMarkYPath = DiskCurveScaleInfo.IsUseFlagYProperty.Name;
            DiskIntegerPath = DiskCurveScaleInfo.IntergeProperty.Name;
            MarkDecimalLengthPath = DiskCurveScaleInfo.DecimalProperty.Name;
            // The X font paths go through FontInfoTime, not FontInfoX. The size path for Y is
            // named DiskFontSizeYPath rather than following the Mark pattern.
            MarkFontFamilyXPath2 = string.Format("{0}.{1}", DiskCurveScaleInfo.FontInfoTimeProperty.Name, FontInfo.FontNameProperty.Name);
            MarkFontFamilyYPath = string.Format("{0}.{1}", DiskCurveScaleInfo.FontInfoYProperty.Name, FontInfo.FontNameProperty.Name);
            MarkFontSizeXPath2 = string.Format("{0}.{1}", DiskCurveScaleInfo.FontInfoTimeProperty.Name, FontInfo.FontSizeProperty.Name);
            DiskFontSizeYPath = string.Format("{0}.{1}", DiskCurveScaleInfo.FontInfoYProperty.Name, FontInfo.FontSizeProperty.Name);
            MarkFontColorXPath = string.Format("{0}.{1}", DiskCurveScaleInfo.FontInfoTimeProperty.Name, FontInfo.FontColorProperty.Name);
            MarkFontColorYPath = string.Format("{0}.{1}", DiskCurveScaleInfo.FontInfoYProperty.Name, FontInfo.FontColorProperty.Name);
            // ShowGridPath holds only the Y grid flag, and GridColorSecondaryPath holds
            // YGridColor.
            ShowGridPath = DiskCurveScaleInfo.IsYShowGridProperty.Name;
            GridColorSecondaryPath = DiskCurveScaleInfo.YGridColorProperty.Name;
            // GridColorPrimaryPath holds ScaleTimeColor. This is a separate property from the
            // TimeScaleColor used by DiskTimeScaleColorPath.
            GridColorPrimaryPath = DiskCurveScaleInfo.ScaleTimeColorProperty.Name;
            TimeLabelFormatPath = DiskCurveScaleInfo.TimeFormatProperty.Name;
            // DisplayAxisXPath holds UseTimeScale and DisplayAxisYPath holds IsScaleY. These names
            // do not follow the same pattern as their targets.
            DisplayAxisXPath = DiskCurveScaleInfo.UseTimeScaleProperty.Name;
            DisplayAxisYPath = DiskCurveScaleInfo.IsScaleYProperty.Name;
            DateLabelFormatPath = DiskCurveScaleInfo.DateFormatTypeProperty.Name;
            // MasterScaleLengthPath2 holds TimeMainScale. The unsuffixed MasterScaleLengthPath
            // belongs to the plain-scale group.
            MasterScaleLengthPath2 = DiskCurveScaleInfo.TimeMainScaleProperty.Name;
            DiskSubScaleBitsectionXPath = DiskCurveScaleInfo.SubScaleBitsectionXProperty.Name;
            // ShowDatePath and DateSeparatorPath are the disk-curve equivalents of the trend
            // chart's Trend-prefixed date paths. They name DiskCurveScaleInfo properties.
            ShowDatePath = DiskCurveScaleInfo.UseDateFormatProperty.Name;
            DateSeparatorPath = DiskCurveScaleInfo.DateSeparatorProperty.Name;
        }
    }
}
