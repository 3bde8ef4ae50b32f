/*
 * Enumerates the system function-key actions, from clearing events to screenshots and PDF export.
 * The data contract serializer writes each one as its EnumMember string under the contract name
 * SwitchFKeySystemType, so those strings are the stored format.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The type of the system function key.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchFKeySystemType")]
    public enum SwitchFKeySystemTypeDto
    {
        [EnumMember(Value = "ClearEventsIsEnabled")]
        ClearEventsIsEnabled = 0,
        [EnumMember(Value = "ExtendedMemoryIsEnabled")]
        ExtendedMemoryIsEnabled = 1,
        [EnumMember(Value = "ImportExportIsEnabled")]
        ImportExportIsEnabled = 2,
        [EnumMember(Value = "TouchCalibrationIsEnabled")]
        TouchCalibrationIsEnabled = 3,
        [EnumMember(Value = "ClearAllFormulaIsEnabled")]
        ClearAllFormulaIsEnabled = 4,
        [EnumMember(Value = "ClearRwIsEnabled")]
        ClearRwIsEnabled = 5,
        [EnumMember(Value = "ClearAllHistoryDataIsEnabled")]
        ClearAllHistoryDataIsEnabled = 6,
        [EnumMember(Value = "SpecifiedFileIsEnabled")]
        SpecifiedFileIsEnabled = 7,
        /// <summary>
        /// Screenshot and DataExportPdf lack the IsEnabled suffix the earlier names carry, and
        /// their stored strings follow the C# names exactly.
        /// </summary>
        [EnumMember(Value = "Screenshot")]
        Screenshot = 8,
        [EnumMember(Value = "DataExportPdf")]
        DataExportPdf = 9,
    }
}
