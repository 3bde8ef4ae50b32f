/*
 * Turns an Ethernet service model, passed untyped as the receiver, into a ComPrm record. The
 * model's port, IP and PLC id fill fixed fields. The station number comes either from a constant
 * on the model or from an address resolved through the build context's services. Any advanced port
 * settings are applied last.
 */
using AddressCompiler;
using AddressExtensions;
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Device.EthernetService;
using PlcPortConfig;

namespace EthernetSegmentFactories
{
    /// <summary>
    /// EthernetServiceGenerator
    /// </summary>
    internal static class ComPrmFactory
    {
        /// <summary>
        /// CreateComPrm
        /// </summary>
        public static ComPrm CreateComPrm(this object a, ushort idx, object modeAndServices)
        {
            // The 16-bit port is split across two byte fields, low byte first: port 502 (0x01F6)
            // gives _datBits 246 and _checkBits 1. _baud carries the IP value rather than a baud
            // rate.
            ComPrm pm = new ComPrm()
            {
                _no = idx, //端口号
                _workMode = 85,
                _datBits = (byte)(((EthernetServiceModel)a).Port & 0xFF), //端口
                _checkBits = (byte)(((EthernetServiceModel)a).Port >> 8 & 0xFF),
                _baud = ((EthernetServiceModel)a).IP.GetIpValue(),
                _masterSlaveMode = 1, //服务端还是客户端模式。
                _plcDrvNo = (ushort)((EthernetServiceModel)a).PLCID,
            };


            // Only this branch casts modeAndServices to IBuildContext, so when the flag is off
            // that argument is never read.
            if (((EthernetServiceModel)a).UseVariableAsSlaveDeviceNo)
            {
                var services = ((IBuildContext)modeAndServices).Services;
                // _serverId and _slaveNo are both derived from AddressOfStationNo, resolved with
                // the same set of services.
                pm._serverId = RegisterCompiler.BuildAddressValue(((EthernetServiceModel)a).AddressOfStationNo,
                                                   services.RegisterTableService(),
                                                   services.HmiProjectService(),
                                                   services.AddressLabelService(),
                                                   services.DeviceTagLibraryService(),
                                                   services.SessionCache());
                pm._slaveNo = (ushort)AddressWidgetExtensions.CreateAddressEntry(services.RegisterTableService(),
                                                   ((EthernetServiceModel)a).AddressOfStationNo,
                                                   services.HmiProjectService(),
                                                   services.AddressLabelService(),
                                                   services.DeviceTagLibraryService(),
                                                   services.SessionCache());
            }
            else
                pm._slaveNo = (ushort)((EthernetServiceModel)a).SlaveDeviceNo;

            pm._hardware = 2;
            if (((EthernetServiceModel)a).AdvanceSetting != null)
            {
                // This runs after every default above, so whatever it writes into pm is what the
                // method returns.
                PortModelExtensions.ApplyPortSettings(((EthernetServiceModel)a).AdvanceSetting, pm);
            }

            return pm;
        }

      
    }
}
