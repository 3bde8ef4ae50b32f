/*
 * Edits a calendar-and-time part through a tabbed conductor. The constructor adds four child view
 * models in order: general settings, graph properties, dynamic graph and conditional display
 * settings. Each is bound to its section of CalendarAndTimeInfo, and the general tab is kept in
 * _normalView. LocateItem maps a location frame to the tab that should be shown, and the title
 * comes from a resource string.
 */
using Torvoto;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Locating;
using Csla;
using System.ComponentModel;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Components.Graphicses;
using System.Linq;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [ImmutableKey("CalendarAndTimeView")]
    public class CalendarAndTimeViewModel : ComponentConductorBase<CalendarAndTimeInfo>
    {
        private readonly CalendarAndTimeNormalViewModel _normalView;

        public CalendarAndTimeViewModel(CalendarAndTimeInfo item)
            : base(item)
        {
            _normalView = new CalendarAndTimeNormalViewModel(Model.CalendarAndTimeNormalInfo);
            Items.Add(_normalView);

            var _graphPropertyViewModel = new GraphPropertyViewModel(Model.GraphProperty, new GraphPropertyViewNew());
            Items.Add(_graphPropertyViewModel);

            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings));

            // Rebuilds the time preview once more after all tabs exist, so EffactText reflects the
            // current options.
            _normalView.InitClockDisplayInfo();
        }


        #region AppViewModel 重载

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:XML.MainMenu.StudioComponent.Time}");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            Model.CalendarAndTimeNormalInfo.PropertyChanged += CalendarAndTimeNormalInfo_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.CalendarAndTimeNormalInfo.PropertyChanged -= CalendarAndTimeNormalInfo_PropertyChanged;
        }

        private void CalendarAndTimeNormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Each known frame selects its tab by type. First always finds a match because the
        /// constructor adds one of each, and any other frame is passed to the base lookup.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == CalendarAndTimeLocationTable.NormalInfo)
            {
                return Items.First(t => t is CalendarAndTimeNormalViewModel);
            }

            if (locationFrame == CalendarAndTimeLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }

            if (locationFrame == CalendarAndTimeLocationTable.GraphProperty)
            {
                return Items.First(t => t is GraphPropertyViewModel);
            }

            if (locationFrame == CalendarAndTimeLocationTable.DisplaySetting)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }

            return base.LocateItem(locationFrame);
        }

        #endregion
    }
}
