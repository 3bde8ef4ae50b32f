using System;
using FenviDor.HMI;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    ///     打印画面来源与 Dto 之间的转换
    /// </summary>
    public static class PrintWindowSourceExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static PrintWindowSourceDto ToDto(this PrintWindowSource printWindowSource)
        {
            switch (printWindowSource)
            {
                case PrintWindowSource.CurrentWindow:
                    return PrintWindowSourceDto.CurrentWindow;
                case PrintWindowSource.ControlByRegister:
                    return PrintWindowSourceDto.ControlByRegister;
                case PrintWindowSource.AppointWindow:
                    return PrintWindowSourceDto.AppointWindow;
                default:
                    throw new InvalidCastException("unknown type:" + printWindowSource.GetType() + "." + printWindowSource);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static PrintWindowSource FromDto(this PrintWindowSourceDto printWindowSourceDto)
        {
            switch (printWindowSourceDto)
            {
                case PrintWindowSourceDto.CurrentWindow:
                    return PrintWindowSource.CurrentWindow;
                case PrintWindowSourceDto.ControlByRegister:
                    return PrintWindowSource.ControlByRegister;
                case PrintWindowSourceDto.AppointWindow:
                    return PrintWindowSource.AppointWindow;
                default:
                    throw new InvalidCastException("unknown type:" + printWindowSourceDto.GetType() + "." + printWindowSourceDto);
            }
        }
    }
}
