/*
 * Operation-log query settings: a search switch, the chosen OperateLogQueryType, addresses for
 * register control, trigger bit and search value, and the shared CSV and PDF export models.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Components.Parts.ExportPDF;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
	public interface IOperateLogQueryModel
	{
		bool UseSearchFunction { get; }
		OperateLogQueryType QueryType { get; }
		IWritableAddress RegisterControlAddress { get; }
		IWritableAddress TriggerBitAddress { get; }
		IWritableAddress SearchRegisterAddress { get; }
		IExportCSVModel ExportCsvInfo { get; }
		IExportPDFModel ExportPdfInfo { get; }
	}
}
