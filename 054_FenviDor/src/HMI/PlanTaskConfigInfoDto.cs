/*
 * Holds the project's scheduled tasks as a list of PlanTaskInfoDto, derived from
 * XmlFileModelBaseDto; a null list is omitted from the XML.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Model;


namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务
    /// </summary>
    [DataContract(Name = "PlanTaskConfigInfo", Namespace = DataContractConstants.Namespace)]
    public class PlanTaskConfigInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = "PlanTaskInfos", EmitDefaultValue = false)]
        public List<PlanTaskInfoDto> PlanTaskInfos { get; set; }
    }
}
