/*
 * Converts the data block scale's min/max setting, UseExist or CustomSet, between the HMI enum and
 * its DTO enum. Each of the two members maps to its namesake in both directions. Any other value
 * throws InvalidCastException instead of falling back to either choice.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    /// <summary>
    /// 资料方格类型的扩展
    /// </summary>
    public static class DataBlockScaleMinMaxTypeExtension
    {
        /// <summary>
        /// 资料方格类型转化为数据传输层的类型
        /// </summary>
        /// <param name="dataBlockScaleMinMaxType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.DataBlockPart.DataBlockScaleMinMaxTypeDto ToDto(this DataBlockScaleMinMaxType dataBlockScaleMinMaxType)
        {
            // Because the mapping is by name, CustomSet stays CustomSet through a ToDto then
            // FromDto round trip and is never reset to UseExist.
            switch (dataBlockScaleMinMaxType)
            {
                case DataBlockScaleMinMaxType.UseExist:
                    return FenviDor.Components.Parts.DataBlockPart.DataBlockScaleMinMaxTypeDto.UseExist;
                case DataBlockScaleMinMaxType.CustomSet:
                    return FenviDor.Components.Parts.DataBlockPart.DataBlockScaleMinMaxTypeDto.CustomSet;
            }
            // An unmatched value ends here and nothing is returned for it. The message carries the
            // HMI type name and the value.
            throw new InvalidCastException("unknown type:" + dataBlockScaleMinMaxType.GetType() + "." + dataBlockScaleMinMaxType);
        }

        /// <summary>
        /// 数据传输层类型转化为资料方格类型
        /// </summary>
        /// <param name="dataBlockScaleMinMaxTypeDto"></param>
        /// <returns></returns>
        public static DataBlockScaleMinMaxType FromDto(this FenviDor.Components.Parts.DataBlockPart.DataBlockScaleMinMaxTypeDto dataBlockScaleMinMaxTypeDto)
        {
            // Mirror of ToDto; each DTO member has exactly one HMI counterpart.
            switch (dataBlockScaleMinMaxTypeDto)
            {
                case FenviDor.Components.Parts.DataBlockPart.DataBlockScaleMinMaxTypeDto.UseExist:
                    return DataBlockScaleMinMaxType.UseExist;
                case FenviDor.Components.Parts.DataBlockPart.DataBlockScaleMinMaxTypeDto.CustomSet:
                    return DataBlockScaleMinMaxType.CustomSet;
            }
            // The message names the DTO type, so a failure in this direction can be told apart
            // from one in ToDto.
            throw new InvalidCastException("unknown type:" + dataBlockScaleMinMaxTypeDto.GetType() + "." + dataBlockScaleMinMaxTypeDto);
        }
    }
}
