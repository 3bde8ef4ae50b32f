using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 监控寄存器集合
    /// </summary>
    [DataContract(Name = "MonitoringRegisterCollection", Namespace = DataContractConstants.Namespace)]
    public class MonitoringRegisterCollectionDto
    {
    }
}
