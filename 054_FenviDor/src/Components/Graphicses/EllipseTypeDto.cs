using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 椭圆类型
    /// </summary>
    [DataContract(Name = "EllipseType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum EllipseTypeDto
    {
        /// <summary>
        /// 椭圆
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Ellipse")]
        Ellipse,
        /// <summary>
        /// 圆形
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Circle")]
        Circle,
    }
}
