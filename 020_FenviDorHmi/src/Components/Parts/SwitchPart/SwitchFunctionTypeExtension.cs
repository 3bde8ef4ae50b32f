/*
 * Converts SwitchFunctionType to SwitchFunctionTypeDto and back for twelve members, from Bit
 * through LanguageKey, each paired with the member of the same name. Both extension methods are
 * single switch expressions over constant patterns with no shared state, so they can be called in
 * any order. A value that matches no arm raises an InvalidCastException, and its message carries
 * the enum type name and the value.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchFunctionTypeExtension {
    public static SwitchFunctionTypeDto ToDto(this SwitchFunctionType switchFunctionType) {
        // Arms compare against the source enum's members, so the output is chosen by name rather
        // than by copying the integer. The mapping therefore stays right even if one enum numbers
        // its members differently.
        return switchFunctionType switch {
            SwitchFunctionType.Bit => SwitchFunctionTypeDto.Bit,
            SwitchFunctionType.Word => SwitchFunctionTypeDto.Word,
            SwitchFunctionType.Window => SwitchFunctionTypeDto.Window,
            SwitchFunctionType.Keyboard => SwitchFunctionTypeDto.Keyboard,
            SwitchFunctionType.DataTransfer => SwitchFunctionTypeDto.DataTransfer,
            SwitchFunctionType.FormulaTransfer => SwitchFunctionTypeDto.FormulaTransfer,
            SwitchFunctionType.Macro => SwitchFunctionTypeDto.Macro,
            SwitchFunctionType.System => SwitchFunctionTypeDto.System,
            SwitchFunctionType.Print => SwitchFunctionTypeDto.Print,
            SwitchFunctionType.SystemKey => SwitchFunctionTypeDto.SystemKey,
            SwitchFunctionType.UserKey => SwitchFunctionTypeDto.UserKey,
            SwitchFunctionType.LanguageKey => SwitchFunctionTypeDto.LanguageKey,
            _ => throw new InvalidCastException("unknown type:" + switchFunctionType.GetType() + "." + switchFunctionType)
        };
    }

    public static SwitchFunctionType FromDto(this SwitchFunctionTypeDto switchFunctionTypeDto) {
        // Must list the same twelve members as ToDto, or a Dto produced there can fail here. For
        // example, System maps to System in both directions.
        return switchFunctionTypeDto switch {
            SwitchFunctionTypeDto.Bit => SwitchFunctionType.Bit,
            SwitchFunctionTypeDto.Word => SwitchFunctionType.Word,
            SwitchFunctionTypeDto.Window => SwitchFunctionType.Window,
            SwitchFunctionTypeDto.Keyboard => SwitchFunctionType.Keyboard,
            SwitchFunctionTypeDto.DataTransfer => SwitchFunctionType.DataTransfer,
            SwitchFunctionTypeDto.FormulaTransfer => SwitchFunctionType.FormulaTransfer,
            SwitchFunctionTypeDto.Macro => SwitchFunctionType.Macro,
            SwitchFunctionTypeDto.System => SwitchFunctionType.System,
            SwitchFunctionTypeDto.Print => SwitchFunctionType.Print,
            SwitchFunctionTypeDto.SystemKey => SwitchFunctionType.SystemKey,
            SwitchFunctionTypeDto.UserKey => SwitchFunctionType.UserKey,
            SwitchFunctionTypeDto.LanguageKey => SwitchFunctionType.LanguageKey,
            _ => throw new InvalidCastException("unknown type:" + switchFunctionTypeDto.GetType() + "." +
                                                switchFunctionTypeDto)
        };
    }
}
