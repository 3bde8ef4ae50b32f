using System.Collections.Generic;

namespace FenviDor.HMIWizard.Configurations
{
	/// <summary>
	/// The strategy of the Global device list (HMIConfigCollection.Instance2); the same questions
	/// as IHmiConfigStrategy, answered from the Global OEM file.
	/// </summary>
	public interface IHmiConfigStrategy2
	{
		bool CanPresent(int id);
		bool IsNeedsMapName(int id);
		string MapName(int id);
		bool IsNeedsMapDescription(int id);
		string MapDescription(int id);
		Dictionary<int, string> MapFLink { get; }
		HashSet<int> WhiteIds { get; }
		HmiDeviceFilterStrategy HmiDeviceFilterStrategy { get; }
	}
}
