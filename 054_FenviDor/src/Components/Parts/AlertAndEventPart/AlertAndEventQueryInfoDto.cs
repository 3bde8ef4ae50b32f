using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警和提示物理组件的设置详细信息
    /// Detail info about AlertAndEvent ARectPart.
    /// </summary>
    [DataContract(Name = "AlertAndEventQueryInfo", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventQueryInfoDto
    {
        /// <summary>
        /// 是否使用查询功能
        /// UseSearchFunction.
        /// </summary>
        [DataMember(Name = "UseSearchFunction", EmitDefaultValue = false)]
        public bool UseSearchFunction
        {
            // With EmitDefaultValue false, false is not written and loads as false.
            get;
            set;
        }

        /// <summary>
        /// 查询类型
        /// Search tag type.
        /// </summary>
        [DataMember(Name = "SearchTagType", EmitDefaultValue = false)]
        public SearchAlertAndEventQueryTypeDto SearchTagType
        {
            get;
            set;
        }

        /// <summary>
        /// 许可搜索位址
        /// Search control register address.
        /// </summary>
        [DataMember(Name = "SearchControlRegisterAddress", EmitDefaultValue = false)]
        public AddressInfoDto SearchControlRegisterAddress
        {
            // Address members are reference types; a null address is omitted and loads as null.
            get;
            set;
        }

        /// <summary>
        /// 许可搜索位地址
        /// Register bit address.
        /// </summary>
        [DataMember(Name = "RegisterBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto RegisterBitAddress
        {
            get;
            set;
        }

        /// <summary>
        /// 查询寄存器地址
        /// Search register address.
        /// </summary>
        [DataMember(Name = "SearchRegisterAddress", EmitDefaultValue = false)]
        public AddressInfoDto SearchRegisterAddress
        {
            get;
            set;
        }

        /// <summary>
        /// 是否使用操作功能
        /// UseControlFunction.
        /// </summary>
        [DataMember(Name = "UseControlFunction", EmitDefaultValue = false)]
        public bool UseControlFunction
        {
            get;
            set;
        }

        /// <summary>
        /// 操作寄存器地址
        /// Control register address.
        /// </summary>
        [DataMember(Name = "ControlRegisterAddress", EmitDefaultValue = false)]
        public AddressInfoDto ControlRegisterAddress
        {
            get;
            set;
        }

        /// <summary>
        /// 导出CSV设置信息
        /// ExportCSVInfo
        /// </summary>
        [DataMember(Name = "ExportCSVInfo", EmitDefaultValue = false)]
        public ExportCSVInfoDto ExportCSVInfo
        {
            // Export settings are nested records; null means none was saved.
            get;
            set;
        }

        /// <summary>
        /// 导出PDF设置信息
        /// ExportPDFInfo
        /// </summary>
        [DataMember(Name = "ExportPDFInfo", EmitDefaultValue = false)]
        public ExportPDFInfoDto ExportPDFInfo
        {
            get;
            set;
        }

		#region Version10 extension

		/// <summary>
		/// 版本号
		/// あ Version information 
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version
		{
			// Order 1 puts this after all members with no Order; a zero version is not written and
			// loads as zero.
			get;
			set;
		}
		#endregion
    }
}
