/*
 * Data contract for trend chart query settings: an on/off switch, a query type, and three
 * addresses for the register control mode, the query trigger and the queried data.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// With the query disabled, the type at its zero value and all addresses null, only the
    /// contract wrapper is written, since each member is omitted at its default.
    /// </summary>
    [DataContract(Name = "TrendChartQueryInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class TrendChartQueryInfoDto
    {
        /// <summary>
        /// 是否启用查询
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsUseQuery { get; set; }

        /// <summary>
        /// 查询类型
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TrendChartQueryTypeDto QueryType { get; set; }

        /// <summary>
        /// 按实时时间查询
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto RegisterControlMode { get; set; }

        /// <summary>
        /// 查询触发器
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto QueryTrigger { get; set; }

        /// <summary>
        /// 查询数据
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto QueryRegister { get; set; }
    }
}
