using System;
using System.Linq;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using FenviDor.Tests.Configs;
using GCodeEditorBuild;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A new G-code editor's Save as (018 ExtendedPropertiesInfo, as the dialog leaves it) as the build compiles it
    /// (008 GCodeEditorBuildHelper.BuildDb2Csv): its defaults are a format and a save method the builder takes, and
    /// the trigger compiled is the save-as one.
    /// </summary>
    [Collection("IDE host")]
    public class GCodeEditorSaveAsBuildTests
    {
        [Fact]
        public void ANewEditorsSaveAsBuildsOnItsSaveAsTrigger()
        {
            var panelId = Guid.NewGuid();
            var registers = new[] { AddressProject.Register("LB", 254, AddressWidthType.Bit) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]) : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? panelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var context = BuildProject.Open(panel);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var info = ExtendedPropertiesInfo.CreateAsChild();
            info.UseFileSaveAs = true;
            var dto = new ExtendedPropertiesInfoDto();
            info.Save(dto);
            var trigger = AddressInfoDto.GetBitAddress();
            trigger.DeviceId = panelId;
            trigger.RegisterId = AddressHelper.CombineRegisterId(254, AddressWidthType.Bit);
            trigger.MainAddress = 7;
            dto.TriggerSaveAsAddress = trigger;

            var save = new ExtendedPropertiesModel(dto).BuildDb2Csv(context);

            // Txt (bits 0-3: 0) into a single file (bits 8-10: 0), on the save-as register (Var bit 9: a register reference).
            Assert.Equal(0u, save._flag & 0x70Fu);
            Assert.NotEqual(0u, save._trig._flag & 0x200u);
        }
    }
}
