using System;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMI.mqtt;
using FenviDor.Models.HMI;
using FenviDor.Mqtt;
using FenviDor.Services;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using FenviDor.Tests.Address;
using Xunit;
using DataType = FenviDor.Hmi.Models.Mqtt.DataType;

namespace FenviDor.Tests.Mqtt
{
    /// <summary>
    /// 017's MQTT settings (MqttConfigInfo: the connection and its monitor points) loaded from the saved
    /// record as the settings dialog loads them, edited, and saved back into the record.
    /// </summary>
    public class MqttConfigInfoTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();
        private readonly UnityDependencyResolver _resolver;

        public MqttConfigInfoTests()
        {
            var registers = new[] { AddressProject.Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) =>
                name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : name == "RegisterExists" ? registers.Any(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) =>
                name == "get_Id" ? PanelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[] { panel }, d => d.Id, (k, n) => { }, k => "not found");
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetLocalDeviceId" ? PanelId
                : name == "GetLocalDevice" ? panel
                : name == "get_Devices" ? devices
                : name == "Exists" ? (object)((Guid)args[0] == PanelId)
                : null);
            var services = new FsServiceContainerProvider(new ServiceMap(deviceService));
            var information = Fake.Of<IHmiProjectInformation>((name, args) =>
                name == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(System.IO.Path.GetTempPath()) : null);
            var project = Fake.Of<IHmiProject>((name, args) =>
                name == "get_Services" ? services : name == "get_ProjectInformation" ? information : null);
            var container = new UnityContainer();
            _resolver = new UnityDependencyResolver(container);
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(_resolver);
            // As the configuration start-up task does when a project opens.
            FenviDor.HMIWizard.Configurations.VariableTagManager.Instance.Initial();
        }

        [Fact]
        public void AMonitorPointEditedInTheSettingsIsSavedIntoTheRecordAndLoadedBack()
        {
            var data = new MqttConfigData(new MqttConfigDto
            {
                MqttConnect = new MqttConnectDto { ClientId = "hmi-7", ServerUrl = "localhost", ServerPort = 1883, StoreType = StoreTypeDto.Sd },
                MqttMonitorPoints = new[]
                {
                    new MqttMonitorPointDto
                    {
                        Name = "speed", AddressType = AddressTypeDto.Word, DataType = FenviDor.Mqtt.DataTypeDto.INT8,
                        IsReadAndWrite = ReadAndWriteTypeDto.Read, Address = Word(100),
                    },
                },
            });

            var info = _resolver.Resolve<MqttConfigInfo>().Load(data);
            var point = info.MqttMonitorPointList.Single();
            Assert.Equal("speed", point.Name);
            Assert.Equal(DataType.INT8, point.DataType);
            Assert.Equal(100u, point.Address.Raw.MainAddress);
            Assert.Equal(StoreType.Sd, info.MqttConnect.StoreType);

            point.Name = "label";
            point.DataType = DataType.String;
            point.StringLength = 16;
            point.IsReadAndWrite = ReadAndWriteType.ReadAndWrite;

            var back = new MqttConfigData(data.SaveTo()).MqttMonitorPointList.Single();
            Assert.Equal("label", back.Name);
            Assert.Equal(DataType.String, back.DataType);
            Assert.Equal(16, back.StringLength);
            Assert.Equal(ReadAndWriteType.ReadAndWrite, back.IsReadAndWrite);
            Assert.Equal(100u, back.Address.Raw.MainAddress);
            Assert.Equal(PanelId, back.Address.Raw.DeviceId);
        }

        [Fact]
        public void TheStorageAndSslChosenOnTheConnectionPageAreExported()
        {
            var info = _resolver.Resolve<MqttConfigInfo>().Load(new MqttConfigData(new MqttConfigDto
            {
                MqttConnect = new MqttConnectDto { ClientId = "hmi-7", ServerUrl = "localhost", ServerPort = 1883 },
                MqttMonitorPoints = new MqttMonitorPointDto[0],
            }));
            var page = new MqttConnectViewModel { Model = info.MqttConnect };
            Assert.Equal(new[] { StoreType.None, StoreType.Sd, StoreType.Usb }, page.StoreTypeCollection.Select(p => p.Key).ToArray());

            page.Model.StoreType = page.StoreTypeCollection.Last().Key;
            page.Model.UseSsl = true;

            var json = new FenviDor.Hmi.Mqtt.JsonData.MqttConnectJson(info.MqttConnect.Data);
            Assert.Equal((int)StoreType.Usb, json.Store);
            Assert.Equal(1, json.UseSsl);
        }

        private static AddressDto Word(uint mainAddress)
        {
            return new AddressDto
            {
                AddressType = AddressTypeDto.Word,
                Version = 5,
                OccupiedWord = 1,
                AddressLength = 1,
                Raw = new AddressRawDto
                {
                    DeviceId = PanelId, RegisterId = 255, AddressWidth = AddressWidthTypeDto.Word,
                    MainAddress = mainAddress, Version = 4, Length = 1,
                },
            };
        }

        /// <summary>The project's services: the device service given, an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _deviceService;
            public ServiceMap(IDeviceService deviceService) { _deviceService = deviceService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _deviceService : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
