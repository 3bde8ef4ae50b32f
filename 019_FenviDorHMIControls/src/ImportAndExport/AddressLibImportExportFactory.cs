/*
 * Picks one import/export implementation per format when constructed, so callers can work through
 * IAddressLibImportExport without knowing the concrete class.
 */
using FenviDor.Hmi.AddressLabel;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    public  class AddressLibImportExportFactory
    {
        /// <summary>
        /// The public setter lets a caller replace or supply the implementation after construction.
        /// </summary>
        public IAddressLibImportExport ImportExport { get; set; }

        public  AddressLibImportExportFactory(ImportExportType importExportType)
        {
            // There is no default branch, so a value not matched by any case leaves ImportExport
            // null until a caller assigns it.
            switch (importExportType)
            {
                case ImportExportType.Csv:
                    ImportExport = new AddressLabelImportExportCsv();
                    break;
                case ImportExportType.Cfg:
                    ImportExport = new AddressLabelImportExportCfg();
                    break;
                case ImportExportType.FL5:
                    ImportExport = new AddressLabelImportExportFL5();
                    break;
                case ImportExportType.SIEMENS:
                    ImportExport = new AddressLabelImportExportSIEMENS();
                    break;
                case ImportExportType.XML:
                    ImportExport = new AddressLabelImportExportXML();
                    break;
            }
        }
    }
}
