/*
 * Converts the No or Yes pop-key setting between the HMI enum and its DTO in
 * FenviDor.Components.Parts.NumericCharPart. It uses one two-case switch per direction.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart
{
    using System;
    using FenviDor.Components.Parts.NumericCharPart;

    /// <summary>
    /// 类型 SettingPopKeyDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class SettingPopKeyExtension
    {
        /// <summary>
        /// 将 <see cref="SettingPopKey"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.NumericCharPart.SettingPopKeyDto ToDto(this SettingPopKey settingPopKey)
        {
            // The setting is an enum, not a bool, so No and Yes are matched by name. Any other
            // integer cast to the enum reaches default and throws InvalidCastException.
            switch (settingPopKey)
            {
                case SettingPopKey.No:
                    return SettingPopKeyDto.No;
                case SettingPopKey.Yes:
                    return SettingPopKeyDto.Yes;
                default:
                    throw new System.InvalidCastException("unknown type:" + settingPopKey.GetType() + "." + settingPopKey.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="SettingPopKeyDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey FromDto(this FenviDor.Components.Parts.NumericCharPart.SettingPopKeyDto settingPopKeyDto)
        {
            // This is the mirror of ToDto, so No and Yes each round-trip to themselves. A value
            // outside the two names throws with the enum type and the value in its message.
            switch (settingPopKeyDto)
            {
                case SettingPopKeyDto.No:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey.No;
                case SettingPopKeyDto.Yes:
                    return FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey.Yes;
                default:
                    throw new System.InvalidCastException("unknown type:" + settingPopKeyDto.GetType() + "." + settingPopKeyDto.ToString());
            }
        }
    }
}
