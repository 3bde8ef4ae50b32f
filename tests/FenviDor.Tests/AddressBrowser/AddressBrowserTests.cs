using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using FenviDor.AddressBrowser;
using FenviDor.AddressBrowser.DataSource;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Tests.Configs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.AddressBrowser
{
    /// <summary>
    /// The address browser keeps its filter in the project's settings and, under a block of the
    /// filter's device and register, finds the addresses the project uses there.
    /// </summary>
    public class AddressBrowserTests
    {
        private readonly Guid _device = Guid.NewGuid();
        private readonly Addresses _addresses = new Addresses();

        public AddressBrowserTests()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IAddressReference>(_addresses);
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
        }

        private AddressInfo WordAddress(Guid device, uint register, uint main, int words)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.DeviceId = device;
            dto.RegisterId = register;
            dto.MainAddress = main;
            dto.WordCount = words;
            return AddressInfo.FetchAsChild(dto);
        }

        [Fact]
        public void TheSavedFilterShowsTheAddressesInUseUnderABlock()
        {
            // The pad's load: a fresh project's settings (CommonConfigInfo, the one element of the
            // settings file) fill the shared filter.
            var filter = AddressConditionInfo.GetAddrConditionInfo();
            filter.SyncCondition(CommonConfigInfo.CreateAsChild(), true);
            Assert.Equal(Guid.Empty, filter.DeviceID);

            filter.DeviceID = _device;
            filter.AddressType = AddressType.Word;
            filter.RegisterID = 2;

            // The pad's close: the filter goes back into the settings, is written, and is dropped.
            var settings = CommonConfigInfo.CreateAsChild();
            filter.SyncCondition(settings, false);
            XElement saved = null;
            settings.SaveToXml(element => saved = element);
            AddressConditionInfo.ResetAddrConditionInfo();
            DataSourceAgency.ResetDataSourceAgency();

            // The next load reads the element back into a new filter.
            filter = AddressConditionInfo.GetAddrConditionInfo();
            filter.SyncCondition(CommonConfigInfo.FetchAsChild(saved), true);
            Assert.Equal(AddressType.Word, filter.AddressType);

            // Only the chosen device's and register's addresses are in use under a block, each
            // under every block it spans.
            var twoWords = WordAddress(_device, 2, 10, 2);
            var oneWord = WordAddress(_device, 2, 12, 0);
            _addresses.Add(twoWords);
            _addresses.Add(oneWord);
            _addresses.Add(WordAddress(_device, 3, 11, 1));
            _addresses.Add(WordAddress(Guid.NewGuid(), 2, 11, 1));
            Func<uint, AddressInfo[]> inBlock = index => DataSourceAgency.GetDataSourceAgency().RestrictAddressInfo
                .Where(a => a.GetPosition().ContainIndex(index)).ToArray();
            Assert.Empty(inBlock(9));
            Assert.Equal(new[] { twoWords }, inBlock(10));
            Assert.Equal(new[] { twoWords }, inBlock(11));
            Assert.Equal(new[] { oneWord }, inBlock(12));
            Assert.Empty(inBlock(13));
            AddressConditionInfo.ResetAddrConditionInfo();
        }

        /// <summary>The project's used addresses, as the address references hold them.</summary>
        private sealed class Addresses : IAddressReference
        {
            private readonly ObservableCollection<AddressInfo> _keys = new ObservableCollection<AddressInfo>();

            public void Add(AddressInfo address) { _keys.Add(address); }

            public event PropertyChangedEventHandler KeyPropertyChanged { add { } remove { } }
            public string ReferenceType { get { return "Address"; } }
            public bool ShouldValidateOnProjectLoading { get { return false; } }
            public ReadOnlyObservableCollection<AddressInfo> Keys { get { return new ReadOnlyObservableCollection<AddressInfo>(_keys); } }
            IEnumerable IReferenceReadable.Keys { get { return Keys; } }
            public ReadOnlyObservableCollection<ReferenceInfo> GetReferences(object key) { throw new NotSupportedException(); }
            public ReadOnlyObservableCollection<ReferenceInfo> GetReferences(AddressInfo key) { throw new NotSupportedException(); }
        }
    }
}
