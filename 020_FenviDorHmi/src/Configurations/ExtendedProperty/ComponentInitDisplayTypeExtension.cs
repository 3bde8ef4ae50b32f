using System;
using FenviDor.HMI;

namespace FenviDor.Hmi.Configurations.ExtendedProperty
{
    /// <summary>
    ///     组件初始显示方式与 Dto 之间的转换
    /// </summary>
    public static class ComponentInitDisplayTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static ComponentInitDisplayTypeDto ToDto(this ComponentInitDisplayType initDisplayType)
        {
            switch (initDisplayType)
            {
                case ComponentInitDisplayType.NeverDisplay:
                    return ComponentInitDisplayTypeDto.NeverDisplay;
                case ComponentInitDisplayType.DisplayFirstStatus:
                    return ComponentInitDisplayTypeDto.DisplayFirstStatus;
                case ComponentInitDisplayType.DisplayZero:
                    return ComponentInitDisplayTypeDto.DisplayZero;
                default:
                    throw new InvalidCastException("unknown type:" + initDisplayType.GetType() + "." + initDisplayType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static ComponentInitDisplayType FromDto(this ComponentInitDisplayTypeDto initDisplayTypeDto)
        {
            switch (initDisplayTypeDto)
            {
                case ComponentInitDisplayTypeDto.NeverDisplay:
                    return ComponentInitDisplayType.NeverDisplay;
                case ComponentInitDisplayTypeDto.DisplayFirstStatus:
                    return ComponentInitDisplayType.DisplayFirstStatus;
                case ComponentInitDisplayTypeDto.DisplayZero:
                    return ComponentInitDisplayType.DisplayZero;
                default:
                    throw new InvalidCastException("unknown type:" + initDisplayTypeDto.GetType() + "." + initDisplayTypeDto);
            }
        }
    }
}
