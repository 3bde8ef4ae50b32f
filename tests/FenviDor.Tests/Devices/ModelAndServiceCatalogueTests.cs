using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Project;
using FenviDor.Tests.Configs;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Devices
{
    /// <summary>
    /// What the device package shipped beside the program (..\Device, ..\Link) opens to a project: the model's product id
    /// in the sets of PIDUtils (002 PIDUtils.xml) that gate its jobs, and the Ethernet slave catalogue's OPC UA server.
    /// </summary>
    [Collection("IDE host")]
    public class ModelAndServiceCatalogueTests
    {
        private static readonly string Home = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void The_shipped_model_stands_in_the_set_that_builds_and_shows_mqtt()
        {
            var model = HMIConfig.Load(XElement.Load(Path.Combine(Home, "..", "Device", "HMI", "HMI_index.cfg"))
                .Elements("HMITypes").Elements("HMIType").Single(), new HmiConfigSetTests.AllPanels());

            // 008 LibSegBuilder builds the MQTT output, and 060 LibraryNode shows its library, for HMI63Series or HMI73Series.
            Assert.Contains(model.ID, PIDUtils.HMI63Series);
        }

        [Fact]
        public void The_catalogue_opc_ua_service_with_its_driver_makes_the_service_an_opc_ua_server_for_the_build()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var server = PLCConfigManager.EthernetSlavePLCConfigs.Single(c => c.IsOPCUAConfig);
            Assert.True(File.Exists(Path.Combine(Home, "..", "Link", "Service", "Ethernet", server.Name + ".so")));
            var service = EthernetServiceInfo.CreateAsChild();

            // As the service page (056 NetServiceDetailsViewModel) takes the entry and the server's settings.
            service.IsOPCUAService = server.IsOPCUAConfig;
            service.Port = server.EthernetSetting.Port;
            service.OPCUAConfigInfo.ServerName = "Line1";
            var dto = new EthernetServiceInfoDto();
            service.Save(dto);

            var built = EthernetServiceModel.Load(dto);
            Assert.True(built.IsOPCUAService);
            Assert.True(built.OPCUAConfigInfo.UseOPCUA);
            Assert.Equal("Line1", built.OPCUAConfigInfo.ServerName);
            Assert.Equal(4840, built.OPCUAConfigInfo.ServerPort);
        }

        [Fact]
        public void A_stored_opc_ua_service_without_a_station_address_loads_and_saves_its_opc_ua_flag_turned_off()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var dto = new EthernetServiceInfoDto { IsOPCUAService = true };

            var service = EthernetServiceInfo.FetchAsChild(dto);
            service.IsOPCUAService = false;
            service.Save(dto);

            Assert.False(dto.IsOPCUAService);
        }

        [Fact]
        public void A_stored_printers_character_setting_is_kept_when_the_devices_are_saved_again()
        {
            // A printer record as the wizard's printer page stores it (013 PrinterInfo: "是" or "否").
            var printer = new PrinterInfoDto { Version = 1, IsUsePrint = true, IsChar = "是" };

            var saved = new HMIProjectModel { PrinterInfo = PrinterModel.Load(printer) }.Save();

            Assert.Equal("是", saved.PrinterInfo.IsChar);
        }
    }
}
