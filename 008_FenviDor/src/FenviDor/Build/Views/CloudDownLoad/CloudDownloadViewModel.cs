/*
 * Holds the state of a cloud download screen as Caliburn.Micro bindable properties over private
 * backing fields. Each setter compares the incoming value with the stored one and returns early
 * when they match. Otherwise it stores the value and raises a change notification for itself, so
 * views refresh only on real changes. The setters for Boxes, RecentBoxes and IsCurrentTabAllList
 * also announce CanGoToNext, so bindings re-read it whenever a list or the tab flag changes.
 * Static fields are shared by every instance of the class; all other fields belong to a single
 * screen.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using Caliburn.Micro;

using ContinuousLinq;
using ContinuousLinq.Aggregates;

using FenviDor.Hmi.Project;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region Fields

        private ReadOnlyContinuousCollection<OptionalBoxInfo> allBoxes;
        private ReadOnlyContinuousCollection<OptionalBoxInfo> allRecentBoxes;
        private FPGHelper.FpgInfo fpgInfo;
        /// <summary>
        /// Being readonly, this can be assigned only at declaration or in a constructor, and the
        /// instance keeps the same element for its whole lifetime.
        /// </summary>
        private readonly XElement configRoot;
        private bool isInitialized;
        /// <summary>
        /// Static, so one value is shared by all instances of this view model and outlives any
        /// single screen.
        /// </summary>
        private static XElement cachedConfigDocument;
        private static readonly string defaultDownloadPath;
        private static int defaultSupportPid;
        private ReadOnlyContinuousCollection<OptionalBoxInfo> boxes;
        private ReadOnlyContinuousCollection<OptionalBoxInfo> recentBoxes;
        private DownloadProjectSettingsInfo downloadSettings;
        private string remark;
        private string remarkHint;
        private string buildTime;
        private bool isSelectAllRecent;
        private bool isSelectAllBox;
        private bool isSetAllPassword;
        private bool isCurrentTabAllList;
        private OptionalBoxInfo selectedRecent;
        private OptionalBoxInfo selectedItem;
        private BoxSearchModel searchModel;
        private bool isDownloading;
        private bool isDownloadFailed;
        /// <summary>
        /// ContinuousLinq recomputes a ContinuousValue as its source collection changes, so this
        /// count stays current without a manual recount.
        /// </summary>
        private ContinuousValue<int> selectedCount;
        private string prepareTransferText;
        private bool clearAllFlag;
        private bool canGoToNextFlag;
        private ContinuousValue<int> invalidCountValue;
        private readonly IHmiProject hmiProject;
        private string projectName;
        private string downloadPath;
        private bool isConfigLoaded;
        private string fpgPath;
        private string fpgModelId;
        private string fpgUploadPassword;
        private string fileName;
        private string errorMessage;
        private string fpgDevPassword;
        /// <summary>
        /// Only the reference is readonly: entries in the dictionary can still be added, replaced
        /// or removed after construction.
        /// </summary>
        private readonly Dictionary<string, string> downloadMap;
        private readonly string allModulesLabel;
        private int completedCount;
        private readonly string cacheKey;
        private int retryCount;
        private PackageRule packageRule;
        private string currentTab;
        /// <summary>
        /// Static like the other cached settings fields, so its state is shared by every instance
        /// rather than reset per screen.
        /// </summary>
        private static bool hasLoadedSettings;

        #endregion Fields

        #region Properties

        public ReadOnlyContinuousCollection<OptionalBoxInfo> Boxes
        {
            get { return boxes; }
            set
            {
                // Assigning the value already held returns here, so no notification is raised.
                if (value == boxes) return;
                boxes = value;
                NotifyOfPropertyChange(() => Boxes);
                // Re-announcing CanGoToNext makes bindings re-query it each time the box list is
                // replaced.
                NotifyOfPropertyChange(() => CanGoToNext);
            }
        }

        public ReadOnlyContinuousCollection<OptionalBoxInfo> RecentBoxes
        {
            get { return recentBoxes; }
            set
            {
                if (value == recentBoxes) return;
                recentBoxes = value;
                NotifyOfPropertyChange(() => RecentBoxes);
                // Mirrors the Boxes setter: replacing the recent list also makes bindings re-query
                // CanGoToNext.
                NotifyOfPropertyChange(() => CanGoToNext);
            }
        }

        public DownloadProjectSettingsInfo DownloadSettingsInfo
        {
            get { return downloadSettings; }
            set
            {
                if (value == downloadSettings) return;
                downloadSettings = value;
                NotifyOfPropertyChange(() => DownloadSettingsInfo);
            }
        }

        public string Remark
        {
            get { return remark; }
            set
            {
                // String == compares content, so identical text held in a different string
                // instance still counts as no change and raises nothing.
                if (value == remark) return;
                remark = value;
                NotifyOfPropertyChange(() => Remark);
            }
        }

        /// <summary>
        /// Exposed as WaterMarkText but backed by remarkHint; bindings must use the property name,
        /// not the field name.
        /// </summary>
        public string WaterMarkText
        {
            get { return remarkHint; }
            set
            {
                if (value == remarkHint) return;
                remarkHint = value;
                NotifyOfPropertyChange(() => WaterMarkText);
            }
        }

        public string BuildTime
        {
            get { return buildTime; }
            set
            {
                if (value == buildTime) return;
                buildTime = value;
                NotifyOfPropertyChange(() => BuildTime);
            }
        }

        public bool IsSelectAllRecent
        {
            get { return isSelectAllRecent; }
            set
            {
                // A bool compares by value, so setting the flag to its current state is a no-op
                // for the UI.
                if (value == isSelectAllRecent) return;
                isSelectAllRecent = value;
                NotifyOfPropertyChange(() => IsSelectAllRecent);
            }
        }

        public bool IsSelectAllBox
        {
            get { return isSelectAllBox; }
            set
            {
                if (value == isSelectAllBox) return;
                isSelectAllBox = value;
                NotifyOfPropertyChange(() => IsSelectAllBox);
            }
        }

        public bool IsSetAllPassword
        {
            get { return isSetAllPassword; }
            set
            {
                if (value == isSetAllPassword) return;
                isSetAllPassword = value;
                NotifyOfPropertyChange(() => IsSetAllPassword);
            }
        }

        public bool IsCurrentTabAllList
        {
            get { return isCurrentTabAllList; }
            set
            {
                if (value == isCurrentTabAllList) return;
                isCurrentTabAllList = value;
                NotifyOfPropertyChange(() => IsCurrentTabAllList);
                // A tab switch also makes bindings re-query CanGoToNext, alongside the two list
                // setters.
                NotifyOfPropertyChange(() => CanGoToNext);
            }
        }

        public OptionalBoxInfo SelectedRecent
        {
            get { return selectedRecent; }
            set
            {
                // Selection on the recent list is stored separately from SelectedItem, so changing
                // one never clears or notifies the other.
                if (value == selectedRecent) return;
                selectedRecent = value;
                NotifyOfPropertyChange(() => SelectedRecent);
            }
        }

        public OptionalBoxInfo SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (value == selectedItem) return;
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public BoxSearchModel SearchModel
        {
            get { return searchModel; }
            set
            {
                // Replacing the search model raises a change notification only for SearchModel
                // itself.
                if (value == searchModel) return;
                searchModel = value;
                NotifyOfPropertyChange(() => SearchModel);
            }
        }

        public bool IsDownloading
        {
            get { return isDownloading; }
            set
            {
                // The flag is stored independently of IsDownloadFailed; neither setter changes or
                // notifies the other, so callers must set both to show a consistent state.
                if (value == isDownloading) return;
                isDownloading = value;
                NotifyOfPropertyChange(() => IsDownloading);
            }
        }

        public bool IsDownloadFailed
        {
            get { return isDownloadFailed; }
            set
            {
                if (value == isDownloadFailed) return;
                isDownloadFailed = value;
                NotifyOfPropertyChange(() => IsDownloadFailed);
            }
        }
        #endregion Properties
    }
}
