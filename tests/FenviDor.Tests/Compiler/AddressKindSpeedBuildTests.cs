using System;
using System.Linq;
using AddressCompiler;
using BuildServices;
using FenviDor.Build.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using FenviDor.Tests.Build;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>
    /// Addresses as settings create them and the address dialog offers their speeds, compiled by 008's RegisterCompiler:
    /// the variable carries the bit or word kind (BuildAddressValue), the register record the speed (BuildRegPrm, through
    /// the build's register table).
    /// </summary>
    [Collection("IDE host")]
    public class AddressKindSpeedBuildTests
    {
        [Fact]
        public void ASettingsAddressBuildsItsKindAndEachOfferedSpeedItsCode()
        {
            var panelId = Guid.NewGuid();
            var registers = new[] { AddressProject.Register("LB", 254, AddressWidthType.Bit), AddressProject.Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]) : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? panelId : name == "get_DeviceType" ? DeviceType.Local
                : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var context = BuildProject.Open(panel);
            // A settings model takes the event aggregator as it is made.
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<FenviDor.Hmi.Project.IHmiProjectService>());
            var services = context.Services;
            var table = (ItemRegistry)services.RegisterTableService();
            typeof(HmiServiceContainer).GetField("_formulaCatalogService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(services, Fake.Of<FormulaRegistries.IFormulaRegistry>());

            // The CSV export's progress register and the history query's trigger, as a new setting makes them.
            var word = Build(ExportCSVInfo.CreateAsChild().ExportProgressAddress, panelId, 255, AddressWidthType.Word, services);
            var bit = Build(HistoryDataQueryInfo.CreateAsChild().SearchTriggerAddress, panelId, 254, AddressWidthType.Bit, services);
            Assert.Equal(0x00101302u, word._flag);
            Assert.Equal(0x00012302u, bit._flag);

            var codes = SpeedCollection.Fetch().Select(s =>
            {
                var address = AddressInfo.CreateAsChild();
                address.AddressType = AddressType.Word;
                address.Speed = s.Key;
                var v = Build(address, panelId, 255, AddressWidthType.Word, services);
                return (table.GetRegParam((int)v._val[0], context)._flag >> 16) & 0xF;
            }).ToList();
            Assert.Equal(new uint[] { 3, 10, 1 }, codes);
        }

        private static Var Build(AddressInfo address, Guid deviceId, uint register, AddressWidthType width, HmiServiceContainer services)
        {
            address.DeviceId = deviceId;
            address.RegisterId = AddressHelper.CombineRegisterId(register, width);
            address.MainAddress = 5;
            return address.BuildAddressValue(services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }
    }
}
