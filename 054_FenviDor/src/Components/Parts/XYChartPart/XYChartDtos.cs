/*
 * Serializable contracts describe an XY chart component. XYChartInfoDto combines display settings,
 * a normal-info object with pause, clear and cursor controls, a channel-info object holding the
 * list of per-channel settings, and a scale-info object with one ScaleSettingInfoDto per axis.
 * Each channel pairs an X address with an optional Y address and keeps its own dot and line style
 * and axis limits, while each axis setting keeps tick, grid, label and range values. Every member
 * uses EmitDefaultValue=false, so zero, false, null and default enum values are omitted and read
 * back as defaults. XYChartInfoDto and XYChartScaleInfoDto each also carry a Version written last
 * through Order=1.
 */
namespace FenviDor.Components.Parts.XYChartPart
{
    /// <summary>
    /// チャネル設定情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ChannelSettingInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class ChannelSettingInfoDto
    {
        
        /// <summary>
        /// チャネル番号
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelNumber", EmitDefaultValue=false)]
        public int ChannelNumber
        {
            // Channel 0 serializes with no ChannelNumber element and still reads back as 0. The
            // number is not checked against the item's position in ChannelSettingInfos.
            get;
            set;
        }
        
        /// <summary>
        /// X座標アドレス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="XAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto XAddress
        {
            // A null XAddress is omitted, so a channel read from data without that element ends up
            // with a null XAddress rather than an empty address object.
            get;
            set;
        }
        
        /// <summary>
        /// Y座標アドレスを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseYAddress", EmitDefaultValue=false)]
        public bool UseYAddress
        {
            get;
            set;
        }
        
        /// <summary>
        /// Y座標アドレス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="YAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto YAddress
        {
            // YAddress is stored whether or not UseYAddress is true; the flag and the address are
            // independent in the data.
            get;
            set;
        }
        
        /// <summary>
        /// チャネルデータ型
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DataType", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.DataTypeDto DataType
        {
            // The zero member of the data type enum is not written, and a missing DataType element
            // reads back as that zero member.
            get;
            set;
        }
        
        /// <summary>
        /// チャネル名称
        /// </summary>
        /// <remarks>
        /// チャネル名称
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="Remark", EmitDefaultValue=false)]
        public string Remark
        {
            // The member is written under the contract name Remark. Renaming the C# property keeps
            // that name, while changing the Name string would stop earlier data from being read
            // into it.
            get;
            set;
        }
        
        /// <summary>
        /// ドットマークを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseDotMark", EmitDefaultValue=false)]
        public bool UseDotMark
        {
            get;
            set;
        }
        
        /// <summary>
        /// ドット色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DotColor", EmitDefaultValue=false)]
        public string DotColor
        {
            // Colors are held as strings with no format check in this type, so any text
            // round-trips unchanged and a null color is omitted.
            get;
            set;
        }
        
        /// <summary>
        /// ドットサイズ
        /// </summary>
        /// <remarks>
        /// ドットサイズ指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DotSize", EmitDefaultValue=false)]
        public double DotSize
        {
            // DotSize is a double. A size of 0.0 writes no element, and negative or NaN sizes are
            // not rejected here; LineWidth below works the same way.
            get;
            set;
        }
        
        /// <summary>
        /// ドットタイプ
        /// </summary>
        /// <remarks>
        /// ドットタイプを指定。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DotType", EmitDefaultValue=false)]
        public FenviDor.GraphicsDesigner.Presentation.Shapes.PointTypeDto DotType
        {
            // An enum at its zero member is omitted here, as it is for LineDashStyle below, so a
            // missing element reads back as that zero member.
            get;
            set;
        }
        
        /// <summary>
        /// 線描画を使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseDrawLine", EmitDefaultValue=false)]
        public bool UseDrawLine
        {
            // UseDotMark and UseDrawLine are independent. A channel can store both as false and
            // still keep its colors, sizes and styles.
            get;
            set;
        }
        
        /// <summary>
        /// 線色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LineColor", EmitDefaultValue=false)]
        public string LineColor
        {
            get;
            set;
        }
        
        /// <summary>
        /// 線描画幅
        /// </summary>
        /// <remarks>
        /// 線の太さを指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LineWidth", EmitDefaultValue=false)]
        public double LineWidth
        {
            get;
            set;
        }
        
        /// <summary>
        /// 線描画点線タイプ
        /// </summary>
        /// <remarks>
        /// 線描画タイプを指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LineDashStyle", EmitDefaultValue=false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.DashStyleTypeDto LineDashStyle
        {
            get;
            set;
        }
        
        /// <summary>
        /// X軸値をそのまま表示
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseXProjection", EmitDefaultValue=false)]
        public bool UseXProjection
        {
            // A projection flag set to false is omitted. The X and Y limit objects below are kept
            // whatever these flags hold.
            get;
            set;
        }
        
        /// <summary>
        /// Y軸値をそのまま表示
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseYProjection", EmitDefaultValue=false)]
        public bool UseYProjection
        {
            get;
            set;
        }
        
        /// <summary>
        /// X軸最小値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="XMinimum", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberInfoDto XMinimum
        {
            // The limits are NumberInfoDto objects rather than numbers, so a limit never assigned
            // is null, not 0. Nothing here checks that a minimum is below its maximum, so a
            // minimum of 100 with a maximum of 10 round-trips unchanged.
            get;
            set;
        }
        
        /// <summary>
        /// X軸最大値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="XMaximum", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberInfoDto XMaximum
        {
            get;
            set;
        }
        
        /// <summary>
        /// Y軸最小値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="YMinimum", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberInfoDto YMinimum
        {
            get;
            set;
        }
        
        /// <summary>
        /// Y軸最大値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="YMaximum", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberInfoDto YMaximum
        {
            get;
            set;
        }
        
        /// <summary>
        /// Members are written in ordinal name order: ChannelNumber, DataType, DotColor, DotSize,
        /// DotType, LineColor, LineDashStyle, LineWidth, Remark, UseDotMark, UseDrawLine,
        /// UseXProjection, UseYAddress, UseYProjection, XAddress, XMaximum, XMinimum, YAddress,
        /// YMaximum, YMinimum.
        /// </summary>
        public ChannelSettingInfoDto()
        {
        }
    }
    
    /// <summary>
    /// チャネル設定情報一覧
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ChannelSettingInfos", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class ChannelSettingInfosDto
    {
        /// <summary>
        /// This type has no data members and writes an element with no content. Channel lists
        /// travel in the ChannelSettingInfos list of XYChartChannelInfoDto.
        /// </summary>
        public ChannelSettingInfosDto()
        {
        }
    }
    
    /// <summary>
    /// 目盛り設定情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ScaleSettingInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class ScaleSettingInfoDto
    {
        
        /// <summary>
        /// 目盛り設定を使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseSetting", EmitDefaultValue=false)]
        public bool UseSetting
        {
            // UseSetting set to false is omitted, while the other axis values in this object are
            // still written whenever they differ from their defaults.
            get;
            set;
        }
        
        /// <summary>
        /// 主目盛り分割数
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="MainScaleDivNumber", EmitDefaultValue=false)]
        public double MainScaleDivNumber
        {
            // Division counts are doubles, so a fractional value such as 2.5 is stored as given. A
            // count of 0 is omitted and reads back as 0.
            get;
            set;
        }
        
        /// <summary>
        /// 主目盛り長さ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="MainScaleLength", EmitDefaultValue=false)]
        public double MainScaleLength
        {
            get;
            set;
        }
        
        /// <summary>
        /// 副目盛り分割数
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="SecScaleDivNumber", EmitDefaultValue=false)]
        public double SecScaleDivNumber
        {
            // SecScaleDivNumber and SecScaleLength are kept even while UseSecScale is false,
            // because nothing here links them to that flag.
            get;
            set;
        }
        
        /// <summary>
        /// 副目盛り長さ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="SecScaleLength", EmitDefaultValue=false)]
        public double SecScaleLength
        {
            get;
            set;
        }
        
        /// <summary>
        /// 目盛り色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ScaleColor", EmitDefaultValue=false)]
        public string ScaleColor
        {
            get;
            set;
        }
        
        /// <summary>
        /// 副目盛りを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseSecScale", EmitDefaultValue=false)]
        public bool UseSecScale
        {
            get;
            set;
        }
        
        /// <summary>
        /// グリッドを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseGrid", EmitDefaultValue=false)]
        public bool UseGrid
        {
            get;
            set;
        }
        
        /// <summary>
        /// 線色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LineColor", EmitDefaultValue=false)]
        public string LineColor
        {
            // LineColor, LineWidth and LineDashStyle here belong to the axis setting and are
            // separate from the members with the same names on ChannelSettingInfoDto.
            get;
            set;
        }
        
        /// <summary>
        /// 線描画幅
        /// </summary>
        /// <remarks>
        /// 線の太さを指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LineWidth", EmitDefaultValue=false)]
        public double LineWidth
        {
            get;
            set;
        }
        
        /// <summary>
        /// 線描画点線タイプ
        /// </summary>
        /// <remarks>
        /// 線描画タイプを指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LineDashStyle", EmitDefaultValue=false)]
        public FenviDor.GraphicsDesigner.Presentation.Media.DashStyleTypeDto LineDashStyle
        {
            get;
            set;
        }
        
        /// <summary>
        /// 目盛り付きを使用
        /// </summary>
        /// <remarks>
        /// グラフ目盛りに目盛りの値を表示するかを選択する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseMark", EmitDefaultValue=false)]
        public bool UseMark
        {
            get;
            set;
        }
        
        /// <summary>
        /// 整数部桁数
        /// </summary>
        /// <remarks>
        /// グラフ目盛りに表示する値の整数部桁数を指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IntergerDigits", EmitDefaultValue=false)]
        public double IntergerDigits
        {
            // IntergerDigits and DecimalDigits are doubles rather than ints, so 3 integer digits
            // and 2 decimal digits are stored as 3.0 and 2.0. A value of 0 writes no element.
            get;
            set;
        }
        
        /// <summary>
        /// 小数部桁数
        /// </summary>
        /// <remarks>
        /// グラフ目盛りに表示する値の小数部桁数を指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DecimalDigits", EmitDefaultValue=false)]
        public double DecimalDigits
        {
            get;
            set;
        }
        
        /// <summary>
        /// 表示フォント
        /// </summary>
        /// <remarks>
        /// 文字列を表示するフォントを指定する。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="Font", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.FontInfoDto Font
        {
            get;
            set;
        }
        
        /// <summary>
        /// 目盛り設定モード
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ValueSettingMode", EmitDefaultValue=false)]
        public ValueSettingModeDto ValueSettingMode
        {
            // The zero member of the mode enum is omitted, so a missing ValueSettingMode element
            // reads back as that member.
            get;
            set;
        }
        
        /// <summary>
        /// 参照チャネルインデックス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ReferenceChannelIndex", EmitDefaultValue=false)]
        public int ReferenceChannelIndex
        {
            // Index 0 is omitted, so it reads back the same as an index never assigned. The index
            // is not checked against the number of channels in the channel list.
            get;
            set;
        }
        
        /// <summary>
        /// チャネル設定情報の最大値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelMaxValue", EmitDefaultValue=false)]
        public double ChannelMaxValue
        {
            // ChannelMaxValue and ChannelMinValue are plain doubles stored next to their
            // NumberTypeDto and DataTypeDto members. Nothing in this type converts between them,
            // so 1.5 stays 1.5 whatever the stored type says.
            get;
            set;
        }
        
        /// <summary>
        /// チャネル最大値の種類
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelMaxValueType", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberTypeDto ChannelMaxValueType
        {
            get;
            set;
        }
        
        /// <summary>
        /// チャネル最大値のデータ型
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelDataType", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.DataTypeDto ChannelDataType
        {
            get;
            set;
        }
        
        /// <summary>
        /// チャネル設定情報の最小値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelMinValue", EmitDefaultValue=false)]
        public double ChannelMinValue
        {
            get;
            set;
        }
        
        /// <summary>
        /// チャネル最小値の種類
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelMinValueType", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberTypeDto ChannelMinValueType
        {
            get;
            set;
        }
        
        /// <summary>
        /// 現在表示している最小値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CurrentMinimum", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberInfoDto CurrentMinimum
        {
            // CurrentMinimum and CurrentMaximum are objects and can be null on their own.
            // ChannelMinValue and ChannelMaxValue are doubles that default to 0.
            get;
            set;
        }
        
        /// <summary>
        /// 現在表示している最大値
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CurrentMaximum", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.NumberInfoDto CurrentMaximum
        {
            get;
            set;
        }
        
        /// <summary>
        /// Members are written in ordinal name order, starting with ChannelDataType,
        /// ChannelMaxValue, ChannelMaxValueType, ChannelMinValue, ChannelMinValueType and ending
        /// with ValueSettingMode.
        /// </summary>
        public ScaleSettingInfoDto()
        {
        }
    }
    
    /// <summary>
    /// XYChartグラフチャネル設定情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="XYChartChannelInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class XYChartChannelInfoDto
    {

		/// <summary>
		/// チャネル設定情報一覧
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelSettingInfos", EmitDefaultValue=false)]
		public global::System.Collections.Generic.List<ChannelSettingInfoDto> ChannelSettingInfos
		{
			// A null list is omitted, while an empty list writes an empty element; the order of
			// channels in the list is kept on a round trip.
			get;
			set;
		}

        /// <summary>
        /// Data without a ChannelSettingInfos element yields a null list. Initializing the list
        /// here would not change that, since DataContractSerializer does not call this constructor
        /// on read.
        /// </summary>
        public XYChartChannelInfoDto()
        {
        }
    }
    
    /// <summary>
    /// XYChart情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="XYChartInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class XYChartInfoDto : ComponentBaseDto
    {

        /// <summary>
        /// 画面表示設定情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplaySettings", EmitDefaultValue=false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings
        {
            get;
            set;
        }

		/// <summary>
		/// XYChartグラフ標準情報
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="NormalInfo", EmitDefaultValue=false)]
		public XYChartNormalInfoDto NormalInfo
		{
			// After the base type's members, the members are written as ChannelInfo,
			// DisplaySettings, NormalInfo, ScaleInfo, and then Version.
			get;
			set;
		}
        /// <summary>
        /// XYChartグラフチャネル設定情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelInfo", EmitDefaultValue=false)]
        public XYChartChannelInfoDto ChannelInfo
        {
            get;
            set;
        }

        /// <summary>
        /// XYChartグラフ目盛り設定情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ScaleInfo", EmitDefaultValue=false)]
        public XYChartScaleInfoDto ScaleInfo
        {
            get;
            set;
        }
        /// <summary>
        /// データ型バージョン
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="Version", EmitDefaultValue=false, Order=1)]
        public int Version
        {
            // Order=1 places Version after every member that has no Order. A Version of 0 is not
            // written, so data stored with 0 and data with no Version element read back the same.
            get;
            set;
        }
        
        public XYChartInfoDto()
        {
        }
    }
    
    /// <summary>
    /// XYChartグラフ標準情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="XYChartNormalInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class XYChartNormalInfoDto
    {
        
        /// <summary>
        /// グラフ方向
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="Direction", EmitDefaultValue=false)]
        public DirectionDto Direction
        {
            // The zero member of the direction enum is omitted, so a missing Direction element
            // reads back as that member.
            get;
            set;
        }
        
        /// <summary>
        /// モード宣言
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ModeBoxInfo", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.ModeBoxInfoDto ModeBoxInfo
        {
            get;
            set;
        }
        
        /// <summary>
        /// 取込データ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DataPoint", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.DataInfoDto DataPoint
        {
            get;
            set;
        }
        
        /// <summary>
        /// 一時停止制御を使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UsePauseControl", EmitDefaultValue=false)]
        public bool UsePauseControl
        {
            // UsePauseControl, UseCleanControl and UseCursor are each stored apart from their
            // address members, and an address is written whenever it is non-null, even with its
            // flag false.
            get;
            set;
        }
        
        /// <summary>
        /// 一時停止制御アドレス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PauseControlAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto PauseControlAddress
        {
            get;
            set;
        }
        
        /// <summary>
        /// クリア制御を使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseCleanControl", EmitDefaultValue=false)]
        public bool UseCleanControl
        {
            get;
            set;
        }
        
        /// <summary>
        /// クリア制御アドレス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CleanControlAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto CleanControlAddress
        {
            get;
            set;
        }
        
        /// <summary>
        /// カーソルを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseCursor", EmitDefaultValue=false)]
        public bool UseCursor
        {
            get;
            set;
        }
        
        /// <summary>
        /// カーソル表示制御アドレス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CursorVisibilityAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto CursorVisibilityAddress
        {
            get;
            set;
        }
        
        /// <summary>
        /// カーソル色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CursorColor", EmitDefaultValue=false)]
        public string CursorColor
        {
            get;
            set;
        }
        
        /// <summary>
        /// カーソル座標表示アドレス
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CursorCoordinateAddress", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto CursorCoordinateAddress
        {
            // CursorCoordinateAddress has no flag of its own in this type; it is written whenever
            // it is non-null.
            get;
            set;
        }
        
        /// <summary>
        /// Members are written in ordinal name order: CleanControlAddress, CursorColor,
        /// CursorCoordinateAddress, CursorVisibilityAddress, DataPoint, Direction, ModeBoxInfo,
        /// PauseControlAddress, UseCleanControl, UseCursor, UsePauseControl.
        /// </summary>
        public XYChartNormalInfoDto()
        {
        }
    }
    
    /// <summary>
    /// XYChartグラフ目盛り設定情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="XYChartScaleInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class XYChartScaleInfoDto
    {
        
        /// <summary>
        /// 背景色を使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IsBackgroundColor", EmitDefaultValue=false)]
        public bool IsBackgroundColor
        {
            // IsBackgroundColor and BackgroundColor are stored independently, so the color string
            // is kept when the flag is false; IsScaleAeraColor and ScaleAeraColor follow the same
            // pattern.
            get;
            set;
        }
        
        /// <summary>
        /// 背景色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="BackgroundColor", EmitDefaultValue=false)]
        public string BackgroundColor
        {
            get;
            set;
        }
        
        /// <summary>
        /// 目盛領域色を使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IsScaleAeraColor", EmitDefaultValue=false)]
        public bool IsScaleAeraColor
        {
            get;
            set;
        }
        
        /// <summary>
        /// 目盛領域色
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ScaleAeraColor", EmitDefaultValue=false)]
        public string ScaleAeraColor
        {
            get;
            set;
        }
        
        /// <summary>
        /// X軸目盛りを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseXAxisScale", EmitDefaultValue=false)]
        public bool UseXAxisScale
        {
            get;
            set;
        }
        
        /// <summary>
        /// X軸目盛設定
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="XAxisSetting", EmitDefaultValue=false)]
        public ScaleSettingInfoDto XAxisSetting
        {
            // XAxisSetting and YAxisSetting are separate members. Without reference preservation,
            // one object assigned to both is written twice and read back as two distinct objects.
            get;
            set;
        }
        
        /// <summary>
        /// Y軸目盛りを使用
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseYAxisScale", EmitDefaultValue=false)]
        public bool UseYAxisScale
        {
            get;
            set;
        }
        
        /// <summary>
        /// Y軸目盛設定
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="YAxisSetting", EmitDefaultValue=false)]
        public ScaleSettingInfoDto YAxisSetting
        {
            get;
            set;
        }
        /// <summary>
        /// データ型バージョン
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="Version", EmitDefaultValue=false, Order=1)]
        public int Version
        {
            // This Version is independent of the Version on XYChartInfoDto. Order=1 writes each
            // one last in its own contract, and a value of 0 is omitted.
            get;
            set;
        }
        
        public XYChartScaleInfoDto()
        {
        }
    }
}
