using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// An alarm and event display's settings (018's AlertAndEventNormalInfo) loaded from a first-version record,
    /// saved and loaded again, with no project open.
    /// </summary>
    [Collection("IDE host")]
    public class AlertAndEventNormalInfoTests
    {
        [Fact]
        public void AFirstVersionHistoryGainsItsConfirmationColumnsAndOneHiddenRowNumberThatASaveAndReloadKeep()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var dto = new AlertAndEventNormalInfoDto
            {
                AlarmCategory = AlarmCategoryDto.History,
                HistoryEventItems = new List<AlertAndEventItemDto>
                {
                    new AlertAndEventItemDto { AlertAndEventType = AlertAndEventTypesDto.EventNo, IsVisible = true },
                    new AlertAndEventItemDto { AlertAndEventType = AlertAndEventTypesDto.EventOccurCount, IsVisible = true },
                    new AlertAndEventItemDto { AlertAndEventType = AlertAndEventTypesDto.ConfirmMethod, IsVisible = true },
                },
            };

            var info = AlertAndEventNormalInfo.FetchAsChild(dto);

            // The old confirm-method column is retyped, the confirm status follows the count, the four
            // restore/confirm columns are appended hidden, and a hidden row number goes first.
            var expected = new[]
            {
                AlertAndEventTypes.RowNo, AlertAndEventTypes.EventNo, AlertAndEventTypes.EventOccurCount,
                AlertAndEventTypes.ConfirmStatus, AlertAndEventTypes.ConfirmationType, AlertAndEventTypes.RestoreDate,
                AlertAndEventTypes.RestoreTime, AlertAndEventTypes.ConfirmDate, AlertAndEventTypes.ConfirmTime,
            };
            Assert.Equal(string.Join(",", expected), string.Join(",", info.CurrentEventItems.Select(x => x.AlertAndEventType)));
            Assert.Equal("False,True,True,False,True,False,False,False,False", string.Join(",", info.CurrentEventItems.Select(x => x.IsVisible)));
            Assert.Equal(StatisticsSortType.SerialNo, info.StatisticsSortType);
            Assert.Equal(1, info.BlinkCycle);

            var saved = new AlertAndEventNormalInfoDto();
            info.Save(saved);
            Assert.Equal(6, saved.Version);
            var reloaded = AlertAndEventNormalInfo.FetchAsChild(saved);
            Assert.Equal(string.Join(",", expected), string.Join(",", reloaded.CurrentEventItems.Select(x => x.AlertAndEventType)));
            Assert.Equal(AlarmCategory.History, reloaded.AlarmCategory);
        }
    }
}
