using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// The alarm/event list part's settings (045), as a window file loads them from their DTO and saves them back.
    /// </summary>
    [Collection("IDE host")]
    public class AlertAndEventNormalModelTests
    {
        public AlertAndEventNormalModelTests()
        {
            // The upgrade titles its new columns through the string parser.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        private static AlertAndEventNormalInfoDto FirstVersionFile()
        {
            return new AlertAndEventNormalInfoDto
            {
                Version = 0,
                HistoryEventItems = new List<AlertAndEventItemDto>
                {
                    new AlertAndEventItemDto { AlertAndEventType = AlertAndEventTypesDto.ConfirmMethod, IsVisible = true },
                    new AlertAndEventItemDto { AlertAndEventType = AlertAndEventTypesDto.EventContent, IsVisible = true },
                },
            };
        }

        [Fact]
        public void AFirstVersionListIsUpgradedAndSavedInTheCurrentForm()
        {
            var model = AlertAndEventNormalModel.Load(FirstVersionFile());

            Assert.Equal(
                new[]
                {
                    AlertAndEventTypes.RowNo, AlertAndEventTypes.ConfirmationType, AlertAndEventTypes.EventContent,
                    AlertAndEventTypes.ConfirmStatus, AlertAndEventTypes.RestoreDate, AlertAndEventTypes.RestoreTime,
                    AlertAndEventTypes.ConfirmDate, AlertAndEventTypes.ConfirmTime,
                },
                model.HistoryEventItems.Select(i => i.AlertAndEventType).ToArray());
            Assert.False(model.HistoryEventItems[0].IsVisible);
            Assert.All(model.HistoryEventItems.Skip(3), i => Assert.False(i.IsVisible));
            Assert.Equal(StatisticsSortType.SerialNo, model.StatisticsSortType);

            var saved = new AlertAndEventNormalInfoDto();
            model.Save(saved);

            Assert.Equal(6, saved.Version);
            Assert.Equal(AlertAndEventTypesDto.ConfirmationType, saved.HistoryEventItems[1].AlertAndEventType);
            Assert.Equal(8, saved.HistoryEventItems.Count);
        }

        [Fact]
        public void ACurrentFileIsNotUpgradedAgain()
        {
            var saved = new AlertAndEventNormalInfoDto();
            AlertAndEventNormalModel.Load(FirstVersionFile()).Save(saved);

            var reloaded = AlertAndEventNormalModel.Load(saved);

            Assert.Equal(8, reloaded.HistoryEventItems.Count);
            Assert.Single(reloaded.HistoryEventItems, i => i.AlertAndEventType == AlertAndEventTypes.RowNo);
            Assert.Single(reloaded.HistoryEventItems, i => i.AlertAndEventType == AlertAndEventTypes.ConfirmStatus);
        }
    }
}
