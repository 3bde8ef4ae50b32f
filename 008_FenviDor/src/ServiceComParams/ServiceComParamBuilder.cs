/*
 * Maps an Ethernet service model onto a ComPrm record. It fills fixed values, fields taken from
 * the model, and a slave number that comes either from a plain model field or from an address
 * resolved through services of the build context. The context's Services container is re-read for
 * every lookup. The same five services, from GetTempStore, GetHmiProjectBuilder,
 * GetAddressLabelService, PPgnCCAGGI and GetTagLibraryUpdater, feed both ResolveServiceValue and
 * CreateAddressItem. Advance settings, when present, are applied last by FillComParams, so
 * anything it writes is the final value.
 */
namespace ServiceComParams
{
    using FenviDor.Build.Common.Structs;
    using FenviDor.Build.Common;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Device.EthernetService;
    using System.Runtime.CompilerServices;
    
    internal static class ServiceComParamBuilder
    {
        /// <summary>
        /// _workMode, _masterSlaveMode and _hardware are fixed at 85, 1 and 2, and _no comes
        /// straight from the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ComPrm BuildComPrm(this object model, ushort no, object context)
        {
            // The port is split into bytes: its low 8 bits go to _datBits and the next 8 to
            // _checkBits, so port 502 (0x01F6) gives 246 and 1, and bits above 16 are dropped.
            // _baud receives the uint that GetIpValue returns for the IP string, and _plcDrvNo
            // receives the PLC ID cast to ushort.
            ComPrm prm = new ComPrm()
            {
                _no = no,
                _workMode = 85,
                _datBits = (byte)(GetServicePort(model) & 255),
                _checkBits = (byte)(GetServicePort(model) >> 8 & 255),
                _baud = ParseServiceIpValue(GetServiceIp(model)),
                _masterSlaveMode = 1,
                _plcDrvNo = (ushort)GetServicePlcId(model)
            };
            // With UseVariableAsSlaveDeviceNo set, _serverId gets the Var that lYUmE9O2fx builds
            // from AddressOfStationNo; otherwise _serverId is not assigned here.
            if (UsesVariableAsSlaveDeviceNo(model))
            {
                prm._serverId = (Var)ResolveServiceValue(GetAddressOfStationNo(model), GetServiceKindValue(GetServices(context)), GetReadonlyDeviceService(GetServices(context)), GetReadonlyAddressLabelService(GetServices(context)), GetExtraServiceOne(GetServices(context)), GetExtraServiceTwo(GetServices(context)));
            }
            // The same flag is tested again. When it is set, _slaveNo comes from CreateAddressItem
            // on the same station address and services, with the first service cast to
            // ServiceKind.Condition2; when it is clear, _slaveNo is SlaveDeviceNo cast to ushort.
            if (UsesVariableAsSlaveDeviceNo(model))
            {
                prm._slaveNo = (ushort)AddressRegisterHelpers.AddressRegisterFactory.CreateAddressItem(
                    (ServiceKind.Condition2)GetServiceKindValue(GetServices(context)),
                    (AddressModel)GetAddressOfStationNo(model),
                    (IReadonlyDeviceService)GetReadonlyDeviceService(GetServices(context)),
                    (IReadonlyAddressLabelService)GetReadonlyAddressLabelService(GetServices(context)),
                    GetExtraServiceOne(GetServices(context)),
                    GetExtraServiceTwo(GetServices(context)));
            }
            else
            {
                prm._slaveNo = (ushort)GetSlaveDeviceNo(model);
            }
            prm._hardware = 2;
            // AdvanceSetting is optional; when it is null, the ComPrm keeps the values assigned
            // above.
            if (GetServiceAdvanceSetting(model) != null)
            {
                WriteServiceAdvanceSetting(GetServiceAdvanceSetting(model), prm);
            }
            return prm;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetServicePort(object model) 
        {
            return ((EthernetServiceModel)(model)).Port;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceIp(object model) 
        {
            return (object)((EthernetServiceModel)(model)).IP;
        }
        /// <summary>
        /// The model's IP must be a string or null, since any other type makes this cast throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ParseServiceIpValue(object ip) 
        {
            return UsefulExtension.GetIpValue((string)(ip));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetServicePlcId(object model) 
        {
            return ((EthernetServiceModel)(model)).PLCID;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesVariableAsSlaveDeviceNo(object model) 
        {
            return ((EthernetServiceModel)(model)).UseVariableAsSlaveDeviceNo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressOfStationNo(object model) 
        {
            return (object)((EthernetServiceModel)(model)).AddressOfStationNo;
        }
        /// <summary>
        /// Casts the context to BuildContext; every service getter below then casts the result to
        /// StudioServiceContainer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context) 
        {
            return (object)((BuildContexts.BuildContext)(context)).Services;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceKindValue(object services) 
        {
            return ((DeviceHosting.StudioServiceContainer)(services)).GetTempStore();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReadonlyDeviceService(object services) 
        {
            return ((DeviceHosting.StudioServiceContainer)(services)).GetHmiProjectBuilder();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReadonlyAddressLabelService(object services) 
        {
            return ((DeviceHosting.StudioServiceContainer)(services)).GetAddressLabelService();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExtraServiceOne(object services) 
        {
            return ((DeviceHosting.StudioServiceContainer)(services)).PPgnCCAGGI();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExtraServiceTwo(object services) 
        {
            return ((DeviceHosting.StudioServiceContainer)(services)).GetTagLibraryUpdater();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveServiceValue(object address, object kind, object deviceService, object addressLabelService, object extraOne, object extraTwo) 
        {
            // The argument order matches the six values gathered in BuildComPrm: the station
            // address first, then the five services.
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(address, kind, deviceService, addressLabelService, extraOne, extraTwo);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSlaveDeviceNo(object model) 
        {
            return ((EthernetServiceModel)(model)).SlaveDeviceNo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceAdvanceSetting(object model) 
        {
            return (object)((EthernetServiceModel)(model)).AdvanceSetting;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteServiceAdvanceSetting(object advanceSetting, object prm) 
        {
            SerialPortConfiguration.PortConfigMapper.FillComParams(advanceSetting, prm);
        }
    }
}
