using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.DataSource;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using Torvoto.Infrastructure;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A new trend chart's normal page (018's TrendChartNormalInfo, as the trend chart tool's TrendChartInfo makes it):
    /// it starts as a history chart, so it is saved with the word address the build reads the history file number from.
    /// </summary>
    [Collection("IDE host")]
    public class TrendChartNormalInfoTests
    {
        [Fact]
        public void ANewHistoryChartIsSavedWithItsHistoryFileAddress()
        {
            var panelId = Guid.NewGuid();
            new AddressProject(panelId, null);
            IoC.Resolve<IUnityContainer>().RegisterInstance<IAddressDeviceManager>(new LocalPanel());

            var normal = TrendChartNormalInfo.CreateAsChild();
            var dto = new TrendChartNormalInfoDto();
            normal.Save(dto);

            Assert.Equal(TrendChartDisplayType.History, normal.DisplayType);
            var model = TrendChartNormalModel.Load(dto);
            Assert.Equal(AddressType.Word, model.HistoryFileAddress.AddressType);
        }

        [Fact]
        public void AChartSavedBeforeVersion6LoadsAsAHistoryChartWithAHistoryFileAddress()
        {
            new AddressProject(Guid.NewGuid(), null);
            IoC.Resolve<IUnityContainer>().RegisterInstance<IAddressDeviceManager>(new LocalPanel());
            var dto = new TrendChartNormalInfoDto();
            TrendChartNormalInfo.CreateAsChild().Save(dto);
            dto.Version = 5;
            dto.HistoryFileAddress = null;

            Assert.Equal(AddressType.Word, TrendChartNormalInfo.FetchAsChild(dto).HistoryFileAddress.AddressType);
            dto.Version = 5;
            dto.HistoryFileAddress = null;
            Assert.Equal(AddressType.Word, TrendChartNormalModel.Load(dto).HistoryFileAddress.AddressType);
        }

        [Fact]
        public void ANewChartOpensOnADirectionItsListOffers()
        {
            new AddressProject(Guid.NewGuid(), null);
            IoC.Resolve<IUnityContainer>().RegisterInstance<IAddressDeviceManager>(new LocalPanel());

            var normal = TrendChartNormalInfo.CreateAsChild();

            // The direction combo selects by Key among the list's items.
            Assert.Contains(normal.Direction, TrendChartDirectionCollection.Fetch().Select(d => d.Key));
        }

        /// <summary>The panel, with the LW register the normal page points its cursor data area at.</summary>
        private class LocalPanel : IAddressDeviceManager
        {
            private readonly AddressDeviceInfo _local = new AddressDeviceInfo { Registers = { new RegisterInfo { Name = "LW", Id = 3 } } };
            public IList<AddressDeviceInfo> AddressDevices { get { return new List<AddressDeviceInfo>(); } }
            public IList<AddressDeviceInfo> AddressDevicesWithoutRecipe { get { return new List<AddressDeviceInfo>(); } }
            public AddressDeviceInfo GetAddressDeviceInfo(Guid deviceId) { return null; }
            public RegisterInfo GetRegisterInfo(Guid deviceId, uint registerId, bool bitOrWord) { return null; }
            public AddressDeviceInfo GetLocalDeviceInfo() { return _local; }
            public AddressDeviceInfo GetLocalDeviceInfoFromHMIProjectInfo(object hmi, bool isNewProject = false) { return _local; }
            public void ClearRegisterCache() { }
        }
    }
}
