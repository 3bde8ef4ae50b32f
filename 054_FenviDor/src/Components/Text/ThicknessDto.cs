using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Components.Text
{
    ///<summary>
    /// 文字边距
    /// </summary>
    [DataContract(Name = "Thickness", Namespace = DataContractConstants.Namespace)]
    public class ThicknessDto
    {
        /// <summary>
        /// 下边距。
        /// </summary>
        [DataMember(Name = "Bottom", EmitDefaultValue = false)]
        public double Bottom { get; set; }

        /// <summary>
        /// 左边距。
        /// </summary>
        [DataMember(Name = "Left", EmitDefaultValue = false)]
        public double Left { get; set; }

        /// <summary>
        /// 右边距。
        /// </summary>
        [DataMember(Name = "Right", EmitDefaultValue = false)]
        public double Right { get; set; }

        /// <summary>
        /// 上边距。
        /// </summary>
        [DataMember(Name = "Top", EmitDefaultValue = false)]
        public double Top { get; set; }
    }
}
