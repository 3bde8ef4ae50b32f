using System.Runtime.Serialization;
using FenviDor.Components.Parts;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警和提示物理组件的设置详细信息的集合
    /// Detail info collection about AlertAndEvent component.
    /// </summary>
    [DataContract(Name = "AlertAndEventItemCollection", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventItemCollectionDto
    {}
}
