using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件增强效果属性 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharSpecialEffectsPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharSpecialEffectsPropertyInfoDto
    {
    }
}
