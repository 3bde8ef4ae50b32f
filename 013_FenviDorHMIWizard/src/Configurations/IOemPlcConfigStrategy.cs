using System.Collections.Generic;

namespace FenviDor.HMIWizard.Configurations
{
	/// <summary>
	/// Defines an interface for providing OEM (Original Equipment Manufacturer)-specific PLC (Programmable Logic Controller)
	/// configurations.
	/// </summary>
	public interface IOemPlcConfigStrategy
	{
		/// <summary>
		/// Gets only serial manufacturer devices.
		/// </summary>
		/// <returns>
		/// A collection of serial oem manufacturer devices.
		/// </returns>
		IEnumerable<OemPlcDto> GetOnlyOemSerialManufacturers();

		/// <summary>
		/// Gets only ethernet manufacturer devices.
		/// </summary>
		/// <returns>
		/// A collection of ethernet oem manufacturer devices.
		/// </returns>
		IEnumerable<OemPlcDto> GetOnlyOemEthernetManufacturers();

		/// <summary>
		/// Gets only oem devices from ethernet and serial device information providers with deleted.
		/// </summary>
		/// <returns>
		/// A collection of exclusive oem devices with status deleted.
		/// </returns>
		IEnumerable<OemPlcDto> GetOnlyOemPlcs();

	    /// <summary>
	    /// 加黑的Oem设备
	    /// </summary>
	    /// <returns></returns>
	    IEnumerable<OemPlcDto> GetBlackListOemPlcs();
	}
}
