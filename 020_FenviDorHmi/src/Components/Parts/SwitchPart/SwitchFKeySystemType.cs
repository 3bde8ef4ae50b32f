/*
 * System functions a function key can offer. The first eight members carry ResourceKey strings,
 * three of them bare keys without the namespace prefix, while Screenshot and DataExportPdf carry
 * none. Values count up from ClearEventsIsEnabled at 0.
 */
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchFKeySystemType
    {
        [ResourceKey("FenviDor.Components.Parts.SwitchFKeyFunctionView.ClearEvents")]
        ClearEventsIsEnabled,

        [ResourceKey("FenviDor.Components.Parts.SwitchFKeyFunctionView.ExtendedMemory")]
        ExtendedMemoryIsEnabled,

        [ResourceKey("FenviDor.Components.Parts.SwitchFKeyFunctionView.ImportExport")]
        ImportExportIsEnabled,

        [ResourceKey("FenviDor.Components.Parts.SwitchFKeyFunctionView.TouchCalibration")]
        TouchCalibrationIsEnabled,

        /// <summary>
        /// ClearAllFormulaIsEnabled is 4; the members after it follow in order, ending with
        /// DataExportPdf at 9.
        /// </summary>
        [ResourceKey("ClearAllFormula")]
        ClearAllFormulaIsEnabled,

        [ResourceKey("ClearRw")]
        ClearRwIsEnabled,

        [ResourceKey("ClearAllHistoryData")]
        ClearAllHistoryDataIsEnabled,

        [ResourceKey("FenviDor.Components.Parts.SwitchFKeyFunctionView.SpecifiedFile")]
        SpecifiedFileIsEnabled,
        // Read by 018's function-key action (its text is the extended-memory one).
        Screenshot,
        // Read by 008's operation-log texts (export PDF to USB/SD/HMI).
        DataExportPdf,
    }
}
