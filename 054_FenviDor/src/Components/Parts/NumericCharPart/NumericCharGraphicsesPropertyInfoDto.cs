using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件图像属性 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharGraphicsesPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharGraphicsesPropertyInfoDto
    {
    }
}
