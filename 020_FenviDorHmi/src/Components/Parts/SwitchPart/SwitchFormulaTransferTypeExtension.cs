/*
 * Translates the nineteen SwitchFormulaTransferType members to and from
 * SwitchFormulaTransferTypeDto, pairing each member with the one of the same name in the other
 * enum. ToDto and FromDto are extension methods, so callers write transferType.ToDto() when
 * building the Dto and dto.FromDto() when reading it back. Both are single switch expressions with
 * no shared state. A value with no arm throws InvalidCastException rather than falling back to a
 * default member.
 */
using System;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart;

/// <summary>
/// Pure conversion helpers with no fields, so calls can happen in any order.
/// </summary>
public static class SwitchFormulaTransferTypeExtension {
    /// <summary>
    /// Each arm names its target explicitly, so the underlying integers of the two enums do not
    /// have to agree: FormulaToPLC maps to the Dto's FormulaToPLC whatever number each enum gives
    /// it.
    /// </summary>
    public static SwitchFormulaTransferTypeDto ToDto(this SwitchFormulaTransferType switchFormulaTransferType) {
        // The discard arm makes the switch exhaustive, so leaving out an arm for a new member
        // gives no compile error. The gap shows up only as an exception when that member is
        // converted.
        return switchFormulaTransferType switch {
            SwitchFormulaTransferType.FormulaToPLC => SwitchFormulaTransferTypeDto.FormulaToPLC,
            SwitchFormulaTransferType.PLCToFormula => SwitchFormulaTransferTypeDto.PLCToFormula,
            SwitchFormulaTransferType.ClearCurrentRecipe => SwitchFormulaTransferTypeDto.ClearCurrentRecipe,
            SwitchFormulaTransferType.ClearAllRecipes => SwitchFormulaTransferTypeDto.ClearAllRecipes,
            SwitchFormulaTransferType.InsertRowAbove => SwitchFormulaTransferTypeDto.InsertRowAbove,
            SwitchFormulaTransferType.InsertRowBelow => SwitchFormulaTransferTypeDto.InsertRowBelow,
            SwitchFormulaTransferType.Copy => SwitchFormulaTransferTypeDto.Copy,
            SwitchFormulaTransferType.Shear => SwitchFormulaTransferTypeDto.Shear,
            SwitchFormulaTransferType.Paste => SwitchFormulaTransferTypeDto.Paste,
            SwitchFormulaTransferType.CopyNextLine => SwitchFormulaTransferTypeDto.CopyNextLine,
            SwitchFormulaTransferType.SaveInitialValue => SwitchFormulaTransferTypeDto.SaveInitialValue,
            SwitchFormulaTransferType.RestoreStartupValue => SwitchFormulaTransferTypeDto.RestoreStartupValue,
            SwitchFormulaTransferType.RestoreInitialValue => SwitchFormulaTransferTypeDto.RestoreInitialValue,
            SwitchFormulaTransferType.Upload => SwitchFormulaTransferTypeDto.Upload,
            SwitchFormulaTransferType.Download => SwitchFormulaTransferTypeDto.Download,
            SwitchFormulaTransferType.DeleteARow => SwitchFormulaTransferTypeDto.DeleteARow,
            SwitchFormulaTransferType.DeleteAll => SwitchFormulaTransferTypeDto.DeleteAll,
            SwitchFormulaTransferType.Add => SwitchFormulaTransferTypeDto.Add,
            SwitchFormulaTransferType.Save => SwitchFormulaTransferTypeDto.Save,
            _ => throw new InvalidCastException("unknown type:" + switchFormulaTransferType.GetType() + "." + switchFormulaTransferType)
        };
    }

    /// <summary>
    /// Reverse of ToDto; both directions must list the same members so that a value
    /// written out comes back as the same member.
    /// </summary>
    public static SwitchFormulaTransferType FromDto(this SwitchFormulaTransferTypeDto switchFormulaTransferTypeDto) {
        // The exception message joins the Dto enum's type name and the value. An undefined number
        // therefore shows up in the message as that number, which tells a reader which value had
        // no arm.
        return switchFormulaTransferTypeDto switch {
            SwitchFormulaTransferTypeDto.FormulaToPLC => SwitchFormulaTransferType.FormulaToPLC,
            SwitchFormulaTransferTypeDto.PLCToFormula => SwitchFormulaTransferType.PLCToFormula,
            SwitchFormulaTransferTypeDto.ClearCurrentRecipe => SwitchFormulaTransferType.ClearCurrentRecipe,
            SwitchFormulaTransferTypeDto.ClearAllRecipes => SwitchFormulaTransferType.ClearAllRecipes,
            SwitchFormulaTransferTypeDto.InsertRowAbove => SwitchFormulaTransferType.InsertRowAbove,
            SwitchFormulaTransferTypeDto.InsertRowBelow => SwitchFormulaTransferType.InsertRowBelow,
            SwitchFormulaTransferTypeDto.Copy => SwitchFormulaTransferType.Copy,
            SwitchFormulaTransferTypeDto.Shear => SwitchFormulaTransferType.Shear,
            SwitchFormulaTransferTypeDto.Paste => SwitchFormulaTransferType.Paste,
            SwitchFormulaTransferTypeDto.CopyNextLine => SwitchFormulaTransferType.CopyNextLine,
            SwitchFormulaTransferTypeDto.SaveInitialValue => SwitchFormulaTransferType.SaveInitialValue,
            SwitchFormulaTransferTypeDto.RestoreStartupValue => SwitchFormulaTransferType.RestoreStartupValue,
            SwitchFormulaTransferTypeDto.RestoreInitialValue => SwitchFormulaTransferType.RestoreInitialValue,
            SwitchFormulaTransferTypeDto.Upload => SwitchFormulaTransferType.Upload,
            SwitchFormulaTransferTypeDto.Download => SwitchFormulaTransferType.Download,
            SwitchFormulaTransferTypeDto.DeleteARow => SwitchFormulaTransferType.DeleteARow,
            SwitchFormulaTransferTypeDto.DeleteAll => SwitchFormulaTransferType.DeleteAll,
            SwitchFormulaTransferTypeDto.Add => SwitchFormulaTransferType.Add,
            SwitchFormulaTransferTypeDto.Save => SwitchFormulaTransferType.Save,
            _ => throw new InvalidCastException("unknown type:" + switchFormulaTransferTypeDto.GetType() + "." +
                                                switchFormulaTransferTypeDto)
        };
    }
}
