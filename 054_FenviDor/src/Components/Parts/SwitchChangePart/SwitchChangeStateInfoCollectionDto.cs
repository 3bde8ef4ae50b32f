using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 开关转换状态信息列表数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SwitchChangeStateInfoCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SwitchChangeStateInfoCollectionDto
    {
    }
}
