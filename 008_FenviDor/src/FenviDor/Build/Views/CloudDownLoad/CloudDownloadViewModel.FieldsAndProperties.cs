/*
 * Holds the state behind a Caliburn.Micro Screen that lets the user pick boxes, from a full list
 * or a recent list, and download a project to them. It also keeps the remark, build time,
 * select-all and password flags, and the download progress and failure state. Each public property
 * wraps a private field: its setter returns early when the value has not changed, otherwise it
 * stores the value and raises NotifyOfPropertyChange so bound WPF views refresh. Setters whose
 * value can change whether the user may proceed (Boxes, RecentBoxes, IsCurrentTabAllList) also
 * raise a notification for CanGoToNext, so the view re-reads it.
 */
using Caliburn.Micro;
using ContinuousLinq;
using Csla;
using Torvoto.Obdetor;
using FenviDor.Build.Services;
using FenviDor.Hmi.Project;
using FenviDor.Models;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Xml.Linq;
using ICSharpCode.SharpDevelop.Gui;
using ContinuousLinq.Aggregates;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using FenviDor.Build;
using System.Windows.Controls;
using FenviDor.Hmi.Models;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region FIELDS
        /// <summary>
        /// Backing field of Boxes; replace it through the property, not directly, or neither Boxes
        /// nor CanGoToNext is announced to the view.
        /// </summary>
        private ReadOnlyContinuousCollection<OptionalBoxInfo> boxItems;
        /// <summary>
        /// Backing field of RecentBoxes; the same rule applies as for boxItems.
        /// </summary>
        private ReadOnlyContinuousCollection<OptionalBoxInfo> recentBoxItems;
        private DownloadProjectSettingsInfo downloadSettings;
        private string remarkText;
        private string remarkHint;
        private string buildTimeText;
        private bool selectAllRecentFlag;
        private bool selectAllBoxFlag;
        private bool setAllPasswordFlag;
        private bool currentTabAllFlag;
        private OptionalBoxInfo selectedRecentBox;
        private OptionalBoxInfo selectedBox;
        private BoxSearchModel searchModelState;
        private bool downloadingFlag;
        /// <summary>
        /// A ContinuousLinq ContinuousValue holds a single result kept in step with its source
        /// collection, so this count needs no manual refresh once it is set up.
        /// </summary>
        private ContinuousValue<int> boxCount;
        private string pendingFilter;
        private bool downloadFailedFlag;
        private bool clearAllFlag;
        private bool canGoToNextFlag;
        private ContinuousValue<int> invalidCountValue;
        #endregion
        #region READONLY FIELDS
        /// <summary>
        /// Readonly fields here can only be assigned during construction. For reference types such
        /// as the dictionary below, only the reference is fixed and the contents can still change.
        /// </summary>
        private readonly IHmiProject hmiProject;
        private string projectName;
        private string fsVersion;
        private bool isCancelled;
        private string downloadUrl;
        private string downloadStatus;
        private string fpgUploadPassword;
        private string fpgPassword;
        private string fpgDownloadPassword;
        private string errorMessage;
        /// <summary>
        /// Created once per view model with an empty map. Because the reference is readonly, every
        /// method of this instance shares the same dictionary, and adding an existing key through
        /// Add would throw.
        /// </summary>
        private readonly Dictionary<string, string> boxNameMap = new Dictionary<string, string>();
        private readonly string instanceLabel;
        private int currentIndex;
        private readonly string recentBoxesPath;
        private int retryCount;
        private PackageRule currentRule;
        private string currentBoxName;

        private ReadOnlyContinuousCollection<OptionalBoxInfo> allBoxes;
        private ReadOnlyContinuousCollection<OptionalBoxInfo> allBoxesView;

        private FPGHelper.FpgInfo fpgInfo;

        private readonly System.Xml.Linq.XElement configDocument;
        private bool isBusy;
        /// <summary>
        /// Bound list of all selectable boxes; the view only sees a new collection through this
        /// setter's notification.
        /// </summary>
        public ReadOnlyContinuousCollection<OptionalBoxInfo> Boxes {
            get
            {
                return this.boxItems;
            }
            set
            {
                // Uses reference equality, so assigning the same collection instance is ignored. A
                // different instance with identical items still counts as a change and notifies.
                if (object.ReferenceEquals(value, this.boxItems))
                {
                    return;
                }
                this.boxItems = value;
                this.NotifyOfPropertyChange(() => this.Boxes);
                // Replacing the list can change whether the user may move on, so CanGoToNext is
                // announced along with Boxes.
                this.NotifyOfPropertyChange(() => this.CanGoToNext);
            }
        }
        /// <summary>
        /// 最近的选中项目
        /// </summary>
        public ReadOnlyContinuousCollection<OptionalBoxInfo> RecentBoxes
        {
            get
            {
                return this.recentBoxItems;
            }
            set
            {
                // Same reference check as Boxes: only a new collection instance triggers
                // notifications.
                if (object.ReferenceEquals(value, this.recentBoxItems))
                {
                    return;
                }
                this.recentBoxItems = value;
                this.NotifyOfPropertyChange(() => this.RecentBoxes);
                // Like Boxes, a new recent list can change CanGoToNext, so the view is told to
                // re-read it.
                this.NotifyOfPropertyChange(() => this.CanGoToNext);
            }
        }
        
        public DownloadProjectSettingsInfo DownloadSettingsInfo
        {
            get
            {
                return this.downloadSettings;
            }
            set
            {
                // The settings object is compared by reference, so changing fields inside the same
                // instance raises no notification here.
                if (object.ReferenceEquals(value, this.downloadSettings))
                {
                    return;
                }
                this.downloadSettings = value;
                this.NotifyOfPropertyChange(() => this.DownloadSettingsInfo);
            }
        }
        public string Remark
        {
            get
            {
                return this.remarkText;
            }
            set
            {
                // In C#, string == compares contents, so text equal to the current value from
                // another instance is ignored. Null equals null, so clearing an already empty
                // (null) remark does nothing.
                if (value == this.remarkText)
                {
                    return;
                }
                this.remarkText = value;
                this.NotifyOfPropertyChange(() => this.Remark);
            }
        }
        public string WaterMarkText
        {
            get
            {
                return this.remarkHint;
            }
            set
            {
                if (value == this.remarkHint)
                {
                    return;
                }
                this.remarkHint = value;
                this.NotifyOfPropertyChange(() => this.WaterMarkText);
            }
        }
        /// <summary>
        /// Holds the build time as display text, not a parsed date, so the view shows it exactly as
        /// it was set.
        /// </summary>
        public string BuildTime
        {
            get
            {
                return this.buildTimeText;
            }
            set
            {
                if (value == this.buildTimeText)
                {
                    return;
                }
                this.buildTimeText = value;
                this.NotifyOfPropertyChange(() => this.BuildTime);
            }
        }

        /// <summary>
        /// Bool flags such as this one notify only on a real true/false change, so setting the same
        /// value again does not re-trigger bindings.
        /// </summary>
        public bool IsSelectAllRecent
        {
            get
            {
                return this.selectAllRecentFlag;
            }
            set
            {
                if (value == this.selectAllRecentFlag)
                {
                    return;
                }
                this.selectAllRecentFlag = value;
                this.NotifyOfPropertyChange(() => this.IsSelectAllRecent);
            }
        }
        public bool IsSelectAllBox
        {
            get
            {
                return this.selectAllBoxFlag;
            }
            set
            {
                if (value == this.selectAllBoxFlag)
                {
                    return;
                }
                this.selectAllBoxFlag = value;
                this.NotifyOfPropertyChange(() => this.IsSelectAllBox);
            }
        }

        public bool IsSetAllPassword
        {
            get
            {
                return this.setAllPasswordFlag;
            }
            set
            {
                if (value == this.setAllPasswordFlag)
                {
                    return;
                }
                this.setAllPasswordFlag = value;
                this.NotifyOfPropertyChange(() => this.IsSetAllPassword);
            }
        }

        /// <summary>
        /// Indicates whether the all-boxes tab, rather than the recent tab, is current.
        /// </summary>
        public bool IsCurrentTabAllList
        {
            get
            {
                return this.currentTabAllFlag;
            }
            set
            {
                if (value == this.currentTabAllFlag)
                {
                    return;
                }
                this.currentTabAllFlag = value;
                this.NotifyOfPropertyChange(() => this.IsCurrentTabAllList);
                // Switching tabs changes which list the selection applies to, so CanGoToNext is
                // re-announced for the view to re-evaluate.
                this.NotifyOfPropertyChange(() => this.CanGoToNext);
            }
        }
        /// <summary>
        /// 选中的最近的项目
        /// </summary>
        public OptionalBoxInfo SelectedRecent
        {
            get
            {
                return this.selectedRecentBox;
            }
            set
            {
                // Selection is matched by reference, so a different OptionalBoxInfo object with
                // equal data still replaces the current one.
                if (object.ReferenceEquals(value, this.selectedRecentBox))
                {
                    return;
                }
                this.selectedRecentBox = value;
                this.NotifyOfPropertyChange(() => this.SelectedRecent);
            }
        }
        public OptionalBoxInfo SelectedItem
        {
            get
            {
                return this.selectedBox;
            }
            set
            {
                // Same reference rule as SelectedRecent, applied to the all-boxes list.
                if (object.ReferenceEquals(value, this.selectedBox))
                {
                    return;
                }
                this.selectedBox = value;
                this.NotifyOfPropertyChange(() => this.SelectedItem);
            }
        }
        public BoxSearchModel SearchModel
        {
            get
            {
                return this.searchModelState;
            }
            set
            {
                // Replacing the search model instance notifies the view; changing its members in
                // place does not go through this setter.
                if (object.ReferenceEquals(value, this.searchModelState))
                {
                    return;
                }
                this.searchModelState = value;
                this.NotifyOfPropertyChange(() => this.SearchModel);
            }
        }
        /// <summary>
        /// Bound flag for a running download; it notifies only when the state actually flips.
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                return this.downloadingFlag;
            }
            set
            {
                if (value == this.downloadingFlag)
                {
                    return;
                }
                this.downloadingFlag = value;
                this.NotifyOfPropertyChange(() => this.IsDownloading);
            }
        }
        /// <summary>
        /// Bound flag for a failed download; it is kept separate from IsDownloading, so both can be
        /// read independently by the view.
        /// </summary>
        public bool IsDownloadFailed
        {
            get
            {
                return this.downloadFailedFlag;
            }
            set
            {
                if (value == this.downloadFailedFlag)
                {
                    return;
                }
                this.downloadFailedFlag = value;
                this.NotifyOfPropertyChange(() => this.IsDownloadFailed);
            }
        }
        #endregion
        #region CONST

        /// <summary>
        /// Static, so a single cached XElement is shared by every instance of this view model in
        /// the process.
        /// </summary>
        private static XElement cachedConfig;
        /// <summary>
        /// Static readonly, so it can only be assigned in a static initializer or static
        /// constructor and is the same for all instances.
        /// </summary>
        private static readonly String defaultConfigName;

        /// <summary>
        /// Shared by all instances and starts at 0 until some code assigns it.
        /// </summary>
        private static int defaultSupportPid = 0;

        /// <summary>
        /// Static bool that defaults to false and is shared across instances, so it describes the
        /// type as a whole rather than one screen.
        /// </summary>
        private static bool isInitialized;
        #endregion
    }
}
