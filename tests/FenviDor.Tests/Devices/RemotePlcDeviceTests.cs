using System;
using System.Collections.Generic;
using System.Xml.Linq;
using FenviDor.Cache;
using FenviDor.Device.Configuration;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.HMIWizard.Configurations;
using Xunit;

namespace FenviDor.Tests.Devices
{
    /// <summary>
    /// A remote PLC (a PLC on another panel's serial port, reached over Ethernet) is a PLC of the serial catalogue, as
    /// the remote PLC dialogs pick it; the device the designer and the build make of it finds its configuration there.
    /// </summary>
    public class RemotePlcDeviceTests
    {
        [Fact]
        public void A_remote_plc_resolves_to_its_serial_catalogue_plc()
        {
            var serial = new SerialPLCConfig(XElement.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Link", "Serial", "Generic", "SerialPLC.cfg")));
            // The serial catalogue as the configuration service reads it (its id cache: the catalogue's manufacturer
            // list goes through the OEM information, which Mono can't load).
            CacheManager.Instance.AddCache("BuildSerialPLCInfos", new CacheObject<Dictionary<int, SerialPLCConfig>>(new Dictionary<int, SerialPLCConfig> { { serial.ID, serial } }, true));
            try
            {
                var device = new EthernetPlcDevice(new RemotePlc { PLCID = serial.ID }, new DeviceConfigurationService());

                Assert.Same(serial, device.GetConfiguration());
            }
            finally
            {
                CacheManager.Instance.RemoveCache("BuildSerialPLCInfos");
            }
        }

        private sealed class RemotePlc : IEthernetPLCModel
        {
            public Guid DeviceId { get; } = Guid.NewGuid();
            public int COMPortID => 0;
            public string COMPortName => "COM1";
            public string PLCName => "SerialPLC";
            public string DeviceAlias => "Remote";
            public int DefaultStation => 1;
            public int PLCID { get; set; }
            public IIPAddressInputModel IPAddressInputInfo => null;
            public IDataModel IPPort => null;
            public bool UseAddressStation => false;
            public IWritableAddress AddressOfStationNo => null;
        }
    }
}
