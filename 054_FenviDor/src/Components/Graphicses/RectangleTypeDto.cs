/*
 * Shape variants a rectangle component can take, each serialized by its EnumMember string.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 矩形类型
    /// </summary>
    [DataContract(Name = "RectangleType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum RectangleTypeDto
    {
        /// <summary>
        /// 矩形
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Rectangle")]
        Rectangle,
        /// <summary>
        /// 正方形
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Square")]
        Square,
        /// <summary>
        /// DashLine has value 2 and is written as "DashLine". Serialized data holds the string, so
        /// changing it would stop saved values from reading back.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "DashLine")]
        DashLine,
    }
}
