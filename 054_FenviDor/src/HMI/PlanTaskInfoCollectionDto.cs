using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务
    /// </summary>
    [DataContract(Name = "PlanTaskInfoCollection", Namespace = _Constants.Namespace)]
    public class PlanTaskInfoCollectionDto
    {
    }
}
