/*
 * Shape kinds as a data contract enum; the contract name GeometricType, not the C# type name,
 * identifies it in serialized data.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    /// <summary>
    /// Members are numbered 0 to 5 in declared order.
    /// </summary>
    [DataContract(Name = "GeometricType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum GeometricTypeDto {

        [EnumMember(Value = "Line")]
        Line,

        [EnumMember(Value = "Ellipse")]
        Ellipse,

        [EnumMember(Value = "Rect")]
        Rect,

        [EnumMember(Value = "Image")]
        Image,

        [EnumMember(Value = "Polygon")]
        Polygon,

        [EnumMember(Value = "Pie")]
        Pie

    }

}
