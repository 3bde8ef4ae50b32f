/*
 * Conductor view model for a history-data component that builds five child tab view models from
 * parts of its model and answers location requests by returning the matching child. On
 * construction it records the channel display settings and data source id through
 * Model.InitPreRawData. When the window source is initialized on a Windows XP-era system, it
 * switches that window's rendering to software only.
 */
using Torvoto;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using ICSharpCode.Core;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Locating;
using FenviDor.View;
using System.Linq;
using Csla;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    [ImmutableKey("HistoryDataView")]
    public class HistoryDataViewModel : ComponentConductorBase<HistoryDataInfo>
    {
        private readonly TableDrawingViewModel _tableDrawingViewModel;

        private HistoryDataChannelDisplayInfo _preHistoryDataChannelDisplayInfo;
        private Guid _preDataSourceId;

        public HistoryDataViewModel(HistoryDataInfo model) : base(model)
        {
            Items.Add(new HistoryDataNormalViewModel(Model.HistoryDataNormalInfo));
            Items.Add(new HistoryDataChannelDisplayViewModel(Model.HistoryDataChannelDisplayInfo));

            // Kept in a field so it can be made visible right after being added; the other
            // children are reachable only through Items.
            _tableDrawingViewModel = new TableDrawingViewModel(Model.TableDrawingInfo, true, true);
            Items.Add(_tableDrawingViewModel);
            _tableDrawingViewModel.IsVisible = true;

            Items.Add(new HistoryQueryViewModel(Model.HistoryDataQueryInfo, true, true));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));

            // Runs after all children are built; the Clone() result and the current data source id
            // are stored in the fields and passed to Model.InitPreRawData, capturing the state at
            // construction time.
            _preHistoryDataChannelDisplayInfo = Model.HistoryDataChannelDisplayInfo.Clone();
            _preDataSourceId = Model.HistoryDataNormalInfo.DataSourceId;
            Model.InitPreRawData(_preHistoryDataChannelDisplayInfo, _preDataSourceId);
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.TITLE_NAME}");
        }

        private static bool IsWinXP()
        {
            var version = Environment.OSVersion;

            // True for NT major version 5 with minor 1 or higher, e.g. 5.1 and 5.2; 5.0 and any
            // 6.x fail the check.
            return version.Platform == PlatformID.Win32NT && version.Version.Major == 5
                   && version.Version.Minor >= 1;
        }
        protected override void OnWindowSourceInitialized(object sender, EventArgs e)
        {
            base.OnWindowSourceInitialized(sender, e);

            // The pattern match both casts and checks for a non-null HwndSource, so a window
            // without one keeps its default render mode.
            if (IsWinXP() && (PresentationSource.FromVisual(sender as Visual) is HwndSource source))
            {
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
        }

        protected override object CreateView()
        {
            return new FenviDor.View.ConductorBaseView(false, new Thickness(8), null, false);
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Each branch returns the child of the matching type. First throws if none is present,
            // but the constructor adds one of each, so a match exists while Items stays as built.
            // Frames not listed here fall through to the base class.
            if (locationFrame == HistoryDataLocationTable.NormalInfo)
            {
                return Items.First(t => t is HistoryDataNormalViewModel);
            }
            if (locationFrame == HistoryDataLocationTable.HistoryDataQuery)
            {
                return Items.First(t => t is HistoryQueryViewModel);
            }
            if (locationFrame == HistoryDataLocationTable.DisplaySettingsInfo)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == HistoryDataLocationTable.TableDrawingInfo)
            {
                return Items.First(t => t is TableDrawingViewModel);
            }
            if (locationFrame == HistoryDataLocationTable.HistoryDataChannelDisplayInfo)
            {
                return Items.First(t => t is HistoryDataChannelDisplayViewModel);
            }
            return base.LocateItem(locationFrame);
        }
    }
}
