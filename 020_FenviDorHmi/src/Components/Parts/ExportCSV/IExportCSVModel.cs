/*
 * Read-only CSV export settings: an export switch, a location type, a save method and writable
 * addresses for the trigger, location, file name, progress and sub-directory. The file name and
 * progress addresses each follow a Boolean switch declared just above them.
 */
namespace FenviDor.Hmi.Components.Parts.ExportCSV {
	public interface IExportCSVModel {
		bool IsExportCSV { get; }
		Address.IWritableAddress TriggerRegisterAddress { get; }
		CSVExportLocationType CSVExportLocationType { get; }
		Address.IWritableAddress RegisterLocationAddress { get; }
		bool IsCustomFileName { get; }
		Address.IWritableAddress CustomFileNameAddress { get; }
		bool IsUseProgressReg { get; }
		Address.IWritableAddress ExportProgressAddress { get; }
		Address.IWritableAddress SubDirectoryAddress { get; }
		HistoryDataSaveMethod SaveMethod { get; }
        bool IsUseSubAddressDirectory { get; }
	}
}
