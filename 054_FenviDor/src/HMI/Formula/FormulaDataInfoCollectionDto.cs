using System.Runtime.Serialization;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方数据信息列表
    /// </summary>
    [DataContract(Name = "FormulaDataInfoCollection", Namespace = DataContractConstants.Namespace)]
    public class FormulaDataInfoCollectionDto
    {
    }
}
