/*
 * Converts SwitchPrintColorType's Monochrome and Colored to the like-named SwitchPrintColorTypeDto
 * members and back, and throws InvalidCastException for any other value.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchPrintColorTypeExtension {
    public static SwitchPrintColorTypeDto ToDto(this SwitchPrintColorType switchPrintColorType) {
        // With only two arms, any other number cast to the enum falls to the discard and throws
        // instead of defaulting to Monochrome.
        return switchPrintColorType switch {
            SwitchPrintColorType.Monochrome => SwitchPrintColorTypeDto.Monochrome,
            SwitchPrintColorType.Colored => SwitchPrintColorTypeDto.Colored,
            _ => throw new InvalidCastException("unknown type:" + switchPrintColorType.GetType() + "." + switchPrintColorType)
        };
    }

    public static SwitchPrintColorType FromDto(this SwitchPrintColorTypeDto switchPrintColorTypeDto) {
        // Round trip: Colored goes to SwitchPrintColorTypeDto.Colored and back to Colored.
        return switchPrintColorTypeDto switch {
            SwitchPrintColorTypeDto.Monochrome => SwitchPrintColorType.Monochrome,
            SwitchPrintColorTypeDto.Colored => SwitchPrintColorType.Colored,
            _ => throw new InvalidCastException("unknown type:" + switchPrintColorTypeDto.GetType() + "." +
                                                switchPrintColorTypeDto)
        };
    }
}
