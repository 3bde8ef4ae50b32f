using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 可变文本集合
    /// </summary>
    [DataContract(Name = "LableTextCollection", Namespace = _Constants.Namespace)]
    public class LableTextCollectionDto
    {
    }
}
