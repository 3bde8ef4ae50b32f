/*
 * Names the frames from which locations inside an alert-and-event component are built. The four
 * TabItemLocationFrame properties label the sections that the address provider, checker and
 * location manager work with. The IdentityLocationFrame properties label individual entries. Each
 * getter creates a new frame from a fixed string on every access, so callers compare frames rather
 * than share instances. Changing a string changes every location built from it.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    public static class AlertAndEventLocationTable
    {
        /// <summary>
        /// First section in every traversal order; the location manager routes it to
        /// AlertAndEventNormalLocationManager.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            get
            {
                return new TabItemLocationFrame("NormalInfo");
            }
        }

        /// <summary>
        /// Appended or matched only when the alarm-category test at each call site passes.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame QueryInfo
        {
            get
            {
                return new TabItemLocationFrame("QueryInfo");
            }
        }

        /// <summary>
        /// Leads to the DisplaySettingsWithCondition address provider, checker and location
        /// manager.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplaySetting
        {
            get
            {
                return new TabItemLocationFrame("DisplaySetting");
            }
        }

        /// <summary>
        /// Every use of this frame in the address provider, checker and location manager goes down
        /// to TableDrawing.PrinttingSettingInfo rather than the whole table drawing model.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame TableDrawing
        {
            get
            {
                return new TabItemLocationFrame("TableDrawing");
            }
        }

        /// <summary>
        /// From here on the frames are IdentityLocationFrame rather than TabItemLocationFrame.
        /// AlertAndEventLocationManager therefore rejects any of them as the first frame of a path.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame EventItems
        {
            get
            {
                return new IdentityLocationFrame("EventItems");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame AlarmStateTriggerText
        {
            get {
                return new IdentityLocationFrame("AlarmStateTriggerText");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame AlarmToConfirmText
        {
            get {
                return new IdentityLocationFrame("AlarmToConfirmText");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame AlarmStateConfirmText
        {
            get {
                return new IdentityLocationFrame("AlarmStateConfirmText");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame AlarmStateResumeText
        {
            get {
                return new IdentityLocationFrame("AlarmStateResumeText");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame BrowseMode
        {
            get {
                return new IdentityLocationFrame("BrowseMode");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame BrowserAddress
        {
            get {
                return new IdentityLocationFrame("BrowserAddress");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame SearchControlRegisterAddress
        {
            get {
                return new IdentityLocationFrame("SearchControlRegisterAddress");
            }
        }

        [NotNull]
        public static IdentityLocationFrame RegisterBitAddress
        {
            get {
                return new IdentityLocationFrame("RegisterBitAddress");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame SearchRegisterAddress
        {
            get
            {
                return new IdentityLocationFrame("SearchRegisterAddress");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame ControlRegisterAddress
        {
            get
            {
                return new IdentityLocationFrame("ControlRegisterAddress");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame ExportCSVInfo
        {
            get
            {
                return new IdentityLocationFrame("ExportCSVInfo");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame ExportPDFInfo
        {
            get
            {
                return new IdentityLocationFrame("ExportPDFInfo");
            }
        }

        [NotNull]
        public static IdentityLocationFrame StatisticsSortTypeAddress
        {
            get
            {
                return new IdentityLocationFrame("StatisticsSortTypeAddress");
            }
        }
        
        [NotNull]
        public static IdentityLocationFrame HistoryWithStatistics
        {
            get
            {
                return new IdentityLocationFrame("HistoryWithStatistics");
            }
        }
    }
}
