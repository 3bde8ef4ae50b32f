/*
 * A flat copy of a device address for display. LoadFrom takes DeviceInfo.Name, StationText,
 * RegName and RegAddr from an AddressInfo, and a null AddressInfo sets every field to null.
 */
namespace FenviDor.Models.HMI
{
    public class OPCUANodeDeviceAddrInfo
    {
        public string DeviceName { get; set; }
        public string Station { get; set; }
        public string AddressType { get; set; }
        public string Address { get; set; }

        public OPCUANodeDeviceAddrInfo()
        {
        }

        public OPCUANodeDeviceAddrInfo(AddressInfo deviceAddress)
        {
            LoadFrom(deviceAddress);
        }

        public void LoadFrom(AddressInfo deviceAddress)
        {
            DeviceName = deviceAddress?.DeviceInfo.Name;
            Station = deviceAddress?.StationText;
            AddressType = deviceAddress?.RegName;
            Address = deviceAddress?.RegAddr;
        }
    }
}
