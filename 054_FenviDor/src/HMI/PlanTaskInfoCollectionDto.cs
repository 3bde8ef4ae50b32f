using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务
    /// </summary>
    [DataContract(Name = "PlanTaskInfoCollection", Namespace = DataContractConstants.Namespace)]
    public class PlanTaskInfoCollectionDto
    {
    }
}
