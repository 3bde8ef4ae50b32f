using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志
    /// </summary>
    [DataContract(Name = Consts.FSSchema.OperateLogInfo, Namespace = DataContractConstants.Namespace)]
    public class OperateLogInfoDto : ComponentBaseDto
    {
        #region Public Properties
        /// <summary>
        /// 操作日志常规信息
        /// </summary>
        [DataMember(Name = Consts.FSSchema.OperateLogNormalInfo, EmitDefaultValue = false)]
        public OperateLogNormalInfoDto OperateLogNormalInfo { get; set; }

        /// <summary>
        /// 表格画图信息
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TableDrawingInfo, EmitDefaultValue = false)]
        public TableDrawingInfoDto TableDrawingInfo { get; set; }

        /// <summary>
        /// 显示属性
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DisplaySettings, EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 操作日志查询功能
        /// </summary>
        [DataMember(Name = Consts.FSSchema.OperateLogQuery, EmitDefaultValue = false)]
        public OperateLogQueryInfoDto OperateLogQuery { get; set; }


        #endregion
    }
}
