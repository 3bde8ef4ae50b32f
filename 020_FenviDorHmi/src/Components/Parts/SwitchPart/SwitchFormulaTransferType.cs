/*
 * Recipe operations for a formula transfer, from PLC transfers to row edits and saves. Only
 * FormulaToPLC and PLCToFormula carry a ResourceKey.
 */
using System;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    [Serializable]
    public enum SwitchFormulaTransferType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferType.FormulaToPLC")]
        FormulaToPLC,

        [ResourceKey("FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferType.PLCToFormula")]
        PLCToFormula,

        /// <summary>
        /// Values count up from FormulaToPLC at 0, so ClearCurrentRecipe is 2 and Save is 18.
        /// </summary>
        ClearCurrentRecipe,

        ClearAllRecipes,

        InsertRowAbove,

        InsertRowBelow,

        Copy,

        Shear,

        Paste,

        CopyNextLine,

        SaveInitialValue,

        RestoreStartupValue,

        RestoreInitialValue,

        Upload,

        Download,

        DeleteARow,

        DeleteAll,

        Add,

        Save
    }
}
