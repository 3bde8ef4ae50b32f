using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;


namespace FenviDor.HMI
{
    /// <summary>
    /// 监控寄存器
    /// </summary>
    [DataContract(Name = "MonitoringRegisterConfigInfo", Namespace = DataContractConstants.Namespace)]
    public class MonitoringRegisterConfigInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        /// 监控寄存器配置
        /// </summary>
        [DataMember(Name = "MonitoringRegisters", EmitDefaultValue = false)]
        public List<MonitoringRegisterDto> MonitoringRegisters { get; set; }
    }
}
