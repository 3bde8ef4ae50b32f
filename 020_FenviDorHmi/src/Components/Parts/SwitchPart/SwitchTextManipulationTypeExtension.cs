/*
 * Translates the four SwitchTextManipulationType members, Copy, Cut, Paste and DeleteRow, to
 * SwitchTextManipulationTypeDto and back, each member pairing with the one of the same name. Both
 * extension methods are switch expressions with no state. Both throw InvalidCastException for a
 * value they do not list.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchTextManipulationTypeExtension {
    public static SwitchTextManipulationTypeDto ToDto(this SwitchTextManipulationType switchTextManipulationType) {
        // Copy and Paste here belong to this enum only; the like-named SwitchFormulaTransferType
        // members convert through their own extension class.
        return switchTextManipulationType switch {
            SwitchTextManipulationType.Copy => SwitchTextManipulationTypeDto.Copy,
            SwitchTextManipulationType.Cut => SwitchTextManipulationTypeDto.Cut,
            SwitchTextManipulationType.Paste => SwitchTextManipulationTypeDto.Paste,
            SwitchTextManipulationType.DeleteRow => SwitchTextManipulationTypeDto.DeleteRow,
            _ => throw new InvalidCastException("unknown type:" + switchTextManipulationType.GetType() + "." + switchTextManipulationType)
        };
    }

    public static SwitchTextManipulationType FromDto(this SwitchTextManipulationTypeDto switchTextManipulationTypeDto) {
        // Must keep the same four arms as ToDto, so that Cut written out comes back as Cut.
        return switchTextManipulationTypeDto switch {
            SwitchTextManipulationTypeDto.Copy => SwitchTextManipulationType.Copy,
            SwitchTextManipulationTypeDto.Cut => SwitchTextManipulationType.Cut,
            SwitchTextManipulationTypeDto.Paste => SwitchTextManipulationType.Paste,
            SwitchTextManipulationTypeDto.DeleteRow => SwitchTextManipulationType.DeleteRow,
            _ => throw new InvalidCastException("unknown type:" + switchTextManipulationTypeDto.GetType() + "." +
                                                switchTextManipulationTypeDto)
        };
    }
}
