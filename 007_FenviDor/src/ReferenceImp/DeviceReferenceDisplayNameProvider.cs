/*
 * Locates device references in the current project's HMI settings instead of naming them; asking
 * for a display name throws NotSupportedException.
 */
using System.Linq;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
	public class DeviceReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
	{
		public override string ReferenceType
		{
			get { return ReferenceTypes.Device.TypeName; }
		}

		public override string GetDisplayName(object key)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Returns null for a null key or an unknown device. A matched object that is already a
		/// location descriptor is returned as is; otherwise LocationService builds a combined
		/// descriptor from it, with its other two arguments left null.
		/// </summary>
		public override ILocationDescriptor GetLocationDescriptor(object key)
		{
			if (key == null)
				return null;
			object locationDescriptorSource = GetLocationDescriptorSource(key);
			if (locationDescriptorSource == null)
				return null;
			ILocationDescriptor locationDescriptor = locationDescriptorSource as ILocationDescriptor;
			if (locationDescriptor != null)
				return locationDescriptor;

			return LocationService.GetCombinedLocationDescriptor(locationDescriptorSource, null, null);
		}

		/// <summary>
		/// Searches in a fixed order and returns the first match: the project's own DeviceId, then
		/// local ports, Ethernet HMIs, Ethernet PLCs and Internet PLCs. Each DeviceId is compared
		/// with the boxed key through Equals.
		/// </summary>
		private object GetLocationDescriptorSource(object key)
		{
			HMIProjectInfo hmiProjectInfo = FsProjectService.CurrentProject.HMIInfo;
			if (hmiProjectInfo.DeviceId.Equals(key))
			{
				return hmiProjectInfo;
			}

			PortInfo portInfo = hmiProjectInfo.LocalConnectionInfo.Ports.FirstOrDefault(x => x.DeviceId.Equals(key));
			if (portInfo != null)
				return portInfo;

			EthernetHMIInfo ethernetHmiInfo = hmiProjectInfo.EthernetConnectionInfo.EthernetHMIInfos.FirstOrDefault(x => x.DeviceId.Equals(key));
			if (ethernetHmiInfo != null)
				return ethernetHmiInfo;

			EthernetPLCInfo ethernetPLCInfo = hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault(x => x.DeviceId.Equals(key));
			if (ethernetPLCInfo != null)
				return ethernetPLCInfo;

			InternetPLCInfo internetPLCInfo = hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(x => x.DeviceId.Equals(key));
			if (internetPLCInfo != null)
				return internetPLCInfo;

			return null;
		}
	}
}
