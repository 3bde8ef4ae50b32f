/*
 * Chooses the window to print: the current one, one set by a register, or an appointed one. A type
 * converter handles conversion.
 */
using System.ComponentModel;
using FenviDor.Hmi.Configurations.ExtendedProperty;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 画面打印时的源.
    /// </summary>
    [TypeConverter(typeof (PrintWindowSourceConverter))]
    public enum PrintWindowSource
    {
        CurrentWindow = 0,
        ControlByRegister = 1,
        AppointWindow = 2,
    }
}
