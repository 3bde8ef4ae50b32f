using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlertEvents.Display;
using App.Rendering.Selection;
using BuildContexts;
using BuildServices;
using ComponentRendering;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using OperateLogText;
using SingleSelectorBuild;
using Torvoto.Collection;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using UserRightsBrowser.Builders;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The columns, lists and choices of new components as their tools (018) make them and their dialogs offer them,
    /// saved and loaded as the build's models (045), through the builders that code them (008): each value the
    /// component holds is one the build's switch takes, with the code the runtime reads.
    /// </summary>
    [Collection("IDE host")]
    public class ComponentColumnsBuildTests : IDisposable
    {
        [Fact]
        public void ANewUserRightsBrowsersColumnsBuildAsRowNumberUserNameRightsAndLogout()
        {
            var context = Open();
            var dtos = new List<UserRightsItemDto>();
            UserRightsItemCollection.CreateAsChild().Save(dtos);

            Assert.Equal(new[] { 0u, 1u, 2u, 3u }, dtos.Select(d => UserRightsItemModel.Load(d).BuildListItem(false, context)._flag));
        }

        [Fact]
        public void ANewOperationLogsColumnsBuildWithTheirListCodes()
        {
            var context = Open();
            var dto = new OperateLogNormalInfoDto();
            OperateLogNormalInfo.CreateAsChild().Save(dto);

            // RowNo, SequenceId, Date, Time, UserName, OperLog, WindowNo, Action, Information, ControlName, Address, WindowName.
            Assert.Equal(new[] { 15u, 0u, 1u, 2u, 3u, 4u, 5u, 7u, 9u, 6u, 8u, 10u },
                OperateLogNormalModel.Load(dto).TableCollection.Select(t => t.BuildOperateLogItem(false, context)._flag));
        }

        [Fact]
        public void EachSelectionOfASelectableTableThatItsDialogOffersIsAModeTheBuildTakes()
        {
            var context = Open();
            var table = TableNormalModel.Load(new TableNormalInfoDto { CanSelected = true, SelectedColor = "Blue" });
            var offered = TableSelectedTypeCollection.Fetch();

            // SelectedRow (a new table's default), SelectedColumn and SelectedUnit, coded 1, 2 and 3. Past the mode the
            // build turns the selection colour into a WPF colour, which Mono can't load: only the mode is followed here.
            Assert.Equal(3, offered.Count);
            foreach (var type in offered)
            {
                table.TableSelectedType = type.Key;
                Assert.IsNotType<InvalidOperationException>(Record.Exception(() => table.CreateTableSelection(context)));
            }
        }

        [Fact]
        public void EveryDefaultColumnOfANewAlarmDisplayBuildsItsListCodeAndItsCharacters()
        {
            var context = Open();
            var font = Fake.Of<IReadonlyFont>();
            Languages(context, Fake.Of<IReadonlyLanguageConfigItem>((name, args) => name == "get_Id" ? (object)1 : name == "get_Font" ? font : null));
            var alarms = new AlertAndEventConfigModel { AlertAndEventItems = new List<FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModel>() };
            BuildProject.Keep(context.Services, "_configurationRuleChecker", Fake.Of<ConfigRules.IConfigRules>((name, args) => name == "get_AlertAndEventConfig" ? alarms : null));
            var info = AlertAndEventNormalInfo.CreateAsChild();

            foreach (var category in new[] { AlarmCategory.History, AlarmCategory.HistoryWithStatistics, AlarmCategory.Latest, AlarmCategory.Marquee, AlarmCategory.Statistics })
            {
                info.AlarmCategory = category;
                var dto = new AlertAndEventInfoDto { NormalInfo = new AlertAndEventNormalInfoDto() };
                info.Save(dto.NormalInfo);
                var model = AlertAndEventModel.Load(dto);
                var shown = model.NormalInfo.GetCurrentEventItems().Where(c => c.IsVisible).ToList();

                Assert.NotEmpty(shown);
                Assert.All(shown, c => AlertEventItemFactory.BuildListItem(c, context, false, false, false));
                Assert.NotEmpty(new AlertEventTextRenderer().BuildGraphics(model, context));
            }
        }

        [Fact]
        public void ASingleSelectorOfEitherListStyleGetsItsSizeLimitsAndOneOnAnAddressBuildsItsStates()
        {
            var context = Open();
            Languages(context);
            BuildProject.Keep(context.Services, "_graphLibraryService", Fake.Of<App.GraphLibrary.Contracts.IUsedGraphService>());
            foreach (var style in new[] { StateAttribTypeDto.ListingAndCheckBox, StateAttribTypeDto.DropDownListing })
            {
                var selector = SingleSelectorModel.Load(new SingleSelectorInfoDto
                {
                    NormalInfo = new SingleSelectorNormalInfoDto
                    {
                        StateAttribType = style, ScrollBarWidth = 20, DataSourceRootType = DataSourceRootTypeDto.VariableAddress,
                        ReadAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                    },
                    SettingInfo = new SingleSelectorSettingInfoDto { SingleSelectorStateInfos = new List<SingleSelectorStateInfoDto>() },
                    GraphProperty = new GraphPropertyInfoDto { GraphStateInfos = new List<GraphStateInfoDto>() },
                });

                // The size limit's extra room (the builder's CreateSizeLimit runs it over the state texts, whose
                // adapter type Mono fails to load now and then): the scroll bar, and for a drop-down list the text height again.
                var extra = typeof(FenviDor.Hmi.Models.Components.ComponentSizeLimtFactory).GetMethod("ExtraSizeFunc", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new System.Windows.Size(10, 30), selector });
                Assert.Equal(new System.Windows.Size(20, style == StateAttribTypeDto.DropDownListing ? 30 : 0), extra);
                Assert.NotNull(((DspPrm)SingleSelectorBuilder.ToDspPrmObject(selector, context, new System.Windows.Size(100, 100)))._state);
            }
        }

        private static IBuildContext Open()
        {
            var context = BuildProject.Open();
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            BuildProject.Keep(context.Services, "_textLibraryService", Fake.Of<TextLibrary.ITextLibraryAccess>());
            BuildProject.Keep(context.Services, "_isTextLibraryInitialized", true);
            return context;
        }

        private static void Languages(IBuildContext context, params IReadonlyLanguageConfigItem[] items)
        {
            var languages = new KeyBasedCollection<int, IReadonlyLanguageConfigItem>(items, l => l.Id, (k, n) => { }, k => "not found");
            BuildProject.Keep(context.Services, "_languageConfigService", Fake.Of<LanguageConfiguration.ILanguageDefaults>((name, args) => name == "get_Languages" ? languages : null));
        }

        /// <summary>The build's services are one instance: the stand-ins placed in it go with the test.</summary>
        public void Dispose()
        {
            HmiServiceContainer.Instance().Reset();
        }
    }
}
