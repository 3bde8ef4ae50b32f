/*
 * Converts the window type between WindowType and HMIWindowTypeDto, covering Basic, Public,
 * Keyboard, System, DropDown and RightDown. Each direction switches on the member and returns the
 * member of the same name, so ToDto and FromDto undo each other for these six types. Any other
 * value throws InvalidCastException whose message joins the type name, a dot and the value.
 */
using System;
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// <see cref="WindowType"/>的扩展方法
    /// </summary>
    public static class WindowTypeExtension
    {
        /// <summary>
        /// 将<see cref="WindowType"/>转换为<see cref="HMIWindowTypeDto"/>
        /// </summary>
        public static HMIWindowTypeDto ToDto(this WindowType windowType)
        {
            switch (windowType)
            {
                // Matching is by member, not by number, so the two enums may number their members
                // differently.
                case WindowType.Basic:
                {
                    return HMIWindowTypeDto.Basic;
                }

                case WindowType.Public:
                {
                    return HMIWindowTypeDto.Public;
                }

                case WindowType.Keyboard:
                {
                    return HMIWindowTypeDto.Keyboard;
                }

                case WindowType.System:
                {
                    return HMIWindowTypeDto.System;
                }

                case WindowType.DropDown:
                {
                    return HMIWindowTypeDto.DropDown;
                }

                case WindowType.RightDown:
                {
                    return HMIWindowTypeDto.RightDown;
                }

                // An integer cast to WindowType outside the six members reaches here and stops the
                // conversion.
                default:
                {
                    throw new InvalidCastException("unknown type:" + windowType.GetType() + "." + windowType);
                }
            }
        }

        /// <summary>
        /// 将<see cref="HMIWindowTypeDto"/>转换为<see cref="WindowType"/>
        /// </summary>
        public static WindowType FromDto(this HMIWindowTypeDto hmiWindowTypeDto)
        {
            // Same six cases as ToDto in the same order; the order has no effect because each case
            // returns at once.
            switch (hmiWindowTypeDto)
            {
                case HMIWindowTypeDto.Basic:
                {
                    return WindowType.Basic;
                }

                case HMIWindowTypeDto.Public:
                {
                    return WindowType.Public;
                }

                case HMIWindowTypeDto.Keyboard:
                {
                    return WindowType.Keyboard;
                }

                case HMIWindowTypeDto.System:
                {
                    return WindowType.System;
                }

                case HMIWindowTypeDto.DropDown:
                {
                    return WindowType.DropDown;
                }

                case HMIWindowTypeDto.RightDown:
                {
                    return WindowType.RightDown;
                }

                // A DTO value outside the six types throws instead of defaulting to Basic.
                default:
                {
                    throw new InvalidCastException("unknown type:" + hmiWindowTypeDto.GetType() + "." + hmiWindowTypeDto);
                }
            }
        }
    }
}
