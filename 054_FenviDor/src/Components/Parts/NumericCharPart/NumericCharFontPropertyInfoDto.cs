using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件字体属性 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharFontPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharFontPropertyInfoDto
    {
        /// <summary>
        /// 字体信息
        /// </summary>
        [DataMember(Name = "NumericCharFont", EmitDefaultValue = false)]
        public FontInfoDto NumericCharFont { get; set; }

        /// <summary>
        /// 水平位置信息
        /// </summary>
        [DataMember(Name = "NumericCharHorizontalPosition", EmitDefaultValue = false)]
        public NumericCharHorizontalPositionInfoDto NumericCharHorizontalPosition { get; set; }

        /// <summary>
        /// 垂直位置信息
        /// </summary>
        [DataMember(Name = "NumericCharVerticalPosition", EmitDefaultValue = false)]
        public NumericCharVerticalPositionInfoDto NumericCharVerticalPosition { get; set; }
    }
}
