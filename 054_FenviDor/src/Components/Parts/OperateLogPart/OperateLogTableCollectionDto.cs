using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志表格表格集合
    /// </summary>
    [DataContract(Name = Consts.FSSchema.OperateLogTableCollection, Namespace = DataContractConstants.Namespace)]
    public class OperateLogTableCollectionDto
    {
          
    }
}
