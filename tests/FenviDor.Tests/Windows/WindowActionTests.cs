using System;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Windows
{
    /// <summary>
    /// A window's open/close action (038's HMIWindowAction) as the window loads it from its record and saves it back.
    /// </summary>
    [Collection("IDE host")]
    public class WindowActionTests
    {
        private static HMIWindowActionDto Record(int version, HMIWindowSwitchPageTypeDto pageType, Guid page)
        {
            var bit = AddressInfoDto.GetBitAddress();
            bit.MainAddress = 12;
            return new HMIWindowActionDto
            {
                Version = version,
                ActionType = HMIWindowActionTypeDto.WindowQuit,
                ExecuteType = HMIWindowExecuteTypeDto.SwitchPage,
                SwitchPageType = pageType,
                SwitchPage = page,
                BitAddress = bit,
                WordAddress = AddressInfoDto.GetWordAddress(),
                Description = "to the alarm page",
                Index = 2,
            };
        }

        // A record written before page types were kept (version 0) switched to a named window: whatever type it
        // holds, it loads as a switch to that window, and it is saved back in the current version.
        [Fact]
        public void AnUnversionedRecordSwitchesToItsNamedWindowAndIsSavedInTheCurrentVersion()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var page = Guid.NewGuid();

            var action = HMIWindowAction.FetchAsChild(Record(0, HMIWindowSwitchPageTypeDto.NextPage, page));

            Assert.Equal(HMIWindowSwitchPageType.CustomPage, action.SwitchPageType);
            Assert.Equal(page, action.SwitchPage);
            var saved = new HMIWindowActionDto();
            action.Save(saved);
            Assert.Equal(1, saved.Version);
            Assert.Equal(HMIWindowSwitchPageTypeDto.CustomPage, saved.SwitchPageType);
            Assert.Equal(HMIWindowActionTypeDto.WindowQuit, saved.ActionType);
            Assert.Equal(HMIWindowExecuteTypeDto.SwitchPage, saved.ExecuteType);
            Assert.Equal(page, saved.SwitchPage);
            Assert.Equal(12u, saved.BitAddress.MainAddress);
            Assert.Equal(2, saved.Index);
            Assert.Equal("to the alarm page", saved.Description);

            var current = HMIWindowAction.FetchAsChild(Record(1, HMIWindowSwitchPageTypeDto.NextPage, Guid.Empty));
            Assert.Equal(HMIWindowSwitchPageType.NextPage, current.SwitchPageType);
        }
    }
}
