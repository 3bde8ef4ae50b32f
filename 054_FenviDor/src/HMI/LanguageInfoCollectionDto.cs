using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 语言集合
    /// </summary>
    [DataContract(Name = "LanguageInfoCollection", Namespace = DataContractConstants.Namespace)]
    public class LanguageInfoCollectionDto
    {
    }

}
