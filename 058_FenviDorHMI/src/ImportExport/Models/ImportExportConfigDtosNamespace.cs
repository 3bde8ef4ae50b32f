namespace FenviDor.HMI.ImportExport.Models
{
    /// <summary>
    /// The data contract namespace of the import and export files (AlertAndEventCfg); the project's
    /// own contract namespace, so the items inside and their container share one.
    /// </summary>
    public static class ImportExportConfigDtosNamespace
    {
        public const string DataContractNamespace = FenviDor.DataContractConstants.Namespace;
    }
}
