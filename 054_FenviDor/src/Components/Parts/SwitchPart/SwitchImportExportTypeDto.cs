/*
 * Gives the directions of the import and export key: project, formula and RW data each move into
 * or out of the HMI, stored by name under SwitchImportExportType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The import and export type of the system function key.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchImportExportType")]
    public enum SwitchImportExportTypeDto
    {
        [EnumMember(Value = "ProjectToHMI")]
        ProjectToHMI = 0,
        [EnumMember(Value = "HMIToProject")]
        HMIToProject = 1,
        [EnumMember(Value = "FormulaToHMI")]
        FormulaToHMI = 2,
        [EnumMember(Value = "HMIToFormula")]
        HMIToFormula = 3,
        /// <summary>
        /// HMIToRW comes before RWToHMI, the reverse of the pairs above.
        /// </summary>
        [EnumMember(Value = "HMIToRW")]
        HMIToRW = 4,
        [EnumMember(Value = "RWToHMI")]
        RWToHMI = 5,
    }
}
