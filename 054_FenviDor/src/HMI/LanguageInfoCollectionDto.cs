using System.Runtime.Serialization;



namespace FenviDor.HMI
{
    /// <summary>
    /// 语言集合
    /// </summary>
    [DataContract(Name = "LanguageInfoCollection", Namespace = _Constants.Namespace)]
    public class LanguageInfoCollectionDto
    {
    }

}
