/*
 * Defines the serializable model of a trend chart component, with TrendChartInfoDto as the root
 * holding normal, channel, query, scale, display, history-query, sampling and cursor-window
 * sections. Channel settings nest two levels deep: TrendChartChannelInfoDto holds a list of
 * per-data-source entries, and each entry holds a list of per-channel items. Each item carries an
 * address, data type, dot mark, line style, value range and statistics addresses. The cursor
 * window holds a list of cursor terms and int-keyed font and text dictionaries. Every member omits
 * its default value when written, and members marked Order 1 or 2 are written after the unordered
 * ones, so data lacking them still reads with those members at their defaults.
 */
namespace FenviDor.Components.Parts.TrendChartPart
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    using FenviDor.Components.Parts.HistoryDataPart;
    using FenviDor.Components.Parts.SamplingChannel;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Models.HMI;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    [DataContract(Name = "TrendChartCursorTermDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartCursorTermDto
    {
        /// <summary>
        /// A Guid.Empty Id is not written, so a term without an Id reads back with Guid.Empty.
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }
        [DataMember(Name = "LanguageId", EmitDefaultValue = false)]
        public int LanguageId { get; set; }
        [DataMember(Name = "DataItemName", EmitDefaultValue = false)]
        public string DataItemName { get; set; }

        [DataMember(Name = "FontColor", EmitDefaultValue = false)]
        public string FontColor { get; set; }
        [DataMember(Name = "ColumnSpacing", EmitDefaultValue = false)]
        public int ColumnSpacing { get; set; }

        /// <summary>
        /// EmitDefaultValue drops only a null dictionary; an empty one is still written, as an
        /// element with no entries.
        /// </summary>
        [DataMember(Name = "LocalizedLanguageList", EmitDefaultValue = false)]
        public Dictionary<int, string> LocalizedLanguageList { get; set; }

        [DataMember(Name = "TitleTxtLibId", EmitDefaultValue = false)]
        public Guid TitleTxtLibId { get; set; }

        [DataMember(Name = "IsUseLabel", EmitDefaultValue = false)]
        public bool IsUseLabel { get; set; }
    }

    /// <summary>
    /// All members here lack an Order, so they are written in ordinal name order, which puts
    /// CursorColor before CursorDataArea and IsUseLable before IsUseLanguageIndependent is not a
    /// member, but before IsUseFontFit is not true either, so rely on the name strings and not on
    /// declaration order.
    /// </summary>
    [DataContract(Name = "TrendChartCursorWindowDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartCursorWindowDto
    {
        [DataMember(Name = "IsUseCursor", EmitDefaultValue = false)]
        public bool IsUseCursor { get; set; }
        [DataMember(Name = "CursorVisibility", EmitDefaultValue = false)]
        public AddressInfoDto CursorVisibility { get; set; }
        [DataMember(Name = "CursorColor", EmitDefaultValue = false)]
        public string CursorColor { get; set; }
        [DataMember(Name = "CursorDataArea", EmitDefaultValue = false)]
        public AddressInfoDto CursorDataArea { get; set; }
        [DataMember(Name = "UseWindowInfo", EmitDefaultValue = false)]
        public bool UseWindowInfo { get; set; }

        [DataMember(Name = "CursorMoveType", EmitDefaultValue = false)]
        public CursorMoveTypeDto CursorMoveType { get; set; }

        [DataMember(Name = "IsUseDisplayTitle", EmitDefaultValue = false)]
        public bool IsUseDisplayTitle { get; set; }

        [DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false)]
        public bool IsLanguageIndependent { get; set; }
        [DataMember(Name = "DisplayLanguage", EmitDefaultValue = false)]
        public int DisplayLanguage { get; set; }

        [DataMember(Name = "IsUseFontFit", EmitDefaultValue = false)]
        public bool IsUseFontFit { get; set; }
        
        [DataMember(Name = "IsUseLable", EmitDefaultValue = false)]
        public bool IsUseLable { get; set; }

        /// <summary>
        /// A null list is omitted, while an empty list is written and reads back empty rather than
        /// null, so readers must handle both.
        /// </summary>
        [DataMember(Name = "TrendChartCursorTerm", EmitDefaultValue = false)]
        public List<TrendChartCursorTermDto> TrendChartCursorTerm { get; set; }

        [DataMember(Name = "TitleFontCollection", EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> TitleFontCollection { get; set; }
        [DataMember(Name = "TableFontCollection", EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> TableFontCollection { get; set; }
        
        [DataMember(Name = "RowSpace", EmitDefaultValue = false)]
        public int RowSpace { get; set; }

        [DataMember(Name = "UseCommonWidth", EmitDefaultValue = false)]
        public bool UseCommonWidth { get; set; }

        [DataMember(Name = "TableDrawing", EmitDefaultValue = false)]
        public TableDrawingInfoDto TableDrawing { get; set; }

        [DataMember(Name = "FirstLineDisplay", EmitDefaultValue = false)]
        public Dictionary<int, string> FirstLineDisplay { get; set; }
    }
    /// <summary>
    /// The contract Name, TrendChartChannelInfo, rather than the class name is the element name in
    /// serialized data. Members are written unordered first, then by Order:
    /// DataSourceChannelInfoCollection, DataSourceId, DataSourceSeqId, then ChannelHiddenAddress,
    /// UseHiddenReg, Version at Order 1, and EachPipeNum last at Order 2.
    /// </summary>
    [DataContract(Name = "TrendChartChannelInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartChannelInfoDto
    {
        /// <summary>
        /// DataSourceId here is a Guid, unlike the int member of the same name on
        /// TrendChartDataSourceChannelInfoDto.
        /// </summary>
        [DataMember(Name = "DataSourceId", EmitDefaultValue = false)]
        public Guid DataSourceId { get; set; }
        [DataMember(Name = "DataSourceSeqId", EmitDefaultValue = false)]
        public int DataSourceSeqId { get; set; }
        [DataMember(Name = "DataSourceChannelInfoCollection", EmitDefaultValue = false)]
        public List<TrendChartDataSourceChannelInfoDto> DataSourceChannelInfoCollection { get; set; }

        /// <summary>
        /// A Version of 0 is not written, so data without this member reads back as Version 0.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false,Order = 1)]
        public int Version { get; set; }
        [DataMember(Name = "UseHiddenReg", EmitDefaultValue = false, Order = 1)]
        public bool UseHiddenReg { get; set; }
        [DataMember(Name = "ChannelHiddenAddress", EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto ChannelHiddenAddress { get; set; }

        [DataMember(Name = "EachPipeNum", EmitDefaultValue = false, Order = 2)]
        public int EachPipeNum { get; set; }
    }
    /// <summary>
    /// This contract declares no data members, so an instance serializes to an element with no
    /// content.
    /// </summary>
    [DataContract(Name = "TrendChartChannelItemInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartChannelItemInfoCollectionDto
    {

    }
    /// <summary>
    /// Describes one channel line, covering its dot marker, line style, axis projection and
    /// minimum/maximum data. Order 1 adds a dynamic line colour address and a Version, and Order 2
    /// adds statistics addresses.
    /// </summary>
    [DataContract(Name = "TrendChartChannelItemInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartChannelItemInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public int Id { get; set; }
        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public string Address { get; set; }
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public string DataType { get; set; }
        [DataMember(Name = "WordCount", EmitDefaultValue = false)]
        public int WordCount { get; set; }
        [DataMember(Name = "Note", EmitDefaultValue = false)]
        public string Note { get; set; }

        [DataMember(Name = "IsDotMark", EmitDefaultValue = false)]
        public bool IsDotMark { get; set; }
        [DataMember(Name = "DotMarkColor", EmitDefaultValue = false)]
        public string DotMarkColor { get; set; }
        [DataMember(Name = "DotMarkSize", EmitDefaultValue = false)]
        public int DotMarkSize { get; set; }
        [DataMember(Name = "DotMarkType", EmitDefaultValue = false)]
        public PointTypeDto DotMarkType { get; set; }

        [DataMember(Name = "IsLine", EmitDefaultValue = false)]
        public bool IsLine { get; set; }
        [DataMember(Name = "LineColor", EmitDefaultValue = false)]
        public string LineColor { get; set; }
        [DataMember(Name = "LineWidth", EmitDefaultValue = false)]
        public double LineWidth { get; set; }
        [DataMember(Name = "LineType", EmitDefaultValue = false)]
        public DashStyleTypeDto LineType { get; set; }

        [DataMember(Name = "IsXAxisProjection", EmitDefaultValue = false)]
        public bool IsXAxisProjection { get; set; }

        /// <summary>
        /// Minimun and Maximun are the wire names; changing either Name string would stop elements
        /// already written under it from binding to these properties.
        /// </summary>
        [DataMember(Name = "Minimun", EmitDefaultValue = false)]
        public DataInfoDto Minimun { get; set; }
        [DataMember(Name = "Maximun", EmitDefaultValue = false)]
        public DataInfoDto Maximun { get; set; }

        /// <summary>
        /// The Order 1 members are written after all unordered ones and sorted by name:
        /// DynamicLineColorAddress, UseDynamicLineColor, then Version.
        /// </summary>
        [DataMember(Name = "UseDynamicLineColor", EmitDefaultValue = false, Order = 1)]
        public bool UseDynamicLineColor { get; set; }
        [DataMember(Name = "DynamicLineColorAddress", EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto DynamicLineColorAddress { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
        /// <summary>
        /// The Order 2 members come last: MaxValueAddress, MinValueAddress, then UseStatistics.
        /// </summary>
        [DataMember(Name = "UseStatistics", EmitDefaultValue = false, Order = 2)]
        public bool UseStatistics { get; set; }
        [DataMember(Name = "MaxValueAddress", EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto MaxValueAddress { get; set; }
        [DataMember(Name = "MinValueAddress", EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto MinValueAddress { get; set; }
    }

    /// <summary>
    /// Like the other collection contract in this namespace, this one has no data members and
    /// serializes as an empty element.
    /// </summary>
    [DataContract(Name = "TrendChartDataSourceChannelInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartDataSourceChannelInfoCollectionDto
    {

    }
    /// <summary>
    /// Groups the channel items for one data source, identified here by an int DataSourceId.
    /// </summary>
    [DataContract(Name = "TrendChartDataSourceChannelInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartDataSourceChannelInfoDto
    {
        [DataMember(Name = "DataSourceId", EmitDefaultValue = false)]
        public int DataSourceId { get; set; }
        [DataMember(Name = "ChannelItemInfoCollection", EmitDefaultValue = false)]
        public List<TrendChartChannelItemInfoDto> ChannelItemInfoCollection { get; set; }
    }
    /// <summary>
    /// Base ComponentBaseDto members are written first. Next come the five unordered sections
    /// alphabetically (DisplaySettings, TrendChartChannelInfo, TrendChartNormalInfo,
    /// TrendChartQueryInfo, TrendChartScaleInfo), then HistoryDataQueryInfo and Version at Order 1,
    /// then SamplingChannelInfo and TrendChartCursorWindowInfo at Order 2.
    /// </summary>
    [DataContract(Name = "TrendChartInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class TrendChartInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "TrendChartNormalInfo", EmitDefaultValue = false)]
        public TrendChartNormalInfoDto TrendChartNormalInfo { get; set; }
        [DataMember(Name = "TrendChartChannelInfo", EmitDefaultValue = false)]
        public TrendChartChannelInfoDto TrendChartChannelInfo { get; set; }
        [DataMember(Name = "TrendChartQueryInfo", EmitDefaultValue = false)]
        public TrendChartQueryInfoDto TrendChartQueryInfo { get; set; }
        [DataMember(Name = "TrendChartScaleInfo", EmitDefaultValue = false)]
        public TrendChartScaleInfoDto TrendChartScaleInfo { get; set; }

        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        [DataMember(Name = "HistoryDataQueryInfo", EmitDefaultValue = false, Order = 1)]
        public HistoryDataQueryInfoDto HistoryDataQueryInfo { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
        /// <summary>
        /// The wire name SamplingChannelInfo differs from the property name SamplingChannel;
        /// renaming the property leaves the format unchanged, but changing Name does not.
        /// </summary>
        [DataMember(Name = "SamplingChannelInfo", EmitDefaultValue = false, Order = 2)]
        public SamplingChannelDto SamplingChannel { get; set; }
        [DataMember(Name = "TrendChartCursorWindowInfo", EmitDefaultValue = false, Order = 2)]
        public TrendChartCursorWindowDto TrendChartCursorWindowInfo { get; set; }
    }
}
