using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BuildServices;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Tests.Configs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A new-form word address on the template's own panel (its HMI_index.cfg read by 013's HMIConfig, which
    /// finds a register by its real id only), stored as the address dialog stores it, through the build's address check
    /// (045 AddressChecker) and its abbreviation (020 AddressHelper.GetAbbreviation).
    /// </summary>
    [Collection("IDE host")]
    public class RealPanelAddressTests : IDisposable
    {
        [Fact]
        public void ANewFormWordAddressOnTheTemplatesPanelPassesTheCheckAndNamesItsRegister()
        {
            // LW picked in the address dialog (017 AddressRawViewModel.cs): its id combined with its width.
            string abbreviation;
            var errors = CheckOnLw(AddressWidthType.Word, out abbreviation);

            Assert.Empty(errors);
            Assert.Equal("LW7", abbreviation);
        }

        [Fact]
        public void AOneWordTypeOnTheDoubleWordRegisterIsReportedAsTheWrongLength()
        {
            // The 32-bit LW, picked for a 16-bit value.
            string abbreviation;
            var errors = CheckOnLw(AddressWidthType.DWord, out abbreviation);

            Assert.Equal(new[] { AddressChecker.GetRegisterLengthIncorrectMessage() }, errors);
        }

        /// <summary>A UInt16 word address on the panel's LW of the given width, through the build's address check.</summary>
        private static List<string> CheckOnLw(AddressWidthType width, out string abbreviation)
        {
            var home = AppDomain.CurrentDomain.BaseDirectory;
            var model = HMIConfig.Load(XElement.Load(Path.Combine(home, "..", "Device", "HMI", "HMI_index.cfg"))
                .Element("HMITypes").Element("HMIType"), new HmiConfigSetTests.AllPanels());
            var panelId = Guid.NewGuid();
            var context = BuildProject.Open(Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? panelId
                : name == "get_DeviceType" ? DeviceType.Local : name.EndsWith("GetConfiguration") ? model : (object)null));
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var address = new AddressData(new AddressDto
            {
                AddressType = AddressTypeDto.Word, Version = 5, OccupiedWord = 1, AddressLength = 1, DataType = DataTypeDto.UInt16,
                Raw = new AddressRawDto { DeviceId = panelId, MainAddress = 7, Version = 4, Length = 1 },
            });
            IRegister lw = model.Registers.First(r => r.Name == "LW" && r.AddressWidth == width);
            address.Raw.RegisterId = new RegisterIdentity(AddressHelper.CombineRegisterId(lw.RegisterId, lw.AddressWidth), lw.AddressWidth);
            // The build's rule services over the project; the errors are kept here (the build files them under the item it
            // is building, and none is being built).
            var build = new ErrorReporting.RuleContext(Fake.Of<IStringParser>((name, args) => args[0]), Fake.Of<FenviDor.Workbench.IErrorPad>());
            build.Initialize(context);
            var errors = new List<string>();
            var rules = Fake.Of<IRuleContext>((name, args) =>
            {
                if (name == "AddErrorResult") errors.Add((string)args[0]);
                return name == "get_Services" ? build.Services : null;
            });

            new AddressChecker(new NewAddressToWriteableAddressAdapter(address)).Check(rules, new Location());
            abbreviation = AddressHelper.GetAbbreviation(address, build.Services.DeviceService, null);
            return errors;
        }

        /// <summary>The build's services are one instance: the device service placed in it goes with the test.</summary>
        public void Dispose()
        {
            HmiServiceContainer.Instance().Reset();
        }
    }
}
