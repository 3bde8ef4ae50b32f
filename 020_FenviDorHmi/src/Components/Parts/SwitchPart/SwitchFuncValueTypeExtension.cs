/*
 * Maps SwitchFuncValueType's Constant and Variable to the like-named SwitchFuncValueTypeDto
 * members and back, and throws InvalidCastException for any other value.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchFuncValueTypeExtension {
    public static SwitchFuncValueTypeDto ToDto(this SwitchFuncValueType switchFuncValueType) {
        // Only these two members are listed, so an integer cast to the enum that names neither of
        // them reaches the discard and throws.
        return switchFuncValueType switch {
            SwitchFuncValueType.Constant => SwitchFuncValueTypeDto.Constant,
            SwitchFuncValueType.Variable => SwitchFuncValueTypeDto.Variable,
            _ => throw new InvalidCastException("unknown type:" + switchFuncValueType.GetType() + "." + switchFuncValueType)
        };
    }

    public static SwitchFuncValueType FromDto(this SwitchFuncValueTypeDto switchFuncValueTypeDto) {
        return switchFuncValueTypeDto switch {
            SwitchFuncValueTypeDto.Constant => SwitchFuncValueType.Constant,
            SwitchFuncValueTypeDto.Variable => SwitchFuncValueType.Variable,
            _ => throw new InvalidCastException("unknown type:" + switchFuncValueTypeDto.GetType() + "." +
                                                switchFuncValueTypeDto)
        };
    }
}
