/*
 * Color mode for the designer's grid, stored by EnumMember string; Setting is value 0 and so the
 * default when nothing is assigned.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Extensions.Grid
{

    [DataContract(Name = "GridColorType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum GridColorTypeDto
    {
        /// <summary>
        /// 设定模式
        /// </summary>
        [EnumMember(Value = "Setting")] Setting,
        /// <summary>
        /// 反色模式
        /// </summary>
        [EnumMember(Value = "Reverse")] Reverse
    }
}
