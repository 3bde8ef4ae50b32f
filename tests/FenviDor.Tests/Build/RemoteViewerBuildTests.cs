using System;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Tests.Configs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using FenviDor.Tests.Address;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A VNC viewer placed on a screen, through the factory the screen's build takes its element from (008's
    /// GraphicElementFactory): its start address, an address of the newer form (045's AddressData) as the media
    /// player's and the file browser's are, compiles into the viewer's control variable.
    /// </summary>
    [Collection("IDE host")]
    public class RemoteViewerBuildTests
    {
        [Fact]
        public void AViewerBuildsWithItsStartAddress()
        {
            var panelId = Guid.NewGuid();
            var registers = new[] { AddressProject.Register("LB", 254, AddressWidthType.Bit) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : name == "RegisterExists" ? registers.Any(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]) : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? panelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var context = BuildProject.Open(panel);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var model = VNCClientModel.Load(new VNCClientDto
            {
                UniqueId = Guid.NewGuid(), ComponentId = 1,
                NormalSettings = new VNCClientNormalDto
                {
                    StartAddress = Bit(panelId, 7), IPAddress = new AddressDto(), PortAddress = new AddressDto(), PasswordAddress = new AddressDto(),
                    IPAddressType = VariableTypeDto.Constant, IPAddressText = System.Net.IPAddress.Parse("192.168.1.20"), PortType = VariableTypeDto.Constant, PortNum = 5900,
                    PasswordType = VariableTypeDto.Constant, PasswordText = string.Empty,
                },
                DisplaySettings = new DisplaySettingsWithConditionInfoDto
                {
                    Version = 4, Position = FenviDor.GraphicsDesign.GraphicsPositionDto.Default(),
                    Settings = new DisplaySettingsWithoutPositionDto { ConditionControl = new ConditionControlDto { EffectiveType = EffectiveTypeDto.Always } },
                },
            });

            var item = Assert.Single(GraphicFactories.GraphicElementFactory.GetInstance().CreateElement(model).CollectBuildItems(new System.Windows.Vector(), context));

            var viewer = Assert.IsType<TCmpVncViewer>(item.Item2);
            // A register reference (Var bit 9) of a bit address.
            Assert.NotEqual(0u, viewer._ctrl._flag & 0x200u);
            Assert.Null(viewer._pswd);
        }

        private static AddressDto Bit(Guid deviceId, uint mainAddress)
        {
            return new AddressDto
            {
                AddressType = AddressTypeDto.Bit, Version = 5, OccupiedWord = 1, AddressLength = 1,
                Raw = new AddressRawDto { DeviceId = deviceId, RegisterId = 254, AddressWidth = AddressWidthTypeDto.Bit, MainAddress = mainAddress, Version = 4, Length = 1 },
            };
        }
    }
}
