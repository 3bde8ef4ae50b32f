/*
 * Read-only PDF export settings with the same members as the CSV export model, each name ending in
 * PDF. The location type reuses the CSVExportLocationType enum, so both exports share one set of
 * location choices.
 */
namespace FenviDor.Hmi.Components.Parts.ExportPDF {
    public interface IExportPDFModel {
        bool IsExportPDF { get; }
        Address.IWritableAddress TriggerRegisterAddressPDF { get; }
        CSVExportLocationType PDFExportLocationType { get; }
        Address.IWritableAddress RegisterLocationAddressPDF { get; }
        bool IsCustomFileNamePDF { get; }
        Address.IWritableAddress CustomFileNameAddressPDF { get; }
        bool IsUseProgressRegPDF { get; }
        Address.IWritableAddress ExportProgressAddressPDF { get; }
        Address.IWritableAddress SubDirectoryAddressPDF { get; }
        HistoryDataSaveMethod SaveMethodPDF { get; }
        bool IsUseSubAddressDirectoryPDF { get; }
    }
}
