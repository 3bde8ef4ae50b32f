using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/字符串陈列件垂直位置信息 Dtoクラス
    /// </summary>
    [DataContract(Name = "NumericCharVerticalPositionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class NumericCharVerticalPositionInfoDto
    {
        /// <summary>
        /// 垂直对准方式
        /// </summary>
        [DataMember(Name = "NumericCharVerticalAlignmentType", EmitDefaultValue = false)]
        public NumericCharVerticalAlignmentTypeDto NumericCharVerticalAlignmentType { get; set; }

        /// <summary>
        /// 边界
        /// </summary>
        [DataMember(Name = "Margin", EmitDefaultValue = false)]
        public double Margin { get; set; }
    }
}
