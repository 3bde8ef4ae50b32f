using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件水平位置信息 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharHorizontalPositionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharHorizontalPositionInfoDto
    {
        /// <summary>
        /// 水平对准类别
        /// </summary>
        [DataMember(Name = "NumericCharHorizontalAlignmentType", EmitDefaultValue = false)]
        public NumericCharHorizontalAlignmentTypeDto NumericCharHorizontalAlignmentType { get; set; }

        /// <summary>
        /// 边距
        /// </summary>
        [DataMember(Name = "Margin", EmitDefaultValue = false)]
        public double Margin { get; set; }
    }
}
