using FenviDor.GraphicsDesign;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件显示设定属性 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharDisplaySettingPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharDisplaySettingPropertyInfoDto
    {
        /// <summary>
        /// 位置相关设定
        /// </summary>
        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public GraphicsPositionDto Position { get; set; }
    }
}
