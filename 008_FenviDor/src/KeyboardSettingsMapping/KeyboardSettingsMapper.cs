/*
 * Turns a keyboard configuration into a ControlStyleInfo. ToControlStyleInfo creates a fresh style
 * and has ApplyKeyboardFlags OR bit flags into StyleFlags. Only for the virtual keyboard does it
 * then look up the popup window's build id and, for an assigned position, copy fixed coordinates.
 * The flag step runs first because it also checks the enum values and throws on unknown ones, even
 * when the early return would follow.
 */
namespace KeyboardSettingsMapping
{
    using System;
    using System.ComponentModel;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Models.Components.Common.Keyboard;
    using ServiceAccess;

    /// <summary>
    /// Maps the keyboard settings of an input control onto its runtime style data.
    /// </summary>
    internal static class KeyboardSettingsMapper
    {
        /// <summary>
        /// Each flag is a distinct bit, so combinations OR together without clashing. For example,
        /// a virtual keyboard at the Left position that pops TopLeft yields 1 | 256 | 4096 = 4353.
        /// </summary>
        private const uint PopupKeyboardFlag = 1u;
        private const uint AssignedPositionFlag = 2u;
        private const uint CenterPositionFlag = 4u;
        private const uint AlignLeftFlag = 256u;
        private const uint AlignRightFlag = 512u;
        private const uint AlignTopFlag = 4096u;
        private const uint AlignBottomFlag = 8192u;

        public static ControlStyleInfo ToControlStyleInfo( this object config, object context, Guid windowId )
        {
            // These casts throw InvalidCastException if config is not a KeyboardConfigData. The
            // context cast further down runs only on the virtual-keyboard path.
            KeyboardConfigData keyboardConfig = ( KeyboardConfigData ) config;
            ControlStyleInfo style = new ControlStyleInfo();
            ApplyKeyboardFlags( keyboardConfig, style );

            // The system keyboard leaves StyleFlags at its initial value and gets no popup window
            // id or position.
            if ( keyboardConfig.UsePopKeyBoard != NumericCharPart.SettingPopKey.VirtualKeyBoard )
            {
                return style;
            }

            ServiceLocator services = ( ServiceLocator ) ( ( BuildContext ) context ).Services;
            style.PopupWindowId = ( ( IWindowCatalog ) services.DeviceStore ).GetWindowBuildId( windowId );

            KeyBoardSettingData setting = ( KeyBoardSettingData ) keyboardConfig.KeyBoardSetting;
            // Right is the case that ApplyKeyboardFlags marks with AssignedPositionFlag, so
            // coordinates are filled exactly when that flag is set. Convert.ToInt16 throws
            // OverflowException for values outside -32768..32767.
            if ( setting.KeyBoardPosition == NumericCharPart.SettingKeyPosition.Right )
            {
                style.PopupPosition = new KeyPositionData()
                {
                    X = Convert.ToInt16( setting.AssignedXPosition ),
                    Y = Convert.ToInt16( setting.AssignedYPosition )
                };
            }

            return style;
        }

        private static void ApplyKeyboardFlags( KeyboardConfigData config, ControlStyleInfo style )
        {
            NumericCharPart.SettingPopKey popKey = config.UsePopKeyBoard;
            // The system keyboard returns before any position is read, so its KeyBoardSetting is
            // never cast or inspected.
            switch ( popKey )
            {
                case NumericCharPart.SettingPopKey.SystemKeyBoard:
                    return;
                case NumericCharPart.SettingPopKey.VirtualKeyBoard:
                    style.StyleFlags = style.StyleFlags | PopupKeyboardFlag;
                    break;
                default:
                    throw new InvalidEnumArgumentException( popKey.ToString() );
            }

            KeyBoardSettingData setting = ( KeyBoardSettingData ) config.KeyBoardSetting;
            NumericCharPart.SettingKeyPosition position = setting.KeyBoardPosition;
            // Center and Right finish here with a single position flag: Center gives 1 | 4 = 5 and
            // Right gives 1 | 2 = 3. Only Left continues to the alignment switch below.
            switch ( position )
            {
                case NumericCharPart.SettingKeyPosition.Center:
                    style.StyleFlags = style.StyleFlags | CenterPositionFlag;
                    return;
                case NumericCharPart.SettingKeyPosition.Right:
                    style.StyleFlags = style.StyleFlags | AssignedPositionFlag;
                    return;
                case NumericCharPart.SettingKeyPosition.Left:
                    break;
                default:
                    throw new InvalidEnumArgumentException( position.ToString() );
            }

            NumericCharPart.KeyPopPosition popPosition = setting.KeyPopPosition;
            switch ( popPosition )
            {
                // Center alignment adds no bit, so the Left position with a centered popup ends
                // with only PopupKeyboardFlag set.
                case NumericCharPart.KeyPopPosition.Center:
                    break;
                case NumericCharPart.KeyPopPosition.Top:
                    style.StyleFlags = style.StyleFlags | AlignTopFlag;
                    break;
                case NumericCharPart.KeyPopPosition.Bottom:
                    style.StyleFlags = style.StyleFlags | AlignBottomFlag;
                    break;
                case NumericCharPart.KeyPopPosition.Left:
                    style.StyleFlags = style.StyleFlags | AlignLeftFlag;
                    break;
                case NumericCharPart.KeyPopPosition.TopLeft:
                    style.StyleFlags = style.StyleFlags | AlignLeftFlag | AlignTopFlag;
                    break;
                case NumericCharPart.KeyPopPosition.BottomLeft:
                    style.StyleFlags = style.StyleFlags | AlignLeftFlag | AlignBottomFlag;
                    break;
                case NumericCharPart.KeyPopPosition.Right:
                    style.StyleFlags = style.StyleFlags | AlignRightFlag;
                    break;
                case NumericCharPart.KeyPopPosition.TopRight:
                    style.StyleFlags = style.StyleFlags | AlignRightFlag | AlignTopFlag;
                    break;
                case NumericCharPart.KeyPopPosition.BottomRight:
                    style.StyleFlags = style.StyleFlags | AlignRightFlag | AlignBottomFlag;
                    break;
                // Unlike the two earlier switches, an unknown alignment throws
                // InvalidOperationException, with the value's name in the message.
                default:
                    throw new InvalidOperationException( string.Concat( "KeyPopPosition数据异常:", popPosition.ToString() ) );
            }
        }
    }
}
