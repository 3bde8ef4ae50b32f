/*
 * Resolves a location path, one frame at a time, to the device setting it points to, and reports
 * that object through the getData callback. The first frame picks a tab: a COM port, the service
 * settings, or one of the three connection lists. The next frames pick the item within that tab.
 * Any frames still left are handed to the location manager of that item. The method returns true
 * only when the target exists and is currently switched on. It returns false when the target is
 * disabled or an index is out of range, and throws when a frame is not recognised.
 */
namespace FenviDor.Hmi.Models.Device
{
    using System;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Device.EthernetConnect;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
    using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
    using FenviDor.Hmi.Models.Device.Service;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    public class DeviceLocationManager : LocationManager
    {
        private readonly IHMIProjectModel _model;

        public DeviceLocationManager([NotNull] IHMIProjectModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Each Dequeue takes the next frame from the context, so the order of dequeues here
            // must match the order in which DeviceAddressProvider appends frames.
            var tabLocationFrame = locatingContext.Dequeue<TabItemLocationFrame>();
            if (tabLocationFrame == DeviceLocationTable.Com1 || 
                tabLocationFrame == DeviceLocationTable.Com2 || 
                tabLocationFrame == DeviceLocationTable.Com3 || 
                tabLocationFrame == DeviceLocationTable.Com4)
            {
                // For example, the Com3 frame gives serial id 2, and First picks the port whose
                // PortID is 2. First throws if no port has that id.
                var serialId = DeviceLocationTable.GetSerialId(tabLocationFrame);
                var serial = this._model.Local.Ports.First(t => t.PortID == serialId);

                var childFrame = locatingContext.Dequeue<IdentityLocationFrame>();
                if (childFrame == ComLocationTable.StationAddress)
                {
                    // These are the same conditions DeviceAddressProvider uses when it includes
                    // this address. A path found earlier yields false after the port is disabled
                    // or its mode is switched.
                    if (serial.IsUsed && serial.Mode == ModeType.Master && serial.UseAddressStation)
                    {
                        // When no frames are left, the path names the address itself. Otherwise
                        // the remaining frames point to a part inside the address and go to
                        // AddressLocationManager.
                        if (!locatingContext.HasFrame)
                        {
                            getData?.Invoke(serial.AddressStation);
                            return true;
                        }

                        var alm = new AddressLocationManager(serial.AddressStation);
                        return alm.TryGetData(locatingContext, getData);
                    }

                    return false;
                }

                if (childFrame == ComLocationTable.ServiceAddressStation)
                {
                    if (serial.IsUsed && serial.Mode == ModeType.Slave && serial.UseServiceAddressStation)
                    {
                        if (!locatingContext.HasFrame)
                        {
                            getData?.Invoke(serial.ServiceAddressStation);
                            return true;
                        }

                        var alm = new AddressLocationManager(serial.ServiceAddressStation);
                        return alm.TryGetData(locatingContext, getData);
                    }

                    return false;
                }

                if (childFrame == ComLocationTable.WorkMode)
                {
                    // WorkMode has no object to report. It resolves only as the last frame of a
                    // path on a used port, and getData is not called.
                    return serial.IsUsed && !locatingContext.HasFrame;
                }

                // Any other child frame under a COM tab is an error rather than a false result.
                throw new NotRecognizedLocationFrameException(childFrame);
            }

            if (tabLocationFrame == DeviceLocationTable.ServiceSetting)
            {
                var slm = new ServiceLocationManager(this._model.ServiceInfo);
                return slm.TryGetData(locatingContext, getData);
            }

            // This second frame is dequeued for every remaining tab before the tab is checked. The
            // three connection branches need it as their list frame.
            var secondFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (tabLocationFrame == DeviceLocationTable.EthernetPLC && secondFrame == EthernetConnectionLocationTable.EthernetPLCInfos)
            {
                var plcs = this._model.EthernetConnectionInfo.EthernetPLCInfos.ToList();

                // When the list is empty, the index frame is left in the context and the result is
                // false.
                if (plcs.Any())
                {
                    var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                    // The index must be below the count. With two PLCs, index 1 resolves and index
                    // 2 returns false.
                    if (plcs.Count > indexLocationFrame.Index)
                    {
                        var plc = plcs[indexLocationFrame.Index];
                        var plcLm = new EthernetPLCLocationManager(plc);
                        return plcLm.TryGetData(locatingContext, getData);
                    }
                }

                return false;
            }

            // Ethernet HMI connections follow the same tab, list and index scheme as the PLC
            // branch above.
            if (tabLocationFrame == DeviceLocationTable.EthernetHMI && secondFrame == EthernetConnectionLocationTable.EthernetHMIInfos)
            {
                var hmis = this._model.EthernetConnectionInfo.EthernetHMIInfos.ToList();

                if (hmis.Any())
                {
                    var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                    if (hmis.Count > indexLocationFrame.Index)
                    {
                        var hmi = hmis[indexLocationFrame.Index];
                        var hmiLm = new EthernetHMILocationManager(hmi);
                        return hmiLm.TryGetData(locatingContext, getData);
                    }
                }

                return false;
            }

            // Internet PLC connections follow the same scheme, using their own list and location
            // manager.
            if (tabLocationFrame == DeviceLocationTable.InternetPLC && secondFrame == EthernetConnectionLocationTable.InternetPLCInfos)
            {
                var itps = this._model.EthernetConnectionInfo.InternetPLCInfos.ToList();

                if (itps.Any())
                {
                    var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                    if (itps.Count > indexLocationFrame.Index)
                    {
                        var itp = itps[indexLocationFrame.Index];
                        var itpLm = new InternetPLCLocationManager(itp);
                        return itpLm.TryGetData(locatingContext, getData);
                    }
                }

                return false;
            }

            // A tab and list frame pair that matches none of the branches above falls through to
            // here and throws.
            throw new NotRecognizedLocationFrameException(tabLocationFrame);
        }
    }
}
