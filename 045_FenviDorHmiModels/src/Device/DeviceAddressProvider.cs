/*
 * Collects and searches the writable addresses held in a project's device settings. The sources
 * are the station address of each used serial port, every Ethernet HMI, Ethernet PLC and Internet
 * PLC connection, and the service settings. GetAddresses returns them as one flat list.
 * FindAddressesCore walks the same sources in the same order and builds a location path for each
 * match. ReplaceAddressCore goes the other way, resolving such a path through
 * DeviceLocationManager. The frames appended here mirror the frames that DeviceLocationManager
 * dequeues, so a change to one path shape needs the same change on the other side.
 */
namespace FenviDor.Hmi.Models.Device
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Device.EthernetConnect;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
    using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
    using FenviDor.Hmi.Models.Device.Service;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    public class DeviceAddressProvider : AddressProvider
    {
        public DeviceAddressProvider([NotNull] IHMIProjectModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Results come in a fixed order: serial ports first, then HMI, PLC and Internet
            // connections, and service settings last.
            var addresses = new List<IWritableAddress>();

            // 地址
            foreach (IPortModel dpm in this._model.Local.Ports)
            {
                // An unused port adds nothing. Mode has one value per port, so a port adds at most
                // one address: the station address as master or the service station address as
                // slave, and only when its matching flag is set.
                if (dpm.IsUsed)
                {
                    if (dpm.Mode == ModeType.Master && dpm.UseAddressStation)
                    {
                        addresses.Add(dpm.AddressStation);
                    }

                    if (dpm.Mode == ModeType.Slave && dpm.UseServiceAddressStation)
                    {
                        addresses.Add(dpm.ServiceAddressStation);
                    }
                }
            }

            // The connection lists are copied once so that each loop below runs over a fixed
            // snapshot of the model.
            var ehms = this._model.EthernetConnectionInfo.EthernetHMIInfos.ToList();
            var ebms = this._model.EthernetConnectionInfo.EthernetPLCInfos.ToList();
            var itms = this._model.EthernetConnectionInfo.InternetPLCInfos.ToList();

            // 以太网和互联网
            foreach (var eh in ehms)
            {
                // Each connection gets a fresh sub-provider that reports the addresses inside that
                // one connection.
                addresses.AddRange(new EthernetHMIAddressProvider(eh).GetAddresses());
            }

            foreach (var eb in ebms)
            {
                addresses.AddRange(new EthernetPLCAddressProvider(eb).GetAddresses());
            }

            foreach (var it in itms)
            {
                addresses.AddRange(new InternetPLCAddressProvider(it).GetAddresses());
            }

            addresses.AddRange(new ServiceAddressProvider(this._model.ServiceInfo).GetAddresses());

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();

            foreach (var port in this._model.Local.Ports.Where(t => t.IsUsed))
            {
                if (port.Mode == ModeType.Master)
                {
                    // GetSerialLocationFrame accepts only port ids 0 to 3 and throws
                    // InvalidOperationException for any other id. A used master or slave port with
                    // another id therefore stops the search, although GetAddresses never touches
                    // the id.
                    var l = parentLocation.AppendNew(DeviceLocationTable.GetSerialLocationFrame(port.PortID));
                    if (port.UseAddressStation)
                    {
                        // The path is COM tab, then StationAddress, then the address's own frames.
                        // This is the shape DeviceLocationManager expects for a master port.
                        result.AddRange(port.AddressStation.FindAddress(l.AppendNew(ComLocationTable.StationAddress), filter));
                    }
                }

                if (port.Mode == ModeType.Slave)
                {
                    var l = parentLocation.AppendNew(DeviceLocationTable.GetSerialLocationFrame(port.PortID));
                    if (port.UseServiceAddressStation)
                    {
                        result.AddRange(port.ServiceAddressStation.FindAddress(l.AppendNew(ComLocationTable.ServiceAddressStation), filter));
                    }
                }
            }

            var hmis = this._model.EthernetConnectionInfo.EthernetHMIInfos.ToList();
            var plcs = this._model.EthernetConnectionInfo.EthernetPLCInfos.ToList();
            var itps = this._model.EthernetConnectionInfo.InternetPLCInfos.ToList();

            // The tab and list frames are built once, and each connection adds its own index frame
            // below them.
            var hmiLocation = parentLocation.AppendNew(DeviceLocationTable.EthernetHMI).AppendNew(EthernetConnectionLocationTable.EthernetHMIInfos);
            foreach (var hmi in hmis)
            {
                // IndexOf supplies the list position, for example 2 for the third HMI.
                // DeviceLocationManager reads that number back as an index into a fresh copy of
                // the same list.
                result.AddRange(new EthernetHMIAddressProvider(hmi).FindAddresses(hmiLocation.AppendNew(EthernetConnectionLocationTable.GetIndexLocationFrame(hmis.IndexOf(hmi))), filter));
            }

            var plcLocation = parentLocation.AppendNew(DeviceLocationTable.EthernetPLC).AppendNew(EthernetConnectionLocationTable.EthernetPLCInfos);
            foreach (var plc in plcs)
            {
                result.AddRange(new EthernetPLCAddressProvider(plc).FindAddresses(plcLocation.AppendNew(EthernetConnectionLocationTable.GetIndexLocationFrame(plcs.IndexOf(plc))), filter));
            }


            var itpLocation = parentLocation.AppendNew(DeviceLocationTable.InternetPLC).AppendNew(EthernetConnectionLocationTable.InternetPLCInfos);
            foreach (var itp in itps)
            {
                result.AddRange(new InternetPLCAddressProvider(itp).FindAddresses(itpLocation.AppendNew(EthernetConnectionLocationTable.GetIndexLocationFrame(itps.IndexOf(itp))), filter));
            }

            // Service matches sit under the ServiceSetting tab, which DeviceLocationManager hands
            // straight to ServiceLocationManager.
            result.AddRange(new ServiceAddressProvider(this._model.ServiceInfo).FindAddresses(parentLocation.AppendNew(DeviceLocationTable.ServiceSetting), filter));

            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var dlm = new DeviceLocationManager(this._model);
            // The location is resolved against the current model, so the address being replaced is
            // the one the path points to now.
            var originAddress = dlm.GetData<IWritableAddress>(locatingContext);
            return options.Replace(originAddress);
        }

        /// <summary>
        /// All lookups read this model on each call, and nothing is cached between calls.
        /// </summary>
        private readonly IHMIProjectModel _model;
    }
}
