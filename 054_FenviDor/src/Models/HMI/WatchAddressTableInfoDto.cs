using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 监控点列表
    /// </summary>
    [DataContract(Name = "WatchAddressTableInfo", Namespace = DataContractConstants.Namespace)]
    public class WatchAddressTableInfoDto
    {
        /// <summary>
        /// 监控点集合
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "WatchAddressItems")]
        public List<WatchAddressItemInfoDto> WatchAddressItems { get; set; }
    }
}
