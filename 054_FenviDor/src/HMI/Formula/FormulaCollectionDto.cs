using System.Runtime.Serialization;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方集合
    /// </summary>
    [DataContract(Name = "FormulaCollection", Namespace = DataContractConstants.Namespace)]
    public class FormulaCollectionDto
    {
    }
}
