#region using directives

using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志查询功能
    /// </summary>
    [DataContract(Name = Consts.FSSchema.OperateLogQueryInfo, Namespace = DataContractConstants.Namespace)]
    public class OperateLogQueryInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 是否指定查询功能
        /// </summary>
        [DataMember(Name = Consts.FSSchema.UseSearchFunction, EmitDefaultValue = false)]
        public bool UseSearchFunction { get; set; }

        /// <summary>
        /// 搜索模式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.QueryType, EmitDefaultValue = false)]
        public OperateLogQueryTypeDto QueryType { get; set; }

        /// <summary>
        /// 寄存器控制地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.RegisterControlAddress, EmitDefaultValue = false)]
        public AddressInfoDto RegisterControlAddress { get; set; }

        /// <summary>
        /// 触发位地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TriggerBitAddress, EmitDefaultValue = false)]
        public AddressInfoDto TriggerBitAddress { get; set; }

        /// <summary>
        /// 搜索寄存器地址
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SearchRegisterAddress, EmitDefaultValue = false)]
        public AddressInfoDto SearchRegisterAddress { get; set; }

        /// <summary>
        /// 导出CSV接口
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ExportCSVInfo, EmitDefaultValue = false)]
        public ExportCSVInfoDto ExportCSVInfo { get; set; }

        /// <summary>
        /// 导出PDF接口
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ExportPDFInfo, EmitDefaultValue = false)]
        public ExportPDFInfoDto ExportPDFInfo { get; set; }

        /// <summary>
        /// 版本标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Version, EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        #endregion
    }
}
