using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志表格信息
    /// </summary>
    [DataContract(Name = Consts.FSSchema.OperateLogTableInfo, Namespace = DataContractConstants.Namespace)]
    public class OperateLogTableInfoDto
    {
        #region Public Properties
        /// <summary>
        /// 指定是否使用
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUse, EmitDefaultValue = false)]
        public bool IsUse { get; set; }

        /// <summary>
        /// 操作日志类型
        /// </summary>
        [DataMember(Name = Consts.FSSchema.OperateLogType, EmitDefaultValue = false)]
        public OperateLogTypesDto OperateLogType { get; set; }

        /// <summary>
        /// 标题说明文件标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TitleDescribeID, EmitDefaultValue = false)]
        public Guid TitleDescribeID { get; set; }

        /// <summary>
        /// 表头描述集合
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TitleDescribeCollection, EmitDefaultValue = false)]
        public Dictionary<int,string> TitleDescribeCollection { get; set; }
        #endregion
    }
}
