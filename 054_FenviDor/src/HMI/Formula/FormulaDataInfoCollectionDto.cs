using System.Runtime.Serialization;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方数据信息列表
    /// </summary>
    [DataContract(Name = "FormulaDataInfoCollection", Namespace = XNames.CommonNS)]
    public class FormulaDataInfoCollectionDto
    {
    }
}
