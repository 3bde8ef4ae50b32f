using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 语言对应的文本集合
    /// </summary>
    [DataContract(Name = "LanguageTextInfoCollection", Namespace = DataContractConstants.Namespace)]
    public class LanguageTextInfoCollectionDto
    {
    }

}
