/*
 * Converts the three SwitchPrintPositionType members, CurrentPage, NextPage and ObjectCenter, to
 * SwitchPrintPositionTypeDto and back by pairing members of the same name. A value with no arm
 * throws InvalidCastException in either direction.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchPrintPositionTypeExtension {
    public static SwitchPrintPositionTypeDto ToDto(this SwitchPrintPositionType switchPrintPositionType) {
        // There are three explicit arms and a throwing discard, so there is no default position: a
        // value outside them never turns into CurrentPage.
        return switchPrintPositionType switch {
            SwitchPrintPositionType.CurrentPage => SwitchPrintPositionTypeDto.CurrentPage,
            SwitchPrintPositionType.NextPage => SwitchPrintPositionTypeDto.NextPage,
            SwitchPrintPositionType.ObjectCenter => SwitchPrintPositionTypeDto.ObjectCenter,
            _ => throw new InvalidCastException("unknown type:" + switchPrintPositionType.GetType() + "." + switchPrintPositionType)
        };
    }

    public static SwitchPrintPositionType FromDto(this SwitchPrintPositionTypeDto switchPrintPositionTypeDto) {
        // Mirror of ToDto; ObjectCenter goes to the Dto's ObjectCenter and back.
        return switchPrintPositionTypeDto switch {
            SwitchPrintPositionTypeDto.CurrentPage => SwitchPrintPositionType.CurrentPage,
            SwitchPrintPositionTypeDto.NextPage => SwitchPrintPositionType.NextPage,
            SwitchPrintPositionTypeDto.ObjectCenter => SwitchPrintPositionType.ObjectCenter,
            _ => throw new InvalidCastException("unknown type:" + switchPrintPositionTypeDto.GetType() + "." +
                                                switchPrintPositionTypeDto)
        };
    }
}
