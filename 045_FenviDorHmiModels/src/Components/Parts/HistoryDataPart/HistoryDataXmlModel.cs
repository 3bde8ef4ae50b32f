/*
 * Holds the settings of a history data part and flattens them into DTOs. HistoryDataXmlModel
 * carries the part's identity, data source, window, column list and search options, plus two
 * parallel groups of export options: one for CSV and one for PDF. Its Save fills a
 * HistoryDataXmlDto and calls HistoryDataColumnInfo.Save once for each column, so the columns are
 * converted in the same pass. Each XmlVar address becomes a fresh XmlVarDto. Plain values, strings
 * and the title dictionary are assigned directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenviDor.Components.Parts.HistoryDataPart;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Apart from Save, every member is a plain auto-property, so nothing is checked when it is
    /// set. For example, SearchTriggerAddress may stay null while EnableSearch is true.
    /// </summary>
    [Serializable]
    public class HistoryDataXmlModel
    {
        /// <summary> ID </summary>
        public Guid UniqueId { get; set; }

        /// <summary> 图形名 </summary>
        public string GraphicsName { get; set; }

        /// <summary> 部件ID </summary>
        public int ComponentId { get; set; }

        /// <summary> 采样文件ID号 </summary>
        public uint DataSourceId { get; set; }

        /// <summary> 采样文件名 </summary>
        public string DataSourceName { get; set; }

        /// <summary> 窗口ID</summary>
        public Guid WindowId { get; set; }

        /// <summary> 窗口编号 </summary>
        public int WindowNo { get; set; }

        /// <summary>  窗口名 </summary>
        public string WindowName { get; set; }

        /// <summary> 历史数据实时列 </summary>
        public List<HistoryDataColumnInfo> HistoryDataColumnInfoList { get; set; }

        /// <summary> 是否绘制搜素控制键按钮 </summary>
        public bool EnableSearch { get; set; }


        // 搜索类型
        public int SearchType { get; set; }

        /// <summary> 搜索触发地址 </summary>
        public XmlVar SearchTriggerAddress { get; set; }

        /// <summary> 搜索条件地址 </summary>
        public XmlVar SearchRegisterAddress { get; set; }

        /// <summary> 是否导出CSV </summary>
        public bool IsExportCSV { get; set; }

        /// <summary> 导出CSV文件触发地址 </summary>
        public XmlVar TriggerRegisterAddress { get; set; }

        /// <summary> 导出CSV文件文件位置方式 </summary>
        public int CSVExportLocationType { get; set; }

        /// <summary> 导出CSV文件保存存储介质 </summary>
        public int SaveTarget { get; set; }

        /// <summary> 导出CSV文件文件位置地址 </summary>
        public XmlVar RegisterLocationAddress { get; set; }

        /// <summary>  导出CSV文件是否使用文件子目录名寄存器 </summary>
        public bool IsUseSubAddressDirectory { get; set; }

        /// <summary> 导出CSV文件子目录名 </summary>
        public string SubDirectory { get; set; }

        /// <summary> 导出CSV文件子目录名地址 </summary>
        public XmlVar SubDirectoryAddress { get; set; }

        /// <summary> 导出CSV文件是否使用进度寄存器  </summary>
        public bool IsUseProgressReg { get; set; }

        /// <summary> 导出CSV文件进度地址 </summary>
        public XmlVar ExportProgressAddress { get; set; }

        /// <summary> 导出CSV文件保存方式 </summary>
        public int SaveMethod { get; set; }

        /// <summary> 是否自定义文件名 </summary>
        public bool IsCustomFileName { get; set; }

        /// <summary> 自定义文件名称地址 </summary>
        public XmlVar CustomFileNameAddress { get; set; }

        /// <summary> 是否使用打开文件口令 </summary>
        public bool UsePassword { get; set; }

        /// <summary> 打开文件口令 </summary>
        public string Password { get; set; }


        /// <summary> 是否导出PDF </summary>
        public bool IsExportPDF { get; set; }

        /// <summary> 导出PDF文件触发地址 </summary>
        public XmlVar TriggerRegisterAddressPDF { get; set; }

        /// <summary> 导出PDF文件文件位置方式 </summary>
        public int PDFExportLocationType { get; set; }

        /// <summary> 导出PDF文件保存存储介质 </summary>
        public int SaveTargetPDF { get; set; }

        /// <summary> 导出PDF文件文件位置地址 </summary>
        public XmlVar RegisterLocationAddressPDF { get; set; }

        /// <summary> 导出PDF文件是否使用文件子目录名寄存器 </summary>
        public bool IsUseSubAddressDirectoryPDF { get; set; }

        /// <summary> 导出PDF文件子目录名 </summary>
        public string SubDirectoryPDF { get; set; }

        /// <summary> 导出PDF文件子目录名地址 </summary>
        public XmlVar SubDirectoryAddressPDF { get; set; }

        /// <summary> 导出PDF文件是否使用进度寄存器  </summary>
        public bool IsUseProgressRegPDF { get; set; }

        /// <summary> 导出PDF文件进度地址 </summary>
        public XmlVar ExportProgressAddressPDF { get; set; }

        /// <summary> 导出PDF文件保存方式 </summary>
        public int SaveMethodPDF { get; set; }

        /// <summary> 是否自定义文件名 </summary>
        public bool IsCustomFileNamePDF { get; set; }

        /// <summary> 自定义文件名称地址 </summary>
        public XmlVar CustomFileNameAddressPDF { get; set; }

        /// <summary> 是否使用打开文件口令 </summary>
        public bool UsePasswordPDF { get; set; }

        /// <summary> 打开文件口令 </summary>
        public string PasswordPDF { get; set; }

        /// <summary>
        /// Copies the model into the given DTO and returns that same instance, so a caller can
        /// reuse a DTO or pass null. Each field written here is overwritten, even with null, so
        /// earlier values on a reused DTO do not survive for these fields.
        /// </summary>
        public HistoryDataXmlDto Save(HistoryDataXmlDto historyDataXmlDto)
        {
            // A null argument is replaced, not rejected. The new DTO is then reachable only
            // through the return value, so callers must use what is returned.
            if (historyDataXmlDto == null)
            {
                historyDataXmlDto = new HistoryDataXmlDto();
            }

            historyDataXmlDto.UniqueId = UniqueId;
            historyDataXmlDto.GraphicsName = GraphicsName;
            historyDataXmlDto.ComponentId = ComponentId;
            historyDataXmlDto.DataSourceId = DataSourceId;
            historyDataXmlDto.DataSourceName = DataSourceName;
            historyDataXmlDto.WindowId = WindowId;
            historyDataXmlDto.WindowNo = WindowNo;
            historyDataXmlDto.WindowName = WindowName;
            // A null column list stays null and does not become empty. Otherwise each column is
            // saved into its own new HistoryDataColumnDto in the same order, so three columns give
            // three DTOs. Entries must not be null, since Save is called on each one.
            historyDataXmlDto.HistoryDataColumnInfoList = HistoryDataColumnInfoList?.Select(columnInfo => columnInfo.Save(new HistoryDataColumnDto())).ToList();
            historyDataXmlDto.EnableSearch = EnableSearch;
            historyDataXmlDto.SearchType = SearchType;
            // Every address gets its own new XmlVarDto, so no two DTO fields share an address
            // object. A null address is stored as null and Save is not called on it.
            historyDataXmlDto.SearchTriggerAddress = SearchTriggerAddress?.Save(new XmlVarDto());
            historyDataXmlDto.SearchRegisterAddress = SearchRegisterAddress?.Save(new XmlVarDto());
            // The CSV group is copied whether or not IsExportCSV is true, so settings made while
            // export is off still round-trip.
            historyDataXmlDto.IsExportCSV = IsExportCSV;
            historyDataXmlDto.TriggerRegisterAddress = TriggerRegisterAddress?.Save(new XmlVarDto());
            historyDataXmlDto.CSVExportLocationType = CSVExportLocationType;
            historyDataXmlDto.SaveTarget = SaveTarget;
            historyDataXmlDto.RegisterLocationAddress = RegisterLocationAddress?.Save(new XmlVarDto());
            historyDataXmlDto.IsUseSubAddressDirectory = IsUseSubAddressDirectory;
            // The fixed SubDirectory text and the SubDirectoryAddress register are both written,
            // regardless of IsUseSubAddressDirectory, so switching the flag later loses neither
            // value.
            historyDataXmlDto.SubDirectory = SubDirectory;
            historyDataXmlDto.SubDirectoryAddress = SubDirectoryAddress?.Save(new XmlVarDto());
            historyDataXmlDto.IsUseProgressReg = IsUseProgressReg;
            historyDataXmlDto.ExportProgressAddress = ExportProgressAddress?.Save(new XmlVarDto());
            historyDataXmlDto.SaveMethod = SaveMethod;
            historyDataXmlDto.IsCustomFileName = IsCustomFileName;
            historyDataXmlDto.CustomFileNameAddress = CustomFileNameAddress?.Save(new XmlVarDto());
            historyDataXmlDto.UsePassword = UsePassword;
            // The password string is assigned exactly as stored; this method does not transform
            // it.
            historyDataXmlDto.Password = Password;
            
            
            // The PDF group mirrors the CSV group field for field but reads only its own
            // properties, so no PDF setting falls back to the CSV one. For example, a null
            // TriggerRegisterAddressPDF gives a null PDF trigger even when TriggerRegisterAddress
            // is set.
            historyDataXmlDto.IsExportPDF = IsExportPDF;
            historyDataXmlDto.TriggerRegisterAddressPDF = TriggerRegisterAddressPDF?.Save(new XmlVarDto());
            historyDataXmlDto.PDFExportLocationType = PDFExportLocationType;
            historyDataXmlDto.SaveTargetPDF = SaveTargetPDF;
            historyDataXmlDto.RegisterLocationAddressPDF = RegisterLocationAddressPDF?.Save(new XmlVarDto());
            historyDataXmlDto.IsUseSubAddressDirectoryPDF = IsUseSubAddressDirectoryPDF;
            historyDataXmlDto.SubDirectoryPDF = SubDirectoryPDF;
            historyDataXmlDto.SubDirectoryAddressPDF = SubDirectoryAddressPDF?.Save(new XmlVarDto());
            historyDataXmlDto.IsUseProgressRegPDF = IsUseProgressRegPDF;
            historyDataXmlDto.ExportProgressAddressPDF = ExportProgressAddressPDF?.Save(new XmlVarDto());
            historyDataXmlDto.SaveMethodPDF = SaveMethodPDF;
            historyDataXmlDto.IsCustomFileNamePDF = IsCustomFileNamePDF;
            historyDataXmlDto.CustomFileNameAddressPDF = CustomFileNameAddressPDF?.Save(new XmlVarDto());
            historyDataXmlDto.UsePasswordPDF = UsePasswordPDF;
            historyDataXmlDto.PasswordPDF = PasswordPDF;
            // Returns the object that was filled: either the argument or the one created above.
            return historyDataXmlDto;
        }
    }

    /// <summary>
    /// Settings for one column of the history table: the channel it shows, its titles per language,
    /// number format, limit colours, statistics registers, displayed value and gain/offset scaling.
    /// Like the model above, its setters check nothing. HistoryDataXmlModel.Save calls its Save
    /// once for each column.
    /// </summary>
    [Serializable]
    public class HistoryDataColumnInfo
    {
        /// <summary> 历史数据对应的通道号 </summary>
        public int ChannelId { get; set; }

        /// <summary> 历史数据通道类型 </summary>
        public int HistoryDataTableType { get; set; }

        /// <summary> 多语言标题 </summary>
        public Dictionary<string, string> TitleDescribeCollection { get; set; }

        /// <summary> 字体色 </summary>
        public string FontColor { get; set; }

        #region 显示格式

        /// <summary> 数据类型 </summary>
        public DataType DataType { get; set; }

        /// <summary> 整数位 </summary>
        public int Integer { get; set; }

        /// <summary> 小数位 </summary>
        public int Decimal { get; set; }

        /// <summary> 是否清除前导零 </summary>
        public bool IsUseLeadZero { get; set; }

        #endregion
        #region 高低限值

        /// <summary> 是否使用下限值常量 </summary>
        public bool IsMinValueConstant { get; set; }

        /// <summary> 下限值常量 </summary>
        public double MinValueConstant { get; set; }

        /// <summary> 下限值地址 </summary>
        public XmlVar MinValueAddress { get; set; }

        /// <summary> 是否低于下限值改变显示色 </summary>
        public bool IsLowerLowerLimit { get; set; }

        /// <summary> 低于下限值后改变的字体色 </summary>
        public string LowerLimitColor { get; set; }

        /// <summary> 是否使用上限值常量 </summary>
        public bool IsMaxValueConstant { get; set; }

        /// <summary> 上限值常量 </summary>
        public double MaxValueConstant { get; set; }

        /// <summary> 上限值地址 </summary>
        public XmlVar MaxValueAddress { get; set; }

        /// <summary> 是否高于上限值加改变显示色 </summary>
        public bool IsExceedUpperLimit { get; set; }

        /// <summary> 高于上限值后改变的字体色 </summary>
        public string UpperLimitColor { get; set; }

        #endregion

        #region 统计

        /// <summary> 是否使用统计值设置 </summary>
        public bool UseStatistics { get; set; }

        /// <summary> 最小值存储地址 </summary>
        public XmlVar MinAddress { get; set; }

        /// <summary> 最大值存储地址 </summary>
        public XmlVar MaxAddress { get; set; }

        /// <summary> 平均值存储地址 </summary>
        public XmlVar AvgAddress { get; set; }

        #endregion

        #region 示值

        /// <summary> 是否使用示值 </summary>
        public bool IsDisplayDataType { get; set; }

        /// <summary> 当历史数据类型为开关量组时，显示0还是1 </summary>
        public int DisplayDataType { get; set; }

        /// <summary> 显示文本 </summary>
        public int IntgerValue { get; set; }

        #endregion
        #region 折算

        /// <summary> 是否使用折算值设置 </summary>
        public bool UseCalculate { get; set; }

        /// <summary> 是否折算盈常量值 </summary>
        public bool IsZoomGainValueConstant { get; set; }

        /// <summary> 折算盈常量值 </summary>
        public double ZoomGainConstant { get; set; }

        /// <summary> 折算盈存储地址 </summary>
        public XmlVar ZoomGainAddress { get; set; }

        /// <summary> 是否折算偏差是常量值 </summary>
        public bool IsZoomOffsetValueConstant { get; set; }

        /// <summary> 折算偏差常量值 </summary>
        public double ZoomOffsetValueConstant { get; set; }

        /// <summary> 折算偏差地址 </summary>
        public XmlVar ZoomOffsetValueAddress { get; set; }

        #endregion
        /// <summary>
        /// Fills the given column DTO, creating one when null is passed, and returns it.
        /// HistoryDataXmlModel.Save always passes a new DTO, so the null branch serves other
        /// callers.
        /// </summary>
        public HistoryDataColumnDto Save(HistoryDataColumnDto historyDataColumnDto)
        {
            if (historyDataColumnDto == null)
            {
                historyDataColumnDto = new HistoryDataColumnDto();
            }

            historyDataColumnDto.ChannelId = ChannelId;
            historyDataColumnDto.HistoryDataTableType = HistoryDataTableType;
            // The title dictionary is assigned by reference, not copied. The DTO and this column
            // therefore share one dictionary, and a change made through either is seen by both.
            historyDataColumnDto.TitleDescribeCollection = TitleDescribeCollection;
            historyDataColumnDto.FontColor = FontColor;
            // DataType is converted with ToDto rather than assigned, unlike the other scalar
            // fields.
            historyDataColumnDto.DataType = DataType.ToDto();
            historyDataColumnDto.Integer = Integer;
            historyDataColumnDto.Decimal = Decimal;
            historyDataColumnDto.IsUseLeadZero = IsUseLeadZero;
            // Each limit keeps both its constant and its address, copied whatever
            // IsMinValueConstant and IsMaxValueConstant say, so switching between the two modes
            // later loses neither value.
            historyDataColumnDto.IsMinValueConstant = IsMinValueConstant;
            historyDataColumnDto.MinValueConstant = MinValueConstant;
            historyDataColumnDto.MinValueAddress = MinValueAddress?.Save(new XmlVarDto());
            historyDataColumnDto.IsLowerLowerLimit = IsLowerLowerLimit;
            historyDataColumnDto.LowerLimitColor = LowerLimitColor;
            historyDataColumnDto.IsMaxValueConstant = IsMaxValueConstant;
            historyDataColumnDto.MaxValueConstant = MaxValueConstant;
            historyDataColumnDto.MaxValueAddress = MaxValueAddress?.Save(new XmlVarDto());
            historyDataColumnDto.IsExceedUpperLimit = IsExceedUpperLimit;
            historyDataColumnDto.UpperLimitColor = UpperLimitColor;
            // The statistics addresses are copied even when UseStatistics is false; a null address
            // stays null.
            historyDataColumnDto.UseStatistics = UseStatistics;
            historyDataColumnDto.MinAddress = MinAddress?.Save(new XmlVarDto());
            historyDataColumnDto.MaxAddress = MaxAddress?.Save(new XmlVarDto());
            historyDataColumnDto.AvgAddress = AvgAddress?.Save(new XmlVarDto());
            historyDataColumnDto.IsDisplayDataType = IsDisplayDataType;
            historyDataColumnDto.DisplayDataType = DisplayDataType;
            historyDataColumnDto.IntgerValue = IntgerValue;
            // Gain and offset, like the limits, store their constant and register forms side by
            // side, and both are copied regardless of the flags.
            historyDataColumnDto.UseCalculate = UseCalculate;
            historyDataColumnDto.IsZoomGainValueConstant = IsZoomGainValueConstant;
            historyDataColumnDto.ZoomGainConstant = ZoomGainConstant;
            historyDataColumnDto.ZoomGainAddress = ZoomGainAddress?.Save(new XmlVarDto());
            historyDataColumnDto.IsZoomOffsetValueConstant = IsZoomOffsetValueConstant;
            historyDataColumnDto.ZoomOffsetValueConstant = ZoomOffsetValueConstant;
            historyDataColumnDto.ZoomOffsetValueAddress = ZoomOffsetValueAddress?.Save(new XmlVarDto());
            return historyDataColumnDto;
        }
    }
}
