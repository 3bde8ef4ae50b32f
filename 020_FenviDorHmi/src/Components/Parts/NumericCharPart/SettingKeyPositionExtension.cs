/*
 * Converts the setting key position (Auto, General or Assigned) between the HMI enum and its DTO
 * in FenviDor.Components.Parts.NumericCharPart. Each member is paired with its namesake in both
 * directions, so values come back unchanged after a round trip.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 SettingKeyPositionDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class SettingKeyPositionExtension
    {
        /// <summary>
        /// 将 <see cref="SettingKeyPosition"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.SettingKeyPositionDto ToDto(this SettingKeyPosition settingKeyPosition)
        {
            // Auto is converted as an ordinary member; nothing here resolves it to a concrete
            // position.
            switch (settingKeyPosition)
            {
                case SettingKeyPosition.Auto:
                    return SettingKeyPositionDto.Auto;
                case SettingKeyPosition.General:
                    return SettingKeyPositionDto.General;
                case SettingKeyPosition.Assigned:
                    return SettingKeyPositionDto.Assigned;
                // Any other value throws InvalidCastException. The message is the full enum type
                // name, a dot and the value's ToString text.
                default:
                    throw new System.InvalidCastException("unknown type:" + settingKeyPosition.GetType() + "." + settingKeyPosition.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="SettingKeyPositionDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.SettingKeyPosition FromDto(this FenviDor.Components.Parts.NumericCharPart.SettingKeyPositionDto settingKeyPositionDto)
        {
            // This is the reverse of ToDto with the same three cases. A new position must be added
            // to both switches together.
            switch (settingKeyPositionDto)
            {
                case SettingKeyPositionDto.Auto:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.SettingKeyPosition.Auto;
                case SettingKeyPositionDto.General:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.SettingKeyPosition.General;
                case SettingKeyPositionDto.Assigned:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.SettingKeyPosition.Assigned;
                default:
                    throw new System.InvalidCastException("unknown type:" + settingKeyPositionDto.GetType() + "." + settingKeyPositionDto.ToString());
            }
        }
    }
}
