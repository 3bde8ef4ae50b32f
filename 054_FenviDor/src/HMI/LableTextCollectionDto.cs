using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 可变文本集合
    /// </summary>
    [DataContract(Name = "LableTextCollection", Namespace = DataContractConstants.Namespace)]
    public class LableTextCollectionDto
    {
    }
}
