using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 开关转换语言文本信息列表 数据传输对象
    /// </summary>
    [DataContract(Name = "SwitchChangeLanguageTextInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeLanguageTextInfoCollectionDto
    {
    }
}
