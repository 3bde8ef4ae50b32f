/*
 * Converts the offset direction, Left or Right, between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. Members are paired by name in both directions.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 OffSetTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class OffSetTypeExtension
    {
        /// <summary>
        /// 将 <see cref="OffSetType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.OffSetTypeDto ToDto(this OffSetType offSetType)
        {
            // Any value besides Left and Right throws InvalidCastException naming the enum type
            // and the value.
            switch (offSetType)
            {
                case OffSetType.Left:
                    return OffSetTypeDto.Left;
                case OffSetType.Right:
                    return OffSetTypeDto.Right;
                default:
                    throw new System.InvalidCastException("unknown type:" + offSetType.GetType() + "." + offSetType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="OffSetTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.OffSetType FromDto(this FenviDor.Components.Parts.NumericCharPart.OffSetTypeDto offSetTypeDto)
        {
            // This is the mirror of ToDto, so Left and Right each round-trip to themselves. A new
            // direction needs a case in both switches.
            switch (offSetTypeDto)
            {
                case OffSetTypeDto.Left:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OffSetType.Left;
                case OffSetTypeDto.Right:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.OffSetType.Right;
                default:
                    throw new System.InvalidCastException("unknown type:" + offSetTypeDto.GetType() + "." + offSetTypeDto.ToString());
            }
        }
    }
}
