/*
 * Six import or export directions between project, HMI, formula and RW; ProjectToHMI is 0.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchImportExportType
    {
        ProjectToHMI,

        HMIToProject,

        FormulaToHMI,

        HMIToFormula,

        HMIToRW,

        RWToHMI
    }
}
