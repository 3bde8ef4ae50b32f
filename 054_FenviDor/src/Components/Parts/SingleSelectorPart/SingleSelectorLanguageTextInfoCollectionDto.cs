using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 单选语言文本信息列表数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SingleSelectorLanguageTextInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SingleSelectorLanguageTextInfoCollectionDto
    {
    }
}
