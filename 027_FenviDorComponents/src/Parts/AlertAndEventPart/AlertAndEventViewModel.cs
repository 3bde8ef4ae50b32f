/*
 * Builds the alert-and-event component editor as a conductor of four child view models: normal
 * settings, table drawing, query settings and display settings. While its view is open, it listens
 * to the normal settings and shows or hides the query child when the alarm category changes.
 * LocateItem maps tab location frames to the matching child, so a location path can reach the
 * right one.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Torvoto;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.View;
using Csla;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    [ImmutableKey("AlertAndEventView")]
    public class AlertAndEventViewModel : ComponentConductorBase<AlertAndEventInfo>
    {
        private readonly TableDrawingViewModel tableDrawingViewModel;

        private readonly AlertAndEventQueryViewModel queryvm;

        public AlertAndEventViewModel(AlertAndEventInfo item) : base(item)
        {
            Items.Add(new AlertAndEventNormalViewModel(Model.NormalInfo));

            // The table-drawing and query children are kept in fields because
            // CheckTableDrawingViewVisibility sets their IsVisible. Both must be assigned before
            // that call at the end of the constructor.
            tableDrawingViewModel = new TableDrawingViewModel(Model.TableDrawing, isShowPrintSetting: true, isShowCaculating: false);
            Items.Add(tableDrawingViewModel);
            queryvm = new AlertAndEventQueryViewModel(Model.QueryInfo);
            Items.Add(queryvm);
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));

            // Sets the initial visibility from the model's current category, since no change event
            // has fired yet.
            CheckTableDrawingViewVisibility();
        }

        #region Overrides of ViewModelBase

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.NormalInfo.PropertyChanged += NormalInfo_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.NormalInfo.PropertyChanged -= NormalInfo_PropertyChanged;
        }

        private void NormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty or null property name means all properties changed, so visibility is
            // rechecked in that case as well.
            if (e.PropertyName == AlertAndEventNormalInfo.AlarmCategoryProperty.Name || string.IsNullOrWhiteSpace(e.PropertyName))
            {
                CheckTableDrawingViewVisibility();
            }
        }

        private void CheckTableDrawingViewVisibility()
        {
			tableDrawingViewModel.IsVisible = true;
            // The query tab is shown only for the History and HistoryWithStatistics categories. Table
            // drawing is always visible.
            queryvm.IsVisible = Model.NormalInfo.AlarmCategory == AlarmCategory.History || Model.NormalInfo.AlarmCategory == AlarmCategory.HistoryWithStatistics;
        }
        #endregion

        #region Overrides of ComponentConductorBase<AlertAndEventInfo>

        protected override string GetTitleName()
        {
            return Fs.StringParser.Parse("${res:XML.MainMenu.StudioComponent.AlarmAndEventDisplayName}");
        }

        protected override object CreateView()
        {
            return new ConductorBaseView(false, tableControlPadding: new Thickness(8));
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == AlertAndEventLocationTable.NormalInfo)
            {
                // Items.First would throw if no child of the type existed. The constructor adds
                // one of each, so every frame listed here finds its child.
                return Items.First(t => t is AlertAndEventNormalViewModel);
            }
            if (locationFrame == AlertAndEventLocationTable.QueryInfo)
            {
                return Items.First(t => t is AlertAndEventQueryViewModel);
            }
            if (locationFrame == AlertAndEventLocationTable.DisplaySetting)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == AlertAndEventLocationTable.TableDrawing)
            {
                return Items.First(t => t is TableDrawingViewModel);
            }

            // Any other frame is left to the base class.
            return base.LocateItem(locationFrame);
        }
        #endregion
    }
}
