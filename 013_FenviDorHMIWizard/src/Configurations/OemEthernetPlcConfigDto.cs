using System.Runtime.Serialization;

namespace  FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 表示以太网 PLC 的 OEM 配置的传输对象
    /// </summary>
    [DataContract(Name = "OemEthernetPlcConfig", Namespace = "http://schemas.vendor.example/studio/ethernetplcconfig/oem")]
    public class OemEthernetPlcConfigDto
    {
        /// <summary>
        /// PLC系列的顺序列表，将会以此顺序显示在 PLC 的下拉列表中
        /// </summary>
        [DataMember(Name = "Topmost", EmitDefaultValue = false)]
        public string Topmost { get; set; }
    }
}
