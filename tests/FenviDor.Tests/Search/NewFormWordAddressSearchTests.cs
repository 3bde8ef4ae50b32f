using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ContinuousLinq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Tests.Address;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Search
{
    /// <summary>
    /// A saved new-form word address (AddressData, as switches and indicators hold it) seen through the writable-address
    /// adapter by the address search (020's AddressSearchOptions) and by the batch replace's search translation (030's
    /// AddressSearchModel.ToOptionsFindAddressTranslation).
    /// </summary>
    public class NewFormWordAddressSearchTests
    {
        private static readonly Guid DeviceId = Guid.NewGuid();

        [Fact]
        public void ANewFormWordAddressIsFoundInARangeAndSearchedOnItsWordRegister()
        {
            var registers = new[] { AddressProject.Register("M", 4, AddressWidthType.Bit), AddressProject.Register("D", 5, AddressWidthType.Word) };
            var configuration = Fake.Of<IPlcConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : name == "RegisterExists" ? (object)registers.Any(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]) : null);
            var plc = Fake.Of<IDevice>((name, args) => name == "get_Id" ? DeviceId : name == "get_DeviceType" ? DeviceType.COM : name == "get_Name" ? "PLC"
                : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "get_Devices" ? new KeyBasedCollection<Guid, IDevice>(new[] { plc }, d => d.Id, (k, n) => { }, k => "not found")
                : name == "GetDeviceItemsForAddress" ? new ObservableCollection<DeviceItem> { new DeviceItem(DeviceId, "PLC") }.Select(d => d)
                : (object)null);
            // The open project, whose services the batch replace's translation reads.
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) =>
                (Type)args[0] == typeof(IDeviceService) ? deviceService : ((Type)args[0]).IsInterface ? Fake.Of((Type)args[0], null) : null));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
            var search = AddressSearchAndReplaceModel.Create(deviceService).Search;
            search.AddressType = AddressType.Word;
            search.ByRange = true;
            search.MainAddressOfLower = 10;
            search.MainAddressOfUpper = 20;
            var options = search.ToOptions(SearchRange.CurrentProject, new Dictionary<string, string>());
            options.DeviceService = deviceService;
            options.DeviceTagService = Fake.Of<IDeviceTagLibraryService>();
            options.VariableTagService = Fake.Of<IVariableTagLibraryService>();

            var inside = new NewAddressToWriteableAddressAdapter(new AddressData(Dto(15)));

            Assert.True(options.IsMatch(inside));
            Assert.False(options.IsMatch(new NewAddressToWriteableAddressAdapter(new AddressData(Dto(30)))));
            Assert.True(search.ToOptionsFindAddressTranslation(inside).IsMatch(inside));
        }

        private static AddressDto Dto(uint mainAddress)
        {
            return new AddressDto
            {
                AddressType = AddressTypeDto.Word, Version = 5, OccupiedWord = 1, AddressLength = 1,
                Raw = new AddressRawDto
                {
                    DeviceId = DeviceId, RegisterId = 5, AddressWidth = AddressWidthTypeDto.Word, MainAddress = mainAddress, Version = 4, Length = 1,
                },
            };
        }
    }
}
