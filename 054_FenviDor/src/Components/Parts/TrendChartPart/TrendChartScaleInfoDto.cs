/*
 * Data contract for the look of a trend chart's axes and background. It covers background and
 * scale-area colors, X and Y scale marks, grids, labels and fonts, Y value ranges per channel, and
 * date and time formatting for the axis labels and the live scale. Unordered members form the
 * first block of the serialized sequence. Order 1 (date and time label settings plus Version)
 * follows, then Order 2 (live scale settings), with members sorted by name inside each block.
 * Members at their default value are not written.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// The contract name TrendChartScaleInfo, not the class name, is what appears in the serialized
    /// form.
    /// </summary>
    [DataContract(Name = "TrendChartScaleInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class TrendChartScaleInfoDto
    {
        #region 背景

        /// <summary>
        /// Each color string is paired with a separate flag member. A color can therefore be stored
        /// while its flag is false, and a false flag is simply omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsScaleAeraColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScaleAeraColor { get; set; }

        #endregion

        #region X轴

        [DataMember(EmitDefaultValue = false)]
        public bool IsScaleX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MainScaleBisectionX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MainScaleLengthX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScaleXColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsUseSubScaleX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int SubScaleBitsectionX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int SubScaleLengthX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsXShowGrid { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string XGridColor { get; set; }

        /// <summary>
        /// XGridWidth is a double whose default 0.0 is omitted; any other width, including a
        /// negative one, is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double XGridWidth { get; set; }

        /// <summary>
        /// An enum value of 0 here is omitted on write and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.DashStyleTypeDto XGridType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsUseFlagX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.FontInfoDto FontInfoX { get; set; }

        /// <summary>
        /// The X axis block has no minimum or maximum members; only the Y block below carries value
        /// ranges.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TrendChartXScaleValueTypeDto XScaleValueType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TrendChartTimeFormatDto TimeScaleFormat { get; set; }

        #endregion

        #region Y轴

        [DataMember(EmitDefaultValue = false)]
        public bool IsScaleY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MainScaleBisectionY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MainScaleLengthY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScaleYColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsUseSubScaleY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int SubScaleBitsectionY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int SubScaleLengthY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsYShowGrid { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string YGridColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double YGridWidth { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.DashStyleTypeDto YGridType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsUseFlagY { get; set; }

        /// <summary>
        /// Interge and Decimal are stored as separate ints, and each is omitted when 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Interge { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Decimal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.FontInfoDto FontInfoY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TrendChartYScaleValueTypeDto YScaleValueType { get; set; } 

        [DataMember(EmitDefaultValue = false)]
        public int ChannelValue { get; set; }

        /// <summary>
        /// Each channel limit is kept as a double value plus a NumberTypeDto member, for both
        /// maximum and minimum. A limit of 0.0 is omitted like any default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double ChannelMaxValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.NumberTypeDto ChannelMaxValueType { get; set; }  //通道X最大值类型

        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.DataTypeDto ChannelDataType { get; set; }  //通道每个标签的 数据类型

        [DataMember(EmitDefaultValue = false)]
        public double ChannelMinValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.NumberTypeDto ChannelMinValueType { get; set; }

        /// <summary>
        /// Minimum and Maximum are NumberInfoDto objects kept alongside the channel limits; a null
        /// one is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.NumberInfoDto Minimum { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.NumberInfoDto Maximum { get; set; }

        #endregion

        #region LiveTime

        /// <summary>
        /// Order 1 members are written after all unordered ones, sorted by name: DateFormat,
        /// DateSeparator, ShowDate, ShowTime, then Version.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public FenviDor.HMI.DateFormatTypeDto DateFormat { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public Parts.HelpToolsPart.DateSeparatorDto DateSeparator { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public bool ShowDate { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public bool ShowTime { get; set; }

        /// <summary>
        /// Version is written only when nonzero; a reader that finds no Version element sees 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        #endregion

        #region 实时刻度设置

        /// <summary>
        /// 是否显示实时队刻度
        /// </summary>
        [DataMember(EmitDefaultValue = false ,Order = 2)]
        public bool IsLive { get; set; }

        /// <summary>
        /// Order 2 comes last. By name its sequence is IsLive, LiveDateFormat, LiveDateSeparator,
        /// LiveFontInfo, LiveShowDate, LiveShowTime, LiveTimeFormat, which differs from the
        /// declaration order.
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public Models.HMI.FontInfoDto LiveFontInfo { get; set; }

        /// <summary>
        /// 实时显示设置-显示日期
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public bool LiveShowDate { get; set; }

        /// <summary>
        /// 刻度格式
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public FenviDor.HMI.DateFormatTypeDto LiveDateFormat { get; set; }

        /// <summary>
        /// 日期连接符
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public Parts.HelpToolsPart.DateSeparatorDto LiveDateSeparator { get; set; }

        /// <summary>
        /// 实时显示设置-显示时间
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public bool LiveShowTime { get; set; }

        /// <summary>
        /// 时间格式
        /// </summary>
        [DataMember(EmitDefaultValue = false,Order = 2)]
        public TrendChartTimeFormatDto LiveTimeFormat { get; set; }

        #endregion
    }
}
