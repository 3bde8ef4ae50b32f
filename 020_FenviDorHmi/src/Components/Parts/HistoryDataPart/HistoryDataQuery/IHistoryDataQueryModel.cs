/*
 * Search and export settings for the history data part: a search switch and type, and writable
 * addresses for the register, trigger, search register and channel. It also holds a keyword flag
 * and nested CSV and PDF export models.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery {
    public interface IHistoryDataQueryModel {
        bool EnableSearch { get; }
        SearchType SearchType { get; }
        IWritableAddress RegisterAddress { get; }
        IWritableAddress SearchTriggerAddress { get; }
        IWritableAddress SearchRegisterAddress { get; }
        IExportCSVModel ExportCSVInfo { get; }
        IWritableAddress SearchChannelAddress { get; }
        bool IsKeywordEffective { get; }
        IExportPDFModel ExportPDFInfo { get; }
    }
}
