/*
 * Maps the six SwitchMapKeyboardFunction members between the enum and SwitchMapKeyboardFunctionDto
 * through the ToDto and FromDto extension methods, each member going to the one with the same
 * name. Both are stateless switch expressions, and their discard arm throws InvalidCastException
 * for any value not listed.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchMapKeyboardFunctionExtension {
    public static SwitchMapKeyboardFunctionDto ToDto(this SwitchMapKeyboardFunction switchMapKeyboardFunction) {
        // Cancel and Return here are members of this enum, separate from the like-named
        // SwitchKeyboardFuncType members, and they convert only through this pair of methods.
        return switchMapKeyboardFunction switch {
            SwitchMapKeyboardFunction.Forward => SwitchMapKeyboardFunctionDto.Forward,
            SwitchMapKeyboardFunction.Backward => SwitchMapKeyboardFunctionDto.Backward,
            SwitchMapKeyboardFunction.Upward => SwitchMapKeyboardFunctionDto.Upward,
            SwitchMapKeyboardFunction.Downward => SwitchMapKeyboardFunctionDto.Downward,
            SwitchMapKeyboardFunction.Cancel => SwitchMapKeyboardFunctionDto.Cancel,
            SwitchMapKeyboardFunction.Return => SwitchMapKeyboardFunctionDto.Return,
            _ => throw new InvalidCastException("unknown type:" + switchMapKeyboardFunction.GetType() + "." + switchMapKeyboardFunction)
        };
    }

    public static SwitchMapKeyboardFunction FromDto(this SwitchMapKeyboardFunctionDto switchMapKeyboardFunctionDto) {
        // Reverse of ToDto over the same six arms; a value such as Downward survives a round trip
        // unchanged.
        return switchMapKeyboardFunctionDto switch {
            SwitchMapKeyboardFunctionDto.Forward => SwitchMapKeyboardFunction.Forward,
            SwitchMapKeyboardFunctionDto.Backward => SwitchMapKeyboardFunction.Backward,
            SwitchMapKeyboardFunctionDto.Upward => SwitchMapKeyboardFunction.Upward,
            SwitchMapKeyboardFunctionDto.Downward => SwitchMapKeyboardFunction.Downward,
            SwitchMapKeyboardFunctionDto.Cancel => SwitchMapKeyboardFunction.Cancel,
            SwitchMapKeyboardFunctionDto.Return => SwitchMapKeyboardFunction.Return,
            _ => throw new InvalidCastException("unknown type:" + switchMapKeyboardFunctionDto.GetType() + "." +
                                                switchMapKeyboardFunctionDto)
        };
    }
}
