using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FenviDor.DAL;
using FenviDor.HMI.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Tests.Configs;
using Torvoto;
using Xunit;

namespace FenviDor.Tests.Devices
{
    /// <summary>
    /// The device package's data as the build ships it beside the program's folder (..\Device, ..\Link). The model and
    /// controller lists as a whole go through the product's OEM information, a WPF-bound interface that Mono can't
    /// load, so their entries are read here by the readers those lists use; the keyboard and printer lists are read
    /// whole, from where a plain run looks for them (one file name with backslashes).
    /// </summary>
    public class DevicePackageTests
    {
        private static readonly string Home = AppDomain.CurrentDomain.BaseDirectory;

        private static string Shipped(params string[] path)
        {
            return Path.Combine(new[] { Home, ".." }.Concat(path).ToArray());
        }

        [Fact]
        public void The_shipped_hmi_model_loads_with_its_ports_registers_and_hardware_entry()
        {
            var types = XElement.Load(Shipped("Device", "HMI", "HMI_index.cfg")).Elements("HMITypes").Elements("HMIType");
            var model = HMIConfig.Load(types.Single(), new HmiConfigSetTests.AllPanels());

            Assert.Equal("HMI070", model.Name);
            Assert.Equal(new DisplaySize(800, 480), model.DisplaySize);
            Assert.Equal(new[] { "COM1", "COM2" }, model.Ports.Select(p => p.DeviceName));
            Assert.Contains(CommunicationType.RS485_4, model.Ports[0].CommunicationTypes);
            Assert.Equal("LW", model.GetRegister(1, AddressWidthType.DWord).Name);
            Assert.Contains(model.Registers, r => r.Name == "RW");
            // The clock page's default register, and the support that cloud download asks of the model.
            Assert.Contains(model.Registers, r => r.Name == "SRW");
            Assert.True(model.IsSupportFlink2);
            // The package and cloud download find the model's firmware by ID, the cloud download also by Index.
            var hwids = XElement.Load(Shipped("Device", "HMI", "bin", "hwindex.cfg")).Elements("HWID").ToList();
            var byId = HwIndexConfig.Load(hwids.Single(e => HwIndexConfig.GetId(e) == model.ID));
            Assert.Same(hwids.Single(e => (string)e.Attribute("ID") == byId.ID), hwids.Single(e => (string)e.Attribute("Index") == model.ID.ToString()));
            Assert.True(File.Exists(Shipped("Device", "HMI", "bin", byId.Fcs)));
        }

        [Fact]
        public void The_shipped_plc_catalogue_keyboard_and_printer_load()
        {
            var serial = Catalogue("Serial", "serial_index.CFG").Select(e => new SerialPLCConfig(e)).Single();
            var ethernets = Catalogue("Ethernet", "ether_index.CFG").Select(e => new EthernetPLCConfig(e)).ToList();
            var ethernet = ethernets.Single(p => p.ID == 200);

            Assert.Equal(ModeType.Master, serial.Mode);
            Assert.Equal(CommunicationType.RS232, serial.SerialSetting.WorkMode);
            Assert.Equal("D", serial.GetRegister(3, AddressWidthType.DWord).Name);
            Assert.Equal(502, ethernet.EthernetSetting.Port);
            Assert.True(File.Exists(Shipped("Link", "Serial", "Generic", serial.Name + ".so")));
            // A PLC of each driver that a tag import branches on, with registers named for the data types it maps tags to.
            foreach (var driver in new[] { VariableTagUtil.SiemensVariableTagDriverIds[0], VariableTagUtil.OmronVariableTagDriverIds[0], VariableTagUtil.CodeSysDriverIds[0] })
                Assert.Equal(new[] { "BOOL", "INT", "DINT", "REAL" }.Length, ethernets.Single(p => p.ID == driver).Registers.Count(r => new[] { "BOOL", "INT", "DINT", "REAL" }.Contains(r.Name)));

            var keyboards = Path.Combine(Home, @"..\Link\Keyboard");
            Directory.CreateDirectory(keyboards);
            Ship(Shipped("Link", "Keyboard", "keyboard.cfg"), Path.Combine(keyboards, "keyboard.cfg"));
            Ship(Shipped("Link", "Printer", "printer.cfg"), Path.Combine(Home, @"..\Link\Printer\printer.cfg"));
            Assert.Equal("keyboard.so", KeyboardConfigManager.KeyboardConfigs.Single().DriverName);
            Assert.Equal(1, PrinterConfigCollection.Instance.Single().Serial);
        }

        [Fact]
        public void The_shipped_template_holds_a_public_window_and_the_window_rows_of_the_project_database()
        {
            global::Torvoto.Infrastructure.EnterpriseLibrary.DependencyResolverStartup.Start();
            var project = Path.Combine(Path.GetTempPath(), "template-" + Guid.NewGuid().ToString("N"));
            new ICSharpCode.SharpZipLib.Zip.FastZip().ExtractZip(Shipped("Template", "HMI", "HMI070.tpl"), project, null);
            try
            {
                var windows = Directory.GetFiles(Path.Combine(project, "HMI", "Frame"), "*.wcfg", SearchOption.AllDirectories)
                    .Select(f => new WindowSettingsFromFile(new FileName(f))).ToList();
                Assert.Contains(windows, w => w.Type == WindowType.Public);
                DALInit.SetProjectDir(project);
                Assert.Equal(windows.Select(w => w.UniqueId.ToString()).OrderBy(i => i),
                    OperationRecordDAL.GetAllWindowInfo().Select(r => r.WindowId).OrderBy(i => i));
                Assert.Single(Directory.GetFiles(project, "*.fsprj"));
                // The graph index that a graph tab reads, and the tables that only the upgrade steps make (a new project,
                // stamped with the program's version when made, runs none of them).
                Assert.Empty(FenviDor.Utility.DataContractSerializerHelper.LoadDto<System.Collections.Generic.Dictionary<Guid, string>>(
                    HmiPathManager.GraphLibrary.GetGraphConfigFileName(new DirectoryName(project))));
                Assert.All(new[] { "SystemSetting", "AlarmAndEventDetailInfo", "VariableTagMapping", "VariableTagNodeInfo", "IotMqttBinationType", "IotPlatformVariableInfo" },
                    table => Assert.True(DALInit.IsTableExists(table), table));
            }
            finally
            {
                Directory.Delete(project, true);
            }
        }

        /// <summary>Where the readers' backslashes are no separators, the shipped file is copied to the name they read.</summary>
        private static void Ship(string shipped, string read)
        {
            if (Path.GetFullPath(shipped) != Path.GetFullPath(read))
                File.Copy(shipped, read, true);
        }

        /// <summary>The PLCs of the catalogue's manufacturers: the *.cfg files of the folder each one names.</summary>
        private static XElement[] Catalogue(string kind, string index)
        {
            return XElement.Load(Shipped("Link", kind, index)).Elements("manufacturer")
                .SelectMany(m => Directory.GetFiles(Shipped("Link", kind, (string)m.Attribute("dir")), "*.cfg"))
                .Select(XElement.Load).ToArray();
        }
    }
}
