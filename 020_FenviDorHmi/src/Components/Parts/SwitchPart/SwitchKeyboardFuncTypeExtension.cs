/*
 * Maps the ten SwitchKeyboardFuncType members, from Return to None, onto the like-named
 * SwitchKeyboardFuncTypeDto members and back. ToDto and FromDto are stateless extension methods
 * built on switch expressions, so either can be called on its own. None is a listed member like
 * the others and converts normally; only values with no arm reach the throwing discard.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchKeyboardFuncTypeExtension {
    public static SwitchKeyboardFuncTypeDto ToDto(this SwitchKeyboardFuncType switchKeyboardFuncType) {
        // None has its own arm, so it converts instead of counting as missing. An unlisted value
        // gets no default member and throws InvalidCastException.
        return switchKeyboardFuncType switch {
            SwitchKeyboardFuncType.Return => SwitchKeyboardFuncTypeDto.Return,
            SwitchKeyboardFuncType.Backspace => SwitchKeyboardFuncTypeDto.Backspace,
            SwitchKeyboardFuncType.Clear => SwitchKeyboardFuncTypeDto.Clear,
            SwitchKeyboardFuncType.Cancel => SwitchKeyboardFuncTypeDto.Cancel,
            SwitchKeyboardFuncType.Unicode => SwitchKeyboardFuncTypeDto.Unicode,
            SwitchKeyboardFuncType.MoveCursor => SwitchKeyboardFuncTypeDto.MoveCursor,
            SwitchKeyboardFuncType.SelectText => SwitchKeyboardFuncTypeDto.SelectText,
            SwitchKeyboardFuncType.ManipulateText => SwitchKeyboardFuncTypeDto.ManipulateText,
            SwitchKeyboardFuncType.MapKeyboard => SwitchKeyboardFuncTypeDto.MapKeyboard,
            SwitchKeyboardFuncType.None => SwitchKeyboardFuncTypeDto.None,
            _ => throw new InvalidCastException("unknown type:" + switchKeyboardFuncType.GetType() + "." + switchKeyboardFuncType)
        };
    }

    /// <summary>
    /// Reverse mapping; the ten arms must match ToDto one for one, or a value can be saved but not
    /// loaded back.
    /// </summary>
    public static SwitchKeyboardFuncType FromDto(this SwitchKeyboardFuncTypeDto switchKeyboardFuncTypeDto) {
        // The throw message is built from the Dto enum's type and the value, so an undefined
        // number prints as that number and shows which value had no arm.
        return switchKeyboardFuncTypeDto switch {
            SwitchKeyboardFuncTypeDto.Return => SwitchKeyboardFuncType.Return,
            SwitchKeyboardFuncTypeDto.Backspace => SwitchKeyboardFuncType.Backspace,
            SwitchKeyboardFuncTypeDto.Clear => SwitchKeyboardFuncType.Clear,
            SwitchKeyboardFuncTypeDto.Cancel => SwitchKeyboardFuncType.Cancel,
            SwitchKeyboardFuncTypeDto.Unicode => SwitchKeyboardFuncType.Unicode,
            SwitchKeyboardFuncTypeDto.MoveCursor => SwitchKeyboardFuncType.MoveCursor,
            SwitchKeyboardFuncTypeDto.SelectText => SwitchKeyboardFuncType.SelectText,
            SwitchKeyboardFuncTypeDto.ManipulateText => SwitchKeyboardFuncType.ManipulateText,
            SwitchKeyboardFuncTypeDto.MapKeyboard => SwitchKeyboardFuncType.MapKeyboard,
            SwitchKeyboardFuncTypeDto.None => SwitchKeyboardFuncType.None,
            _ => throw new InvalidCastException("unknown type:" + switchKeyboardFuncTypeDto.GetType() + "." +
                                                switchKeyboardFuncTypeDto)
        };
    }
}
