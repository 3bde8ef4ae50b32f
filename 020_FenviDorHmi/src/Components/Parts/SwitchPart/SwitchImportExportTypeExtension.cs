/*
 * Carries the six SwitchImportExportType members between the enum and its Dto counterpart through
 * the ToDto and FromDto extension methods. Each member pairs with the one of the same name.
 * Unlisted values throw InvalidCastException in either direction.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

public static class SwitchImportExportTypeExtension {
    public static SwitchImportExportTypeDto ToDto(this SwitchImportExportType switchImportExportType) {
        // Each paired name such as ProjectToHMI and HMIToProject maps to its own Dto member.
        // Swapping two arms would silently exchange the two values without any error.
        return switchImportExportType switch {
            SwitchImportExportType.ProjectToHMI => SwitchImportExportTypeDto.ProjectToHMI,
            SwitchImportExportType.HMIToProject => SwitchImportExportTypeDto.HMIToProject,
            SwitchImportExportType.FormulaToHMI => SwitchImportExportTypeDto.FormulaToHMI,
            SwitchImportExportType.HMIToFormula => SwitchImportExportTypeDto.HMIToFormula,
            SwitchImportExportType.HMIToRW => SwitchImportExportTypeDto.HMIToRW,
            SwitchImportExportType.RWToHMI => SwitchImportExportTypeDto.RWToHMI,
            _ => throw new InvalidCastException("unknown type:" + switchImportExportType.GetType() + "." + switchImportExportType)
        };
    }

    public static SwitchImportExportType FromDto(this SwitchImportExportTypeDto switchImportExportTypeDto) {
        // Inverse of ToDto over the same six members; a round trip of RWToHMI returns RWToHMI.
        return switchImportExportTypeDto switch {
            SwitchImportExportTypeDto.ProjectToHMI => SwitchImportExportType.ProjectToHMI,
            SwitchImportExportTypeDto.HMIToProject => SwitchImportExportType.HMIToProject,
            SwitchImportExportTypeDto.FormulaToHMI => SwitchImportExportType.FormulaToHMI,
            SwitchImportExportTypeDto.HMIToFormula => SwitchImportExportType.HMIToFormula,
            SwitchImportExportTypeDto.HMIToRW => SwitchImportExportType.HMIToRW,
            SwitchImportExportTypeDto.RWToHMI => SwitchImportExportType.RWToHMI,
            _ => throw new InvalidCastException("unknown type:" + switchImportExportTypeDto.GetType() + "." +
                                                switchImportExportTypeDto)
        };
    }
}
