using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Tests.Configs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// A window's model (045) as the build and the project check read it: loaded from its record, its graphics mapped
    /// through the registered GraphicModelMapper, and checked through the CheckerFactory.
    /// </summary>
    [Collection("IDE host")]
    public class WindowModelTests
    {
        public WindowModelTests()
        {
            // As 030's registry registers the mapper; the checker's messages go through the string parser. No project
            // is open: the address search looks for one.
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            container.RegisterInstance<IGraphicModelMapper>(new GraphicModelMapper());
        }

        private static HMIWindowInfoDto Window(params GraphicsBaseDto[] graphics)
        {
            return new HMIWindowInfoDto
            {
                UniqueId = Guid.NewGuid(), Version = 3, Type = HMIWindowTypeDto.Basic, Id = 3, Name = "Main",
                Graphicses = graphics.ToList(),
                WindowEffects = new List<HMIWindowEffectTypeDto>(),
            };
        }

        private static ChannelSettingInfoDto Channel(DataTypeDto dataType)
        {
            return new ChannelSettingInfoDto { DataType = dataType };
        }

        [Fact]
        public void AFirstVersionXYChartIsMappedToItsModelAndSavedWithItsCursorRegisters()
        {
            var chart = new XYChartInfoDto
            {
                UniqueId = Guid.NewGuid(), Version = 0,
                NormalInfo = new XYChartNormalInfoDto { CursorCoordinateAddress = AddressInfoDto.GetWordAddress() },
                ChannelInfo = new XYChartChannelInfoDto { ChannelSettingInfos = new List<ChannelSettingInfoDto> { Channel(DataTypeDto.Word), Channel(DataTypeDto.Single) } },
            };

            var window = HmiWindowModel.Load(Window(chart));

            var model = Assert.IsType<XYChartModel>(Assert.Single(window.Graphics));
            // A one-word channel reads two cursor registers, a two-word one four.
            Assert.Equal(6u, model.NormalInfo.CursorCoordinateAddress.RegCount);

            var saved = Assert.IsType<XYChartInfoDto>(Assert.Single(window.SaveTo().Graphicses));
            Assert.Equal(1, saved.Version);
            Assert.Equal(6u, saved.NormalInfo.CursorCoordinateAddress.RegCount);
            Assert.Equal(new[] { DataTypeDto.Word, DataTypeDto.Single }, saved.ChannelInfo.ChannelSettingInfos.Select(c => c.DataType).ToArray());
        }

        private static PopupWindowInfoDto PopupOf(Guid window)
        {
            return new PopupWindowInfoDto
            {
                UniqueId = Guid.NewGuid(), ComponentId = 1,
                CommonInfo = new PopupWindowCommonInfoDto { WindowType = PopupWindowTypeDto.BitTrigger, PopupWindowNumber = window, TriggerBit = new AddressInfoDto() },
                DisplaySettings = new DisplaySettingsWithConditionInfoDto
                {
                    Version = 4,
                    Settings = new DisplaySettingsWithoutPositionDto { ConditionControl = new ConditionControlDto { EffectiveType = EffectiveTypeDto.Always } },
                },
            };
        }

        [Fact]
        public void APopupOfAMissingWindowIsReportedByTheCheckerTheFactoryGivesIt()
        {
            var existing = Guid.NewGuid();
            var factory = new CheckerFactory();
            factory.RegisterDefault();
            var context = new RuleContext(new Windows(existing));
            var window = HmiWindowModel.Load(Window(PopupOf(existing), PopupOf(Guid.NewGuid())));

            foreach (var graphic in window.Graphics)
                factory.Create(graphic).Check(context, new Location());

            // Each popup's trigger bit is unset; only the one of the missing window is reported at its window.
            var common = new Location().AppendNew(PopupWindowLocationTable.CommonInfo);
            Assert.Equal(2, context.Errors.Count(l => l.Equals(common.AppendNew(PopupWindowCommonLocationTable.TriggerBit))));
            Assert.Single(context.Errors, l => l.Equals(common.AppendNew(PopupWindowCommonLocationTable.Window)));
            Assert.Equal(3, context.Errors.Count);
        }

        [Fact]
        public void AStaticTextHitOfTheTextSearchIsReadByTheWindowsLocatorAndReplacedThere()
        {
            var text = StaticTextInfoDto.Default();
            text.Comment = "Pump start";
            var window = HmiWindowModel.Load(Window(text));
            var searchers = new TextSearcherFactory();
            searchers.RegisterDefault();
            var checkers = new LocationCheckerFactory();
            checkers.RegisterDefault();
            var replacers = new TextReplacerFactory();
            replacers.RegisterDefault();

            // As the window service searches a window: under the windows' root frame and the window's frame.
            var windowLocation = new Location().AppendNew(RootLocationTable.Windows).AppendNew(window.GetLocationFrame());
            var hit = Assert.Single(searchers.Create(window).SearchText(new TextSearchOption(false, false, "pump"), windowLocation));

            // The locating service takes the root frame, the window service the window's, its locator the rest.
            var context = new LocatingContext(hit.Location, Fake.Of<IHmiProject>());
            context.Dequeue<IdentityLocationFrame>();
            context.Dequeue<WindowLocationFrame>();
            Assert.True(checkers.Create(window).CanLocate(context));

            // The pad's replace: the root frame taken, the window's replacer reads the rest.
            context = new LocatingContext(hit.Location, Fake.Of<IHmiProject>());
            context.Dequeue<IdentityLocationFrame>();
            replacers.Create(window).ReplaceText(context, "Pump stop");
            Assert.Equal("Pump stop", ((IStaticTextModel)window.Graphics.Single()).Comment);
        }

        private class Windows : IReadonlyWindowService
        {
            private readonly Guid _id;

            public Windows(Guid id) { _id = id; }

            public bool Exists(Guid id) { return id == _id; }

            public bool Exists(WindowType windowType, Guid id) { return id == _id; }
        }

        /// <summary>The check's results, as the project check collects them.</summary>
        private class RuleContext : IRuleContext
        {
            public readonly List<Location> Errors = new List<Location>();

            public RuleContext(IReadonlyWindowService windows)
            {
                Services = new RuleServiceContainer { GetWindowServiceFunc = () => windows };
            }

            public RuleServiceContainer Services { get; }
            public bool HasErrors => Errors.Count > 0;
            public int? CurrentSubCPUIndex { get; set; }
            public string OutputDir { get; set; }
            public Guid CurrentWindow { get; set; }
            public void AddErrorResult(string description, Location location) { Errors.Add(location); }
            public void AddWarningResult(string description, Location location) { }
            public void AddInformationResult(string description, Location location) { }
            public void ClearModuleError(bool isClearAll = false) { }
            public void RefreshError() { }
        }
    }
}
