/*
 * Turns keyboard settings into a KeyBdCtr that holds bit flags and, for pop-up keyboards, a window
 * build id and a fixed position. BuildKeyboardContext first calls ApplyKeyConfiguration, which ORs
 * bits into _flag from the pop-up mode, the placement and the pop direction, then fills in the id
 * and position itself. Both methods take untyped objects and cast them, so a config that is not
 * KeyboardConfigData throws InvalidCastException. Enum values outside the handled cases throw
 * rather than being ignored.
 */
using System;
using System.ComponentModel;
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using WindowLookups;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace KeyboardInterop
{
    internal static class KeyboardStateMapper
    {
        /// <summary>
        /// Builds a fresh control for one window; context must be an IBuildContext for the id
        /// lookup to succeed, and windowId is the key passed to the window manager.
        /// </summary>
        public static KeyBdCtr BuildKeyboardContext(this object config, object context, Guid windowId)
        {
            KeyboardConfigData keyboardConfig = (KeyboardConfigData)config;
            KeyBdCtr f = new KeyBdCtr();
            // Flags are set before the early returns, so a non-pop-up keyboard still comes back
            // carrying whatever ApplyKeyConfiguration set.
            ApplyKeyConfiguration(config, f);
            // Only a pop-up keyboard needs a window id and position, so every other setting
            // returns with just the flags.
            if (keyboardConfig.UsePopKeyBoard != NumericCharPart.SettingPopKey.Yes)
            {
                return f;
            }
            try
            {
                // If the context cast or the lookup throws, the exception is swallowed and _id
                // keeps the value the constructor gave it, so the position step still runs.
                IWindowLookup windowLookup = ((IBuildContext)context).Services.WindowManager();
                f._id = windowLookup.GetWindowBuildId(windowId);
            }
            catch
            {
            }
            // Only the Assigned placement carries explicit coordinates. Auto and General
            // keyboards leave _pos unset.
            if (keyboardConfig.KeyBoardSetting.KeyBoardPosition != NumericCharPart.SettingKeyPosition.Assigned)
            {
                return f;
            }
            // Convert.ToInt16 throws OverflowException for a coordinate outside -32768 to 32767;
            // for example X 100 and Y 250 give _pos (100, 250).
            f._pos = new Point() { _x = Convert.ToInt16(keyboardConfig.KeyBoardSetting.AssignedXPosition), _y = Convert.ToInt16(keyboardConfig.KeyBoardSetting.AssignedYPosition) };
            return f;
        }

        /// <summary>
        /// Only ORs bits into the existing _flag, so calling it twice on the same control sets the
        /// same bits again with no further change.
        /// </summary>
        internal static void ApplyKeyConfiguration(object config, object control)
        {
            KeyboardConfigData keyboardConfig = (KeyboardConfigData)config;
            KeyBdCtr ctr = (KeyBdCtr)control;

            NumericCharPart.SettingPopKey popKey = keyboardConfig.UsePopKeyBoard;
            switch (popKey)
            {
                case NumericCharPart.SettingPopKey.No:
                    // A non-pop-up keyboard gets no bits at all, and placement and direction are
                    // never read.
                    return;
                case NumericCharPart.SettingPopKey.Yes:
                    ctr._flag = ctr._flag | 1u;
                    break;
                default:
                    throw new InvalidEnumArgumentException(popKey.ToString());
            }

            NumericCharPart.SettingKeyPosition position = keyboardConfig.KeyBoardSetting.KeyBoardPosition;
            switch (position)
            {
                // Auto and Assigned return here, so the pop direction is read only for General.
                case NumericCharPart.SettingKeyPosition.Auto:
                    // A pop-up keyboard with Auto placement ends with 0x1 | 0x4 = 0x5.
                    ctr._flag = ctr._flag | 4u;
                    return;
                case NumericCharPart.SettingKeyPosition.Assigned:
                    // A pop-up keyboard with Assigned placement ends with 0x1 | 0x2 = 0x3; the
                    // coordinates are added later by BuildKeyboardContext.
                    ctr._flag = ctr._flag | 2u;
                    return;
                case NumericCharPart.SettingKeyPosition.General:
                    break;
                default:
                    throw new InvalidEnumArgumentException(position.ToString());
            }

            NumericCharPart.KeyPopPosition popPosition = keyboardConfig.KeyBoardSetting.KeyPopPosition;
            // Direction bits combine: 0x100 left, 0x200 right, 0x1000 up, 0x2000 down. For
            // example, a pop-up keyboard that follows the input down-left gets 0x1 | 0x100 |
            // 0x2000 = 0x2101. Center adds no direction bits.
            switch (popPosition)
            {
                case NumericCharPart.KeyPopPosition.Center_Center:
                    break;
                case NumericCharPart.KeyPopPosition.Center_Up:
                    ctr._flag = ctr._flag | 0x1000u;
                    break;
                case NumericCharPart.KeyPopPosition.Center_Down:
                    ctr._flag = ctr._flag | 0x2000u;
                    break;
                case NumericCharPart.KeyPopPosition.Left_Center:
                    ctr._flag = ctr._flag | 0x100u;
                    break;
                case NumericCharPart.KeyPopPosition.Left_Up:
                    ctr._flag = ctr._flag | 0x100u | 0x1000u;
                    break;
                case NumericCharPart.KeyPopPosition.Left_Down:
                    ctr._flag = ctr._flag | 0x100u | 0x2000u;
                    break;
                case NumericCharPart.KeyPopPosition.Right_Center:
                    ctr._flag = ctr._flag | 0x200u;
                    break;
                case NumericCharPart.KeyPopPosition.Right_Up:
                    ctr._flag = ctr._flag | 0x200u | 0x1000u;
                    break;
                case NumericCharPart.KeyPopPosition.Right_Down:
                    ctr._flag = ctr._flag | 0x200u | 0x2000u;
                    break;
                default:
                    // An unknown direction throws InvalidOperationException here, while the
                    // earlier switches throw InvalidEnumArgumentException.
                    throw new InvalidOperationException(String.Concat("KeyPopPosition数据异常:", popPosition.ToString()));
            }
        }
    }
}
