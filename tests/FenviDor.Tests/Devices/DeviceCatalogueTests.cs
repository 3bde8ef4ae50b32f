using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.Device.Configuration;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard.Configurations;
using Xunit;

namespace FenviDor.Tests.Devices
{
    /// <summary>
    /// The service drivers of the device catalogue (the driver files beside the program under Link\Service) as the
    /// device configuration service reads them for a project's serial and Ethernet services. The controller lists
    /// per manufacturer, and with them the duplicate driver id report, go through the product's OEM information, a
    /// WPF-bound interface that Mono can't load, so they are not read here.
    /// </summary>
    [Collection("IDE host")]
    public class DeviceCatalogueTests
    {
        static DeviceCatalogueTests()
        {
            // The readers name the folders with backslashes, relative to the program's folder: the files are written
            // where MONO_IOMAP=all maps those paths and where a plain run reads them (one name with backslashes).
            Write(@"Serial", "modbus_slave.cfg", Driver(21, "Modbus RTU Slave", "Slave", 1,
                "<SerialSettings Baud=\"19200\" DataBits=\"8\" Parity=\"Even\" StopBits=\"1\" WorkMode=\"RS485_2\"" + Advance + " />"));
            Write(@"Serial", "notes.cfg.bak", "not a driver");
            Write(@"Ethernet", "source.cfg", Driver(40, "Source Station", "Source_Station", 0,
                "<EthernetSettings IP=\"0.0.0.0\" Port=\"502\"" + Advance + " />"));
            // The catalogue reads each folder once; another test may have read it before these files were there.
            foreach (var cache in new[] { "_serialSlavePLCInstance", "_ethernetSlavePLCInstance" })
                typeof(PLCConfigManager).GetField(cache, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private const string Advance = " PLCResponceTimeout=\"1000\" ProtocolTimeout1=\"10\" ProtocolTimeout2=\"20\" PacketMaxBit=\"64\""
            + " PacketMaxWord=\"32\" WordsBrokeInterval=\"1\" BitsBrokeInterval=\"1\"";

        private static string Driver(int id, string name, string mode, int addrMap, string settings)
        {
            return "<PLC ID=\"" + id + "\" PLCName=\"" + name + "\" Mode=\"" + mode + "\" MinStation=\"1\" MaxStation=\"247\""
                + " DefaultStation=\"1\" BroadCastNo=\"0\" AddrMap=\"" + addrMap + "\">" + settings
                + "<SupportPLC><PLC>" + name + "</PLC></SupportPLC>"
                + "<Regs><Reg ID=\"1\" Name=\"4x\" AddressWidth=\"Word\" MinAddress=\"1\" MaxAddress=\"65535\" MainAddr=\"Word\" MainType=\"Dec\" /></Regs>"
                + "<AddrMap><TipsEn>map</TipsEn><TipsCn>map</TipsCn>"
                + "<Regs><Reg ID=\"2\" Name=\"0x\" AddressWidth=\"Bit\" MinAddress=\"1\" MaxAddress=\"9999\" MainAddr=\"Bit\" MainType=\"Dec\" /></Regs>"
                + "</AddrMap></PLC>";
        }

        private static void Write(string kind, string file, string text)
        {
            var home = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var dir in new[] { Path.Combine(home, "..", "Link", "Service", kind), Path.Combine(home, @"..\Link\Service\" + kind) })
            {
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, file), text);
            }
        }

        [Fact]
        public void A_serial_service_driver_is_read_with_its_settings_and_its_address_map_registers()
        {
            var driver = (SerialPLCConfig)new DeviceConfigurationService().GetSlaveSerialPlcConfiguration(21);

            Assert.Equal("Modbus RTU Slave", driver.Name);
            Assert.Equal(ModeType.Slave, driver.Mode);
            Assert.Equal(19200, driver.SerialSetting.Baud);
            Assert.Equal(ParityType.Even, driver.SerialSetting.ParityType);
            Assert.Equal(new[] { "4x", "0x" }, driver.Registers.Select(r => r.Name));
            Assert.Equal("0x", driver.GetRegister(2, AddressWidthType.Bit).Name);
            Assert.Null(driver.GetRegister(2, AddressWidthType.Word));
            // Only the files named *.cfg are drivers: the one shipped beside the program and this one.
            Assert.Equal(2, PLCConfigManager.SerialSlavePLCConfigs.Count());
            Assert.Null(new DeviceConfigurationService().GetSlaveSerialPlcConfiguration(22));
        }

        [Fact]
        public void An_ethernet_service_driver_keeps_its_mode_and_leaves_its_unused_address_map_out()
        {
            var driver = (EthernetPLCConfig)new DeviceConfigurationService().GetEthernetServicePlcConfiguration(40);

            Assert.Equal(ModeType.Source_Station, driver.Mode);
            Assert.Equal(502, driver.EthernetSetting.Port);
            Assert.Equal(new[] { "4x" }, driver.Registers.Select(r => r.Name));
            Assert.Null(driver.TipsEn);
        }
    }
}
