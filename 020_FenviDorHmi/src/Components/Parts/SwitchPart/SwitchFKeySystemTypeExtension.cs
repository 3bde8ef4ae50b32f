/*
 * Converts each of ten SwitchFKeySystemType members to the SwitchFKeySystemTypeDto member of the
 * same name and back, through two extension methods called as value.ToDto() and dto.FromDto().
 * Each direction is a switch expression that matches by member rather than by underlying number,
 * so the two enums may number their members differently. Any value without an arm, such as an
 * integer cast to the enum, ends in an InvalidCastException.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

/// <summary>
/// Holds no state, so its two methods can be called in any order.
/// </summary>
public static class SwitchFKeySystemTypeExtension {
    public static SwitchFKeySystemTypeDto ToDto(this SwitchFKeySystemType switchFKeySystemType) {
        // The discard arm makes the switch exhaustive, so a member added to SwitchFKeySystemType
        // without an arm here still compiles and only throws when that value is converted.
        return switchFKeySystemType switch {
            SwitchFKeySystemType.ClearEventsIsEnabled => SwitchFKeySystemTypeDto.ClearEventsIsEnabled,
            SwitchFKeySystemType.ExtendedMemoryIsEnabled => SwitchFKeySystemTypeDto.ExtendedMemoryIsEnabled,
            SwitchFKeySystemType.ImportExportIsEnabled => SwitchFKeySystemTypeDto.ImportExportIsEnabled,
            SwitchFKeySystemType.TouchCalibrationIsEnabled => SwitchFKeySystemTypeDto.TouchCalibrationIsEnabled,
            SwitchFKeySystemType.ClearAllFormulaIsEnabled => SwitchFKeySystemTypeDto.ClearAllFormulaIsEnabled,
            SwitchFKeySystemType.ClearRwIsEnabled => SwitchFKeySystemTypeDto.ClearRwIsEnabled,
            SwitchFKeySystemType.ClearAllHistoryDataIsEnabled => SwitchFKeySystemTypeDto.ClearAllHistoryDataIsEnabled,
            SwitchFKeySystemType.SpecifiedFileIsEnabled => SwitchFKeySystemTypeDto.SpecifiedFileIsEnabled,
            SwitchFKeySystemType.Screenshot => SwitchFKeySystemTypeDto.Screenshot,
            SwitchFKeySystemType.DataExportPdf => SwitchFKeySystemTypeDto.DataExportPdf,
            _ => throw new InvalidCastException("unknown type:" + switchFKeySystemType.GetType() + "." + switchFKeySystemType)
        };
    }

    public static SwitchFKeySystemType FromDto(this SwitchFKeySystemTypeDto switchFKeySystemTypeDto) {
        // Together with ToDto, a listed member comes back unchanged: Screenshot becomes
        // SwitchFKeySystemTypeDto.Screenshot and then Screenshot again.
        return switchFKeySystemTypeDto switch {
            SwitchFKeySystemTypeDto.ClearEventsIsEnabled => SwitchFKeySystemType.ClearEventsIsEnabled,
            SwitchFKeySystemTypeDto.ExtendedMemoryIsEnabled => SwitchFKeySystemType.ExtendedMemoryIsEnabled,
            SwitchFKeySystemTypeDto.ImportExportIsEnabled => SwitchFKeySystemType.ImportExportIsEnabled,
            SwitchFKeySystemTypeDto.TouchCalibrationIsEnabled => SwitchFKeySystemType.TouchCalibrationIsEnabled,
            SwitchFKeySystemTypeDto.ClearAllFormulaIsEnabled => SwitchFKeySystemType.ClearAllFormulaIsEnabled,
            SwitchFKeySystemTypeDto.ClearRwIsEnabled => SwitchFKeySystemType.ClearRwIsEnabled,
            SwitchFKeySystemTypeDto.ClearAllHistoryDataIsEnabled => SwitchFKeySystemType.ClearAllHistoryDataIsEnabled,
            SwitchFKeySystemTypeDto.SpecifiedFileIsEnabled => SwitchFKeySystemType.SpecifiedFileIsEnabled,
            SwitchFKeySystemTypeDto.Screenshot => SwitchFKeySystemType.Screenshot,
            SwitchFKeySystemTypeDto.DataExportPdf => SwitchFKeySystemType.DataExportPdf,
            _ => throw new InvalidCastException("unknown type:" + switchFKeySystemTypeDto.GetType() + "." + switchFKeySystemTypeDto)
        };
    }
}
