/*
 * Maps SwitchPrintOrientation's Horizontal and Vertical onto the same-named
 * SwitchPrintOrientationDto members and back through two stateless extension methods. Unlisted
 * values throw InvalidCastException.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchPrintOrientationExtension {
    public static SwitchPrintOrientationDto ToDto(this SwitchPrintOrientation switchPrintOrientation) {
        // Each arm names its target, so Horizontal stays Horizontal even if the two enums number
        // their members differently.
        return switchPrintOrientation switch {
            SwitchPrintOrientation.Horizontal => SwitchPrintOrientationDto.Horizontal,
            SwitchPrintOrientation.Vertical => SwitchPrintOrientationDto.Vertical,
            _ => throw new InvalidCastException("unknown type:" + switchPrintOrientation.GetType() + "." + switchPrintOrientation)
        };
    }

    public static SwitchPrintOrientation FromDto(this SwitchPrintOrientationDto switchPrintOrientationDto) {
        // The message joins the Dto type name and the value, so an undefined number appears in it
        // as that number.
        return switchPrintOrientationDto switch {
            SwitchPrintOrientationDto.Horizontal => SwitchPrintOrientation.Horizontal,
            SwitchPrintOrientationDto.Vertical => SwitchPrintOrientation.Vertical,
            _ => throw new InvalidCastException("unknown type:" + switchPrintOrientationDto.GetType() + "." +
                                                switchPrintOrientationDto)
        };
    }
}
