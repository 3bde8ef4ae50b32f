using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 导出Pdf的信息
    /// </summary>
    [DataContract(Name = "ExportPDFInfo", Namespace = DataContractConstants.Namespace)]
    public class ExportPDFInfoDto
    {
        /// <summary>
        /// 是否输出PDF
        /// </summary>
        [DataMember(Name = "IsExportPDF", EmitDefaultValue = false)]
        public bool IsExportPDF { get; set; }

        /// <summary>
        /// 触发地址
        /// </summary>
        [DataMember(Name = "TriggerRegisterAddressPDF", EmitDefaultValue = false)]
        public AddressInfoDto TriggerRegisterAddressPDF { get; set; }

        /// <summary>
        /// PDF数据输出位置
        /// </summary>
        [DataMember(Name = "PDFExportLocationType", EmitDefaultValue = false)]
        public CSVExportLocationTypeDto PDFExportLocationType { get; set; }

        /// <summary>
        /// 保存
        /// </summary>
        [DataMember(Name = "SaveTargetPDF", EmitDefaultValue = false)]
        public CSVSaveTargetTypeDto SaveTargetPDF { get; set; }

        /// <summary>
        /// PDF数据输出位置寄存器
        /// </summary>
        [DataMember(Name = "RegisterLocationAddressPDF", EmitDefaultValue = false)]
        public AddressInfoDto RegisterLocationAddressPDF { get; set; }

        /// <summary>
        /// 输出目录
        /// </summary>
        [DataMember(Name = "SubDirectoryPDF", EmitDefaultValue = false)]
        public string SubDirectoryPDF { get; set; }

        /// <summary>
        /// 保存方式
        /// </summary>
        [DataMember(Name = "SaveMethodPDF", EmitDefaultValue = false)]
        public HistoryDataSaveMethodDto SaveMethodPDF { get; set; }

        /// <summary>
        /// 是否自定义文件名
        /// </summary>
        [DataMember(Name = "IsCustomFileNamePDF", EmitDefaultValue = false)]
        public bool IsCustomFileNamePDF { get; set; }

        /// <summary>
        /// 自定义文件名地址
        /// </summary>
        [DataMember(Name = "CustomFileNameAddressPDF", EmitDefaultValue = false)]
        public AddressInfoDto CustomFileNameAddressPDF { get; set; }

        /// <summary>
        /// 是否使用进度寄存器
        /// </summary>
        [DataMember(Name = "IsUseProgressRegPDF", EmitDefaultValue = false, Order = 1)]
        public bool IsUseProgressRegPDF { get; set; }

        /// <summary>
        /// 导出进度寄存器地址
        /// </summary>
        [DataMember(Name = "ExportProgressAddressPDF", EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto ExportProgressAddressPDF { get; set; }

        /// <summary>
        /// Pdf版本
        /// </summary>
        [DataMember(Name = "VersionPDF", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 子目录地址
        /// </summary>
        [DataMember(Name = "SubDirectoryAddressPDF", EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto SubDirectoryAddressPDF { get; set; }

        /// <summary>
        /// 是否使用子目录地址
        /// </summary>
        [DataMember(Name = "IsUseSubAddressDirectoryPDF", EmitDefaultValue = false, Order = 1)]
        public bool IsUseSubAddressDirectoryPDF { get; set; }

        /// <summary>
        /// 是否使用PDF文件密码
        /// </summary>
        [DataMember(Name = "UsePasswordPDF", EmitDefaultValue = false, Order = 2)]
        public bool UsePasswordPDF { get; set; }

        /// <summary>
        /// PDF文件密码
        /// </summary>
        [DataMember(Name = "PasswordPDF", EmitDefaultValue = false, Order = 2)]
        public string PasswordPDF { get; set; }
    }
}
