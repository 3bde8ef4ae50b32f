/*
 * Translates a data block's direction between the HMI enum and its DTO enum, for LeftToRight,
 * RightToLeft, UpToDown and DownToUp. Both methods are plain switches that return the namesake
 * member, so the pair round-trips each of the four values unchanged. A value outside those four is
 * neither clamped nor defaulted. It throws InvalidCastException, whose message names the type and
 * the value.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    /// <summary>
    /// 资料方向类型扩展
    /// </summary>
    public static class DataBlockDirectionTypeExtension
    {
        /// <summary>
        /// 资料方向类型转化为数据传输层类型
        /// </summary>
        /// <param name="dataBlockDirectionType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto ToDto(this DataBlockDirectionType dataBlockDirectionType)
        {
            // Directions are matched by name, so LeftToRight never becomes RightToLeft, even if
            // the two enums order their members differently.
            switch (dataBlockDirectionType)
            {
                case DataBlockDirectionType.LeftToRight:
                    return FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.LeftToRight;
                case DataBlockDirectionType.RightToLeft:
                    return FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.RightToLeft;
                case DataBlockDirectionType.UpToDown:
                    return FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.UpToDown;
                case DataBlockDirectionType.DownToUp:
                    return FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.DownToUp;
            }
            // Reached only for a value that no case covers, for example an integer cast into the
            // enum. The message then ends in that number.
            throw new InvalidCastException("unknown type:" + dataBlockDirectionType.GetType() + "." + dataBlockDirectionType);
        }

        /// <summary>
        /// 数据传输层类型转化资料方向类型
        /// </summary>
        /// <param name="dataBlockDirectionTypeDto"></param>
        /// <returns></returns>
        public static DataBlockDirectionType FromDto(this FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto dataBlockDirectionTypeDto)
        {
            // Inverse of ToDto; keep these four cases in step with the ones above.
            switch (dataBlockDirectionTypeDto)
            {
                case FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.LeftToRight:
                    return DataBlockDirectionType.LeftToRight;
                case FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.RightToLeft:
                    return DataBlockDirectionType.RightToLeft;
                case FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.UpToDown:
                    return DataBlockDirectionType.UpToDown;
                case FenviDor.Components.Parts.DataBlockPart.DataBlockDirectionTypeDto.DownToUp:
                    return DataBlockDirectionType.DownToUp;
            }
            // The message uses the DTO type name, which marks the failing value as coming from the
            // transfer side.
            throw new InvalidCastException("unknown type:" + dataBlockDirectionTypeDto.GetType() + "." + dataBlockDirectionTypeDto);
        }
    }
}
