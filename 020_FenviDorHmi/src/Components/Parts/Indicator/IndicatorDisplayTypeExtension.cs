/*
 * Converts the indicator display mode between the HMI enum in this namespace and the DTO enum in
 * FenviDor.Components.Parts.SwitchPart. Both directions match by name across the same four modes:
 * RegisterMode, AutoLoopMode, FaultStepSelect and DisplayingSystemState. A value passed through
 * ToDto and then FromDto comes back as itself.
 */
namespace FenviDor.Hmi.Components.Parts.Indicator
{
    using System;

    /// <summary>
    /// 类型 IndicatorDisplayTypeDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class IndicatorDisplayTypeExtension
    {
        /// <summary>
        /// 将 <see cref="IndicatorDisplayType"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto ToDto(this IndicatorDisplayType indicatorDisplayType)
        {
            // The switch compares exact values. A mode added to IndicatorDisplayType without a
            // case here reaches default and throws InvalidCastException rather than being mapped
            // to some other mode.
            switch (indicatorDisplayType)
            {
                case IndicatorDisplayType.RegisterMode:
                    return FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.RegisterMode;
                case IndicatorDisplayType.AutoLoopMode:
                    return FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.AutoLoopMode;
                case IndicatorDisplayType.FaultStepSelect:
                    return FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.FaultStepSelect;
                case IndicatorDisplayType.DisplayingSystemState:
                    return FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.DisplayingSystemState;
                default:
                    // The message is built from GetType, which gives the enum's full type name,
                    // and from ToString, so it names both the enum and the value that could not be
                    // converted.
                    throw new System.InvalidCastException("unknown type:" + indicatorDisplayType.GetType() + "." + indicatorDisplayType.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.Indicator.IndicatorDisplayType FromDto(this FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto indicatorDisplayTypeDto)
        {
            // The DTO enum is written with its full name because no using directive brings
            // SwitchPart into scope. Its four cases must stay in step with those in ToDto.
            switch (indicatorDisplayTypeDto)
            {
                case FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.RegisterMode:
                    return FenviDor.Hmi.Components.Parts.Indicator.IndicatorDisplayType.RegisterMode;
                case FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.AutoLoopMode:
                    return FenviDor.Hmi.Components.Parts.Indicator.IndicatorDisplayType.AutoLoopMode;
                case FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.FaultStepSelect:
                    return FenviDor.Hmi.Components.Parts.Indicator.IndicatorDisplayType.FaultStepSelect;
                case FenviDor.Components.Parts.SwitchPart.IndicatorDisplayTypeDto.DisplayingSystemState:
                    return FenviDor.Hmi.Components.Parts.Indicator.IndicatorDisplayType.DisplayingSystemState;
                default:
                    throw new System.InvalidCastException("unknown type:" + indicatorDisplayTypeDto.GetType() + "." + indicatorDisplayTypeDto.ToString());
            }
        }
    }
}
