/*
 * Runs the alarm-and-event configuration screen. It pages through stored alarm and event items ten
 * at a time and lets the user create, insert, edit, copy, delete, clear, import and export them.
 * It also edits the global history-save, counter, print and display settings held in Model. Item
 * data comes from AlarmAndEventDetailInfoBLL and AlarmAndEventUIItemHelper, and assigning
 * CurrentPageIndex is what reloads the visible page into AlarmAndEventItemCollection.
 * ResetPageCount recomputes totalPageCount, and SelectedGroupId filters both the store queries and
 * the BindAlertAndEventItems view. Handlers attached in OnViewOpened and CreateView are detached
 * in OnViewClosed, and PropertyService flags are set before each item dialog and reset when the
 * view closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using ContinuousLinq;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.HMI.Controls;
using FenviDor.HMI.ImportExport;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.HMI.ImportExportNew;
using FenviDor.HMI.Resources;
using AlertAndEventResource = FenviDor.HMI.Resources.AlertAndEventResource;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using Microsoft.Win32;
using Csla;
using System.Collections;
using FenviDor.Hmi.Models;
using System.ComponentModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Torvoto.Presentation;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.HMI
{
    /// <summary>
    /// The Model of this screen is the AlertAndEventConfigInfo given to the base constructor.
    /// Paging, group selection and language selection are the three pieces of shared state that
    /// most methods below read or reset.
    /// </summary>
    public sealed class AlertAndEventInfoViewModel : ScreenBase<AlertAndEventConfigInfo>
    {
        #region public Property

        public string HelpContextKey
        {
            get { return "AlarmAndEventConfig"; }
        }

        /// <summary>
        /// Assigned once in the constructor from the project's language configuration service.
        /// CurrentLanguageConfigItem is picked from this collection by the constructor,
        /// OnDeactivate and the language helpers.
        /// </summary>
        [NotNull]
        public ReadOnlyContinuousCollection<ILanguageConfigItem> LanguageConfigItems { get; }

        /// <summary>
        /// The per-group counter settings for SelectedGroupId. RefreshSelectedGroup fills it and
        /// creates the group's entry on demand.
        /// </summary>
        private GroupAlertAndEventCounterSet _selectedGroup;
        public GroupAlertAndEventCounterSet SelectedGroup
        {
            get { return _selectedGroup; }
            set
            {
                if (value == _selectedGroup)
                {
                    return;
                }

                _selectedGroup = value;
                NotifyOfPropertyChange(() => SelectedGroup);
            }
        }

        /// <summary>
        /// Copies the current language id into LanguageSN of each item on the loaded page. Items
        /// loaded later by a page change keep whatever LanguageSN the helper gave them until this
        /// runs again. CurrentLanguageConfigItem must already be set, which the constructor does
        /// just before calling this.
        /// </summary>
        public void CurrentLanguageSelectionChanged()
        {
            foreach (var item in this.AlarmAndEventItemCollection)
            {
                item.LanguageSN = CurrentLanguageConfigItem.Id;
            }
        }

        #endregion

        #region public property

        /// <summary>
        /// Filtered view over the current page, built in OnViewOpened. It is null before that,
        /// which is why the Can* guards and commands test it for null first.
        /// </summary>
        public ReadOnlyContinuousCollection<AlertAndEventItem> BindAlertAndEventItems
        {
            get;
            set;
        }


        /// <summary>
        /// Fetched in OnViewOpened. Its ChildChanged event refreshes SelectedAlertAndEventModules
        /// and CanExport whenever a module's export flag changes.
        /// </summary>
        public AlertAndEventExportModuleCollection AlertAndEventExportModules
        {
            get;
            set;
        }

        /// <summary>
        /// Built in OnInitialize when still null, and rebuilt when Locate targets the
        /// database-operation frame of the history settings.
        /// </summary>
        private DbOperationViewModel _dbOperationView;
        public DbOperationViewModel DbOperationView
        {
            get { return _dbOperationView; }
            private set
            {
                if (value == _dbOperationView) return;
                _dbOperationView = value;
                NotifyOfPropertyChange(() => DbOperationView);
            }
        }

        /// <summary>
        /// Created lazily by whichever of CreateView and Locate runs first, so both work on one
        /// instance.
        /// </summary>
        private AlertAndEventInfoView _view;

        /// <summary>
        /// Joins the text before the first dot of each exported module's DisplayName with
        /// semicolons. For example, exported modules "A.x" and "B.y" give "A;B", and no exported
        /// module gives an empty string. AlertAndEventExportModules must already have been fetched
        /// by OnViewOpened.
        /// </summary>
        public string SelectedAlertAndEventModules
        {
            get
            {
                var moduleNames = AlertAndEventExportModules.Where(p => p.IsExport).Select(p => p.DisplayName.Split('.')[0]);
                return string.Join(";", moduleNames);
            }
        }

        /// <summary>
        /// Consumes locating frames from the front of the context to reach a target inside this
        /// screen. It handles either one item, opened in its edit dialog, or a tab of the global
        /// settings. Frames it does not recognise fall through to the base implementation.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (_view == null)
            {
                _view = new AlertAndEventInfoView();
            }

            if (locatingContext.HasFrame)
            {
                var currentLocationFrame = locatingContext.Peek<IdentityLocationFrame>();
                // Item target: an identity frame followed by a GUID frame naming the item.
                if (currentLocationFrame == AlertAndEventConfigLocationTable.AlertAndEventItems)
                {
                    locatingContext.Dequeue<IdentityLocationFrame>();

                    var guidLocationFrame = locatingContext.Dequeue<GuidIdentityLocationFrame>();
                    var id = guidLocationFrame.Id;

                    // The item's row number is turned into its page number. With ten per page, row
                    // 25 gives 25 % 10 = 5, so the page is 25 / 10 + 1 = 3. Row 20 divides evenly
                    // and gives page 2. Setting CurrentPageIndex loads that page, so the lookup on
                    // the next line searches the right items.
                    var row = AlarmAndEventDetailInfoBLL.GetRowNumberById(id);

                    CurrentPageIndex = row % ItemCountInPage == 0 ? row / ItemCountInPage : row / ItemCountInPage + 1;
                    var item = AlarmAndEventItemCollection.FirstOrDefault(x => x.Id == id);
                    var alertAndEventItemViewModel = new AlertAndEventItemViewModel(item);


                    // ShowDialog is modal, so it is queued on the message loop and not awaited.
                    // Locate can then return the nested view model's locate task at once. When the
                    // dialog is accepted, the item is saved as an existing item, and reassigning
                    // the current page reloads it from the store.
                    MessageLoop.InvokeAsyncAndForget(() =>
                    {
                        if (FenviDor.Services.Fs.WindowManager.ShowDialog(alertAndEventItemViewModel, settings: ViewSettingsProvider.GetWindowSettings("AlertAndEventItemView")) == true)
                        {
                            AlarmAndEventUIItemHelper.SaveAlarmAndEventItem(item, false);
                            CurrentPageIndex = _currentPageIndex;
                        }
                    });

                    return alertAndEventItemViewModel.Locate(locatingContext, token, errorCallback);
                }
                else if (currentLocationFrame == AlertAndEventConfigLocationTable.AlertAndEventGlobalSet)
                {
                    locatingContext.Dequeue<IdentityLocationFrame>();

                    var tabItemLocationFrame = locatingContext.Dequeue<TabItemLocationFrame>();
                    // History-save tab. A DbOperation frame opens a fresh DbOperationViewModel
                    // loaded from the history settings' DbOperationData and activated with this
                    // screen. A HistoryDataSave frame goes to the base. Anything else selects tab
                    // 0 and hands the context to the hisDataBox control.
                    if (tabItemLocationFrame == AlertAndEventConfigLocationTable.HisDataSaveSet)
                    {
                        currentLocationFrame = locatingContext.Peek<IdentityLocationFrame>();
                        if (currentLocationFrame == HistoryDataSaveLocationTable.DbOperation)
                        {
                            locatingContext.Dequeue<IdentityLocationFrame>();

                            var services = HmiServices.ProjectService.CurrentProject.Services;
                            DbOperationView = IoC.Resolve<DbOperationViewModel>();
                            DbOperationView.Model = IoC.Resolve<DbOperationInfo>().Load(Model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData, services.DeviceService, services.AddressLabelService);
                            DbOperationView.ActivateWith(this);
                            return DbOperationView.Locate(locatingContext, token, errorCallback);
                        }

                        if (currentLocationFrame == HistoryDataSaveLocationTable.HistoryDataSave)
                        {
                            return base.Locate(locatingContext, token, errorCallback);
                        }

                        _view.tab_EventSet.SelectedIndex = 0;
                        return _view.hisDataBox.Locate(locatingContext, token, errorCallback);
                    }
                    else if (tabItemLocationFrame == AlertAndEventConfigLocationTable.EventCounterSet)
                    {
                        _view.tab_EventSet.SelectedIndex = 1;
                        // An optional group-counter frame carries an index that becomes
                        // SelectedGroupId. The setter resets paging and refreshes SelectedGroup.
                        if (locatingContext.Peek<IdentityLocationFrame>() == AlertAndEventConfigLocationTable.UseGroupCounterSet)
                        {
                            locatingContext.Dequeue<IdentityLocationFrame>();
                            var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                            SelectedGroupId = indexLocationFrame.Index;
                        }

                        return base.Locate(locatingContext, token, errorCallback);
                    }
                    else if (tabItemLocationFrame == AlertAndEventConfigLocationTable.EventPrintSet)
                    {
                        _view.tab_EventSet.SelectedIndex = 2;

                        return base.Locate(locatingContext, token, errorCallback);
                    }
                    else if (tabItemLocationFrame == AlertAndEventConfigLocationTable.EventDisplaySet)
                    {
                        _view.tab_EventSet.SelectedIndex = 3;

                        return base.Locate(locatingContext, token, errorCallback);
                    }
                }
            }

            // No frames, or an unrecognised one: the base locate handles it.
            return base.Locate(locatingContext, token, errorCallback);
        }

        #endregion

        /// <summary>
        /// Convenience constructor that takes the alert configuration from a full HMI configuration
        /// and the current project's context, and sets the localised DisplayName.
        /// </summary>
        public AlertAndEventInfoViewModel(HMIConfigInfo model) : this(model.AlertAndEventConfigInfo, FsProjectService.CurrentProject.ProjectContext)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AlertAndEventInfoViewModel_AlertAndEvent}");

        }
        /// <summary>
        /// Gates AlertAndEventItems_ChildChanged. It starts true.
        /// </summary>
        private bool triggerEvent = true;

        /// <summary>
        /// Group list fetched once when the view model is created. RefreshGroupID lists its
        /// key/value pairs after the "All" entry.
        /// </summary>
        private readonly GroupSerialIdCollection _groupCol = GroupSerialIdCollection.Fetch();

        /// <summary>
        /// Paging state is built before the argument checks. ResetPageCount counts items for the
        /// default SelectedGroupId of 0, and setting CurrentPageIndex to 1 loads page one. That
        /// load reads Model, which the base constructor has already assigned.
        /// </summary>
        public AlertAndEventInfoViewModel([NotNull] AlertAndEventConfigInfo alertAndEventConfigInfo, [NotNull] IHmiProject projectContext) : base(alertAndEventConfigInfo)
        {
            ResetPageCount();
            CurrentPageIndex = 1;

            if (alertAndEventConfigInfo == null)
            {
                throw new ArgumentNullException("alertAndEventConfigInfo");
            }

            if (projectContext == null)
            {
                throw new ArgumentNullException("projectContext");
            }

            LanguageConfigItems = projectContext.Services.LanguageConfigurationService.Configurations;
            // Uses the project's current language when it is configured, otherwise the first
            // configured language. First throws when no language is configured.
            CurrentLanguageConfigItem = LanguageConfigItems.FirstOrDefault(t => t.Id == projectContext.Services.LanguageService.CurrentLanguageId) ?? LanguageConfigItems.First();
            CurrentLanguageSelectionChanged();

        }



        /// <summary>
        /// Registers the grid double-click handler each time a view is created. OnViewClosed
        /// removes it again.
        /// </summary>
        protected override object CreateView()
        {
            if (_view == null)
            {
                _view = new AlertAndEventInfoView();
            }
            AlertAndEventResource.ItemDC.AddItemMouseDoubleClickedHandler(_view.dataGrid_Alerts, DataGridItemMouseDoubleClicked);
            return _view;
        }

        /// <summary>
        /// Runs each time the view opens. It fetches the export modules, builds the filtered item
        /// view and attaches change handlers, then re-checks the history limits.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            AlertAndEventExportModules = AlertAndEventExportModuleCollection.Fetch();
            // The lambda reads SelectedGroupId when it is evaluated, not when it is captured. A
            // group id of 0 or below (All, or -1) lets every page item through.
            this.BindAlertAndEventItems = this.AlarmAndEventItemCollection.Where(p => p.GroupSerialId == SelectedGroupId || SelectedGroupId <= 0);
            AlarmAndEventItemCollection.ChildChanged += AlertAndEventItems_ChildChanged;
            AlertAndEventExportModules.ChildChanged += AlertAndEventExportModules_ChildChanged;
            // Excel is not Cfg, so this assignment never shows the Cfg warning in the FileType
            // setter.
            FileType = FileType.Excel;

            // Each of the three counter addresses gets a PropertyChanged and a ChildChanged
            // handler. Each handler re-runs the counter set's rules for its own address property,
            // so edits inside an address object revalidate the owning property.
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.AccEventCountAddress.PropertyChanged += AccEventCountAddress_PropertyChanged;
                alertAndEventCounterSet.AccEventCountAddress.ChildChanged += AccEventCountAddress_ChildChanged;

                alertAndEventCounterSet.ClearAccEventCountAddress.PropertyChanged += ClearAccEventCountAddress_PropertyChanged;
                alertAndEventCounterSet.ClearAccEventCountAddress.ChildChanged += ClearAccEventCountAddress_ChildChanged;

                alertAndEventCounterSet.CurEventCountAddress.PropertyChanged += CurEventCountAddress_PropertyChanged;
                alertAndEventCounterSet.CurEventCountAddress.ChildChanged += CurEventCountAddress_ChildChanged;
            }

            // When history saving is enabled and old records are deleted by percentage,
            // CheckMaxItems runs once on open. Each null link in the chain skips it.
            if (Model != null && Model.AlertAndEventGlobalSet != null && Model.AlertAndEventGlobalSet.HisDataSaveSet != null)
            {
                if (Model.AlertAndEventGlobalSet.HisDataSaveSet.Target != HistoryDataSaveTarget.UnSave)
                {
                    if (Model.AlertAndEventGlobalSet.HisDataSaveSet.DeleteType == GroupDeleteType.ByPercentage)
                    {
                        Model.AlertAndEventGlobalSet.HisDataSaveSet.CheckMaxItems();
                    }
                }
            }
        }

        /// <summary>
        /// The module selection changed, so the joined module text and the export guard are
        /// re-evaluated.
        /// </summary>
        private void AlertAndEventExportModules_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => SelectedAlertAndEventModules);
            NotifyOfPropertyChange(() => CanExport);
        }

        /// <summary>
        /// Writes back the closed-state values of the PropertyService keys that the item dialogs
        /// and OnInitialize changed: false, 0, 0 and "c". It then closes the base and detaches
        /// every handler attached on open.
        /// </summary>
        protected override void OnViewClosed()
        {
            PropertyService.Set("ISSELECTRANGE", false);
            PropertyService.Set("ISTAddressTypeVIS", 0);
            PropertyService.Set("ISTAGCHANGE", 0);
            PropertyService.Set("WordAddressDisplay", "c");
            base.OnViewClosed();
            AlarmAndEventItemCollection.ChildChanged -= AlertAndEventItems_ChildChanged;

            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.AccEventCountAddress.PropertyChanged -= AccEventCountAddress_PropertyChanged;
                alertAndEventCounterSet.AccEventCountAddress.ChildChanged -= AccEventCountAddress_ChildChanged;

                alertAndEventCounterSet.ClearAccEventCountAddress.PropertyChanged -= ClearAccEventCountAddress_PropertyChanged;
                alertAndEventCounterSet.ClearAccEventCountAddress.ChildChanged -= ClearAccEventCountAddress_ChildChanged;

                alertAndEventCounterSet.CurEventCountAddress.PropertyChanged -= CurEventCountAddress_PropertyChanged;
                alertAndEventCounterSet.CurEventCountAddress.ChildChanged -= CurEventCountAddress_ChildChanged;
            }

            if (AlertAndEventExportModules != null)
            {
                AlertAndEventExportModules.ChildChanged -= AlertAndEventExportModules_ChildChanged;
            }

            if (_view != null)
            {
                AlertAndEventResource.ItemDC.RemoveItemMouseDoubleClickedHandler(_view.dataGrid_Alerts, DataGridItemMouseDoubleClicked);
            }
        }

        /// <summary>
        /// Makes SelectedGroup the counter settings of the selected group. For example,
        /// SelectedGroupId 3 with no entry yet calls AddNewItem(3), and First then finds the new
        /// entry. An id of 0 or below leaves SelectedGroup unchanged.
        /// </summary>
        private void RefreshSelectedGroup()
        {
            if (SelectedGroupId <= 0)
            {
                return;
            }

            if (!Model.AlertAndEventGlobalSet.EventCounterSet.GroupAlertAndEventCounterSets.Any(t => t.GroupId == SelectedGroupId))
            {
                Model.AlertAndEventGlobalSet.EventCounterSet.GroupAlertAndEventCounterSets.AddNewItem(SelectedGroupId);
            }

            SelectedGroup = Model.AlertAndEventGlobalSet.EventCounterSet.GroupAlertAndEventCounterSets.First(t => t.GroupId == SelectedGroupId);
        }

        /// <summary>
        /// Resets the language to the first configured one before the base deactivates.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            CurrentLanguageConfigItem = LanguageConfigItems.First();
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Sets two PropertyService flags to 1 for this screen, and builds DbOperationView from the
        /// history settings unless Locate already built it.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            PropertyService.Set("ISTAGCHANGE", 1);
            PropertyService.Set("ISTAddressTypeVIS", 1);
            
            if (DbOperationView == null)
            {
                var services = HmiServices.ProjectService.CurrentProject.Services;
                DbOperationView = IoC.Resolve<DbOperationViewModel>();
                DbOperationView.Model = IoC.Resolve<DbOperationInfo>().Load(Model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData, services.DeviceService, services.AddressLabelService);
                DbOperationView.ActivateWith(this);
            }
        }

        #region SelectedGroupId

        private int _selectedGroupId;
        /// <summary>
        /// Holds the selected group, where 0 or less means all groups and -1 is InvalidGroupID.
        /// </summary>
        public int SelectedGroupId
        {
            get { return _selectedGroupId; }
            // A change to or from -1 only stores and notifies: the page is not reloaded and
            // SelectedGroup is not refreshed. Any other change loads page 1 before ResetPageCount,
            // so both the items and the page count come from the new group. For example, 0 to 2
            // reloads group 2's first page and refreshes SelectedGroup, while 2 to -1 only records
            // -1.
            set
            {
                if (_selectedGroupId == value)
                {
                    return;
                }

                if (_selectedGroupId == -1 || value == -1)
                {
                    _selectedGroupId = value;

                    NotifyOfPropertyChange(() => SelectedGroupId);

                    return;
                }

                _selectedGroupId = value;
                CurrentPageIndex = 1;
                ResetPageCount();
                NotifyOfPropertyChange(() => SelectedGroupId);
                NotifyOfPropertyChange(() => CanClearAllItems);
                NotifyOfPropertyChange(() => CanExport);

                RefreshSelectedGroup();
            }
        }

        private List<string> _groupIdList;
        /// <summary>
        /// Group names with item counts, built lazily by RefreshGroupID. After notifying, the
        /// setter writes the saved id back through SelectedGroupId, which undoes any change made
        /// while the list was replaced. If the id passed through -1 in between, both moves take the
        /// setter's short path, so the current page is kept.
        /// </summary>
        public List<string> GroupIdList
        {
            get { return _groupIdList ?? (_groupIdList = RefreshGroupID()); }
            set
            {
                _groupIdList = value;
                var tempSelectedGroupId = _selectedGroupId;
                NotifyOfPropertyChange(() => GroupIdList);
                SelectedGroupId = tempSelectedGroupId;
            }
        }

        /// <summary>
        /// The value the SelectedGroupId setter tests as -1.
        /// </summary>
        private const int InvalidGroupID = -1;
        #endregion


        #region AlarmAndEventItemCollection

        private AlertAndEventItemCollection _alarmAndEventItemCollection;
        /// <summary>
        /// Holds only the current page's items. LoadAlarmAndEventItemList creates it on first use
        /// and clears and refills it on every page load.
        /// </summary>
        public AlertAndEventItemCollection AlarmAndEventItemCollection
        {
            get { return _alarmAndEventItemCollection; }
            set
            {
                _alarmAndEventItemCollection = value;
                NotifyOfPropertyChange(() => AlarmAndEventItemCollection);
            }
        }

        #endregion

        #region SelectedItem

        private AlertAndEventItem _selectedItem;
        /// <summary>
        /// Each assignment notifies, even of an equal value, because CanInsertItem and CanEditItem
        /// depend on it.
        /// </summary>
        public AlertAndEventItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => CanInsertItem);
                NotifyOfPropertyChange(() => CanEditItem);
            }
        }

        #endregion

        #region HistoryFileType

        private FileType _fileType;
        /// <summary>
        /// Switching to Cfg asks a Yes/No warning that defaults to No. Answering No keeps the old
        /// type and raises no change, and switching to any other type asks nothing.
        /// </summary>
        public FileType FileType
        {
            get { return _fileType; }
            set
            {
                if (_fileType == value)
                {
                    return;
                }

                if (value == FileType.Cfg)
                {
                    if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemViewModel_CfgNotification}"),
                            "", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) ==
                        MessageBoxResult.No)
                    {
                        return;
                    }
                }

                _fileType = value;
                NotifyOfPropertyChange(() => FileType);
            }
        }

        #endregion

        #region CurrentPageIndex

        /// <summary>
        /// Page size used both for the store query and for every page-number calculation.
        /// </summary>
        private const int ItemCountInPage = 10;
        private int _currentPageIndex;
        /// <summary>
        /// No range check and no equality check: each assignment, even of the same value, reloads
        /// the page from the store. That is why the code assigns CurrentPageIndex =
        /// _currentPageIndex to refresh. The setter also copies the number into GoToPageIndex and
        /// refreshes the four navigation guards.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            set
            {
                _currentPageIndex = value;
                LoadAlarmAndEventItemList();
                GoToPageIndex = value.ToString();
                NotifyOfPropertyChange(() => GoToPageIndex);
                NotifyOfPropertyChange(() => IsFirstPageEnabled);
                NotifyOfPropertyChange(() => IsPreviousPageEnabled);
                NotifyOfPropertyChange(() => IsNextPageEnabled);
                NotifyOfPropertyChange(() => IsLastPageEnabled);
            }
        }

        #endregion

        #region GoToPageIndex

        private string _goToPageIndex;
        /// <summary>
        /// Text of the go-to-page box. GoToPage parses it, and every CurrentPageIndex assignment
        /// overwrites it.
        /// </summary>
        public string GoToPageIndex
        {
            get { return _goToPageIndex; }
            set
            {
                if (_goToPageIndex == value)
                {
                    return;
                }

                _goToPageIndex = value;

                NotifyOfPropertyChange(() => GoToPageIndex);
            }
        }

        #endregion

        #region totalPageText

        /// <summary>
        /// Set only by ResetPageCount. It is 0 when the selected group has no items.
        /// </summary>
        private int totalPageCount = 0;

        /// <summary>
        /// Inserts totalPageCount into the localised total-page format string.
        /// </summary>
        public string TotalPageText
        {
            get { return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemViewModel_TotalPage}"), totalPageCount); }
        }

        #endregion

        /// <summary>
        /// PropertyService keys set around the item dialogs. OnViewClosed resets the same keys
        /// using string literals.
        /// </summary>
        private const string ISSELECTRANGE = "ISSELECTRANGE";
        private const string ISTAGCHANGE = "ISTAGCHANGE";
        private const string ISTAddressTypeVIS = "ISTAddressTypeVIS";

        #region Private Method

        /// <summary>
        /// Opens the text library and stores the chosen text's id as the confirm text. A null
        /// result, when nothing was chosen, leaves the current id unchanged.
        /// </summary>
        public void ConfirmTextLib()
        {
            var textItem = TextLibService.OpenTextLibAndReturnUserSelected();
            if (textItem != null)
            {
                Model.AlertAndEventGlobalSet.EventPrintSet.AlarmStateConfirmTextId = textItem.Id;
            }
        }

        /// <summary>
        /// Same pattern as ConfirmTextLib, for the resume text id.
        /// </summary>
        public void ResumeTextLib()
        {
            var textItem = TextLibService.OpenTextLibAndReturnUserSelected();
            if (textItem != null)
            {
                Model.AlertAndEventGlobalSet.EventPrintSet.AlarmStateResumeTextId = textItem.Id;
            }
        }

        /// <summary>
        /// Same pattern as ConfirmTextLib, for the trigger text id.
        /// </summary>
        public void TriggerTextLib()
        {
            var textItem = TextLibService.OpenTextLibAndReturnUserSelected();
            if (textItem != null)
            {
                Model.AlertAndEventGlobalSet.EventPrintSet.AlarmStateTriggerTextId = textItem.Id;
            }
        }

        #endregion

        #region public Method

        /// <summary>
        /// Adds a new item in the selected group through the item dialog. The group can be chosen
        /// in the dialog only when no single group is selected (id 0 or below).
        /// </summary>
        public void CreateItem()
        {
            // These flags, and WordAddressDisplay "a", are set for the duration of the dialog.
            // WordAddressDisplay goes back to "c" at the end on both the OK and the cancel path.
            PropertyService.Set(ISSELECTRANGE, false);
            PropertyService.Set(ISTAGCHANGE, 1);
            PropertyService.Set(ISTAddressTypeVIS, 1);
            PropertyService.Set("WordAddressDisplay", "a");
            var itemInfo = AlertAndEventItem.CreateAsChild(SelectedGroupId, isSelectRange: true);
            if (Model.ProjectContext != null)
            {
                // References are enabled for the dialog. The cancel path disables them again.
                itemInfo.EnableReference(Model.ProjectContext);
            }
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var viewModel = new AlertAndEventItemViewModel(itemInfo) { CanSelectSerialId = SelectedGroupId <= 0 };
            if (windowManager.ShowDialog(viewModel, settings: ViewSettingsProvider.GetWindowSettings("AlertAndEventItemView")) == true)
            {
                // The new item is numbered after the current highest SN. For example, a maximum of
                // 57 gives 58, which places it at the end.
                itemInfo.SN = AlarmAndEventDetailInfoBLL.GetMaxSN() + 1;

                if (AlarmAndEventUIItemHelper.SaveAlarmAndEventItem(itemInfo, true))
                {
                    // Recounts pages first, so LastPage jumps to the page count that includes the
                    // new item. The item is then selected if it is on that page, and the language
                    // is switched to match it.
                    AlertAndEventItems_CollectionChanged();
                    LastPage();
                    SelectedItem = AlarmAndEventItemCollection.FirstOrDefault(x => x.Id == itemInfo.Id);
                    EnsureSeletedItemVisible();
                }
            }
            else
            {
                itemInfo.DisableReference();
            }
            PropertyService.Set("WordAddressDisplay", "c");
        }

        /// <summary>
        /// Insertion needs a selected item, whose SN positions the new one.
        /// </summary>
        public bool CanInsertItem
        {
            get { return SelectedItem != null; }
        }

        /// <summary>
        /// Like CreateItem, but the new item takes its SN from the selected item instead of going
        /// to the end.
        /// </summary>
        public void InsertItem()
        {
            PropertyService.Set(ISSELECTRANGE, false);
            PropertyService.Set(ISTAGCHANGE, 1);
            PropertyService.Set(ISTAddressTypeVIS, 1);
            PropertyService.Set("WordAddressDisplay", "a");
            var itemInfo = AlertAndEventItem.CreateAsChild(SelectedGroupId, isSelectRange: true);
            if (Model.ProjectContext != null)
            {
                itemInfo.EnableReference(Model.ProjectContext);
            }
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var viewModel = new AlertAndEventItemViewModel(itemInfo) { CanSelectSerialId = SelectedGroupId <= 0 };
            if (windowManager.ShowDialog(viewModel, settings: ViewSettingsProvider.GetWindowSettings("AlertAndEventItemView")) == true)
            {
                IsSelectAll = false;
                // The SN is one below the selected item's SN and never less than 1. For example,
                // SN 5 gives 4, and SN 1 or 0 gives 1.
                itemInfo.SN = SelectedItem.SN <= 1 ? 1 : SelectedItem.SN - 1;

                if (AlarmAndEventUIItemHelper.SaveAlarmAndEventItem(itemInfo, true))
                {
                    AlertAndEventItems_CollectionChanged();
                    // Reloads the same page and selects the new item if it is on it. A failed save
                    // disables the references that were enabled for the dialog.
                    CurrentPageIndex = _currentPageIndex;
                    SelectedItem = AlarmAndEventItemCollection.FirstOrDefault(x => x.Id == itemInfo.Id);
                    EnsureSeletedItemVisible();
                }
                else
                {
                    itemInfo.DisableReference();
                }
            }
            else
            {
                itemInfo.DisableReference();
            }
            PropertyService.Set("WordAddressDisplay", "c");
        }

        public bool CanEditItem
        {
            get { return SelectedItem != null; }
        }

        /// <summary>
        /// Edits the selected page item in place through the dialog. CanSelectSerialId is true, so
        /// the item's group can be changed.
        /// </summary>
        public void EditItem()
        {
            PropertyService.Set(ISSELECTRANGE, false);
            PropertyService.Set(ISTAGCHANGE, 1);
            PropertyService.Set(ISTAddressTypeVIS, 1);
            PropertyService.Set("WordAddressDisplay", "a");
            // Finds the page item whose Id matches the selection.
            var item = AlarmAndEventItemCollection.First(t => SelectedItem != null && t.Id == SelectedItem.Id);
            if (item == null)
            {
                return;
            }
            if (Model.ProjectContext != null)
            {
                item.EnableReference(Model.ProjectContext);
            }
            var viewModel = new AlertAndEventItemViewModel(item) { CanSelectSerialId = true };
            if (Caliburn.Micro.IoC.Get<IWindowManager>().ShowDialog(viewModel, settings: ViewSettingsProvider.GetWindowSettings("AlertAndEventItemView")) == true)
            {
                // LanguageSN is read before the page reload below. The reload replaces
                // SelectedItem with the page's first item.
                var cur = SelectedItem.LanguageSN;

                IsSelectAll = false;

                AlarmAndEventUIItemHelper.SaveAlarmAndEventItem(item, false);
                // The item is saved as an existing item. The group counts are rebuilt because its
                // group may have changed, and the page is reloaded before the captured language is
                // reselected.
                GroupIdList = RefreshGroupID();
                Model.AlertAndEventGlobalSet.HisDataSaveSet.CheckMaxItems();
                CurrentPageIndex = _currentPageIndex;

                EnsureSeletedItemEditVisible(cur);
            }
            else
            {
                // On cancel, references are disabled and CancelEdit rolls back the dialog's
                // changes to the item.
                item.DisableReference();
                item.CancelEdit();
            }
            PropertyService.Set("WordAddressDisplay", "c");
        }

        /// <summary>
        /// Switches the current language to the given id when it differs.
        /// </summary>
        private void EnsureSeletedItemEditVisible(int id)
        {
            if (CurrentLanguageConfigItem.Id != id)
            {
                CurrentLanguageConfigItem = LanguageConfigItems.First(t => t.Id == id);
            }
        }
        /// <summary>
        /// Enabled when at least one item in the filtered view is checked.
        /// </summary>
        public bool CanDeleteItem
        {
            get { return BindAlertAndEventItems != null && BindAlertAndEventItems.Any(p => p.IsChecked); }
        }

        /// <summary>
        /// After OK is confirmed, deletes each checked item from the store and from the page, under
        /// a wait dialog.
        /// </summary>
        public void DeleteItem()
        {
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsMessage}"),
                    StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Cancel) !=
                MessageBoxResult.OK)
                return;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Deleting}")))
            {
                IsSelectAll = false;
                monitor.Progress = 0.0;
                if (BindAlertAndEventItems == null)
                {
                    return;
                }

                // checkedItems is a live filtered view, so removing an item from
                // AlarmAndEventItemCollection also drops it from checkedItems. Stepping i back
                // reads the next checked item at the same position. For example, with two checked
                // items, index 0 is deleted twice. When a delete fails, i advances past that item.
                var checkedItems = BindAlertAndEventItems.Where(p => p.IsChecked);
                for (int i = 1; i <= checkedItems.Count; i++)
                {
                    if (AlarmAndEventDetailInfoBLL.DeleteAlarmAndEventInfoById(checkedItems[i - 1].Id))
                    {
                        AlarmAndEventItemCollection.Remove(checkedItems[i - 1]);

                        i--;
                        monitor.Progress = 1.0 * i / checkedItems.Count + 1;
                    }
                }
                // If the page was emptied and is not the first, the previous page is shown.
                // Otherwise the same page is reloaded, and then the page and group counts are
                // recomputed.
                if (AlarmAndEventItemCollection.Count == 0 && _currentPageIndex > 1)
                {
                    CurrentPageIndex = _currentPageIndex - 1;
                }
                else
                {
                    CurrentPageIndex = _currentPageIndex;
                }
                AlertAndEventItems_CollectionChanged();
                EnsureSeletedItemVisible();
            }
        }

        /// <summary>
        /// Enabled when the filtered view has any items.
        /// </summary>
        public bool CanClearAllItems
        {
            get { return BindAlertAndEventItems != null && BindAlertAndEventItems.Count > 0; }
        }

        /// <summary>
        /// After OK is confirmed, deletes every stored item of SelectedGroupId. The page is reset
        /// to 1 and the counts rebuilt only when the store reports success.
        /// </summary>
        public void ClearAllItems()
        {
            if (BindAlertAndEventItems == null)
            {
                return;
            }
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsMessage}"),
                    StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Cancel) !=
                MessageBoxResult.OK)
                return;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Deleting}"), false, false))
            {
                IsSelectAll = false;
                using (monitor.CreateSubTask())
                {
                    if (AlarmAndEventDetailInfoBLL.DeleteAlarmAndEventInfosByGroupId(SelectedGroupId))
                    {
                        CurrentPageIndex = 1;
                        AlertAndEventItems_CollectionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Same condition as CanClearAllItems.
        /// </summary>
        public bool CanExport
        {
            get { return BindAlertAndEventItems != null && BindAlertAndEventItems.Count > 0; }
        }

        /// <summary>
        /// The Excel path reads items with group id 0, the id RefreshGroupID uses for the
        /// all-groups count. The Cfg path gathers SelectedGroupId's items under a wait dialog, then
        /// writes them out.
        /// </summary>
        public void Export()
        {
            if (FileType == FileType.Excel)
            {
                var lists = AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoByGroupId(0);
                AlarmAndEventExportExcel excel = new AlarmAndEventExportExcel();
                excel.Export(lists);
            }
            else
            {
                IList<AlertAndEventItem> lst = null;
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ValidCfg}")))
                {
                    monitor.Progress = 1;
                    lst = AlarmAndEventUIItemHelper.GetAlarmAndEventItems(SelectedGroupId, monitor);
                }

                AlarmAndEventExportImportCfg cfg = new AlarmAndEventExportImportCfg();
                cfg.Export(lst);
            }
        }

        /// <summary>
        /// Imports items from the chosen Excel or Cfg file.
        /// </summary>
        public void Import()
        {
            // An empty path means the dialog was cancelled or the file is missing, and nothing
            // happens.
            string filePath = FileBrowse();
            bool isDelete = false;

            if (string.IsNullOrEmpty(filePath))
                return;

            // The question is asked only when the current page holds items. Yes deletes existing
            // items before the import and No appends. Cancel, or closing the box, stops.
            if (AlarmAndEventItemCollection.Count > 0)
            {
                var res = MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_DeleteAll}"), FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Attention}"), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                isDelete = res == MessageBoxResult.Yes;
                if (res == MessageBoxResult.Cancel || res == MessageBoxResult.None)
                    return;
            }

            if (FileType == FileType.Excel)
            {
                IWorkbook hssFworkbook = null;
                try
                {
                    // ".xlsx" is tested before ".xls" because ".xls" also matches inside ".xlsx".
                    // For example, "C:\a.xlsx" gives index 4 and opens as XSSF. An open or parse
                    // error, or a name with neither extension, shows the Excel error and stops.
                    using (FileStream file = new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read))
                    {
                        if (filePath.IndexOf(".xlsx", System.StringComparison.OrdinalIgnoreCase) > 0) // 2007版本
                            hssFworkbook = new XSSFWorkbook(file);
                        else if (filePath.IndexOf(".xls", System.StringComparison.OrdinalIgnoreCase) > 0) // 2003版本
                            hssFworkbook = new HSSFWorkbook(file);
                    }
                }
                catch (Exception e)
                {
                    System.Windows.MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                    return;
                }
                if (hssFworkbook == null)
                {
                    System.Windows.MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                    return;
                }

                // Only the first sheet is validated. Validation happens before any deletion, so a
                // rejected file leaves stored items untouched.
                var sheet = hssFworkbook.GetSheetAt(0);

                AlarmAndEventImportExcel excel = new AlarmAndEventImportExcel();
                if (!excel.ValidExcel(sheet))
                {
                    System.Windows.MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_TemateError}"));
                    return;
                }
            }

            // Group id 0 is passed, the all-groups id used by RefreshGroupID.
            if (isDelete)
            {
                AlarmAndEventDetailInfoBLL.DeleteAlarmAndEventInfosByGroupId(0);
            }

            if (FileType == FileType.Excel)
            {
                ImportExcel(filePath);
            }
            else
            {
                // The Cfg import is not pre-validated. Paging and counts are rebuilt after it.
                AlarmAndEventExportImportCfg cfg = new AlarmAndEventExportImportCfg();
                cfg.ImportCfg(filePath);

                CurrentPageIndex = 1;
                AlertAndEventItems_CollectionChanged();
            }
        }

        /// <summary>
        /// The page and counts are rebuilt whatever the result. The imported-count message appears
        /// only when Import reports success.
        /// </summary>
        private void ImportExcel(string filePath)
        {
            int importCount;
            AlarmAndEventImportExcel excel = new AlarmAndEventImportExcel();
            var imported = excel.Import(filePath, out importCount);
            CurrentPageIndex = 1;
            AlertAndEventItems_CollectionChanged();
            if (imported)
            {
                var windowMgr = Caliburn.Micro.IoC.Get<IWindowManager>();
                var messageBox =
                    new ImportExportMessageBoxViewModel(new List<string>()
                    {string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ImportSuccess}") , importCount)});
                windowMgr.ShowDialog(messageBox, settings: WindowManagerSettings.DefaultShowDialogSettings);
            }
        }

        /// <summary>
        /// Returns the chosen path only when the dialog is accepted and the file exists, and
        /// otherwise returns an empty string. A FileType other than Excel or Cfg returns an empty
        /// string without showing a dialog.
        /// </summary>
        public string FileBrowse()
        {
            OpenFileDialog openFileDialog;
            switch (FileType)
            {
                case FileType.Excel:
                    openFileDialog = FileDialogHelper.OpenFileDialog("*.xls", "excel files|*.xls;*.xlsx");
                    break;
                case FileType.Cfg:
                    openFileDialog = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
                    break;
                default:
                    return string.Empty;
            }
            //如果选择了文件名
            if (openFileDialog.ShowDialog() == true && !string.IsNullOrEmpty(openFileDialog.FileName) && System.IO.File.Exists(openFileDialog.FileName))
            {
                return openFileDialog.FileName;
            }
            return string.Empty;
        }


        /// <summary>
        /// Enabled when at least one item in the filtered view is checked.
        /// </summary>
        public bool CanCopyItem
        {
            get { return BindAlertAndEventItems != null && BindAlertAndEventItems.Any(p => p.IsChecked); }
        }

        /// <summary>
        /// Copies each checked item in the filtered view as a new item with a fresh Id and an SN
        /// after the current maximum. GetMaxSN is read again before each save.
        /// </summary>
        public void CopyItem()
        {
            if (BindAlertAndEventItems == null)
            {
                return;
            }
            // The count is taken once, and progress is reported per visited item. For example, 4
            // visible items give 0.25, 0.5, 0.75, 1.0.
            var count = BindAlertAndEventItems.Count;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Copying}")))
            {

                IsSelectAll = false;
                monitor.Progress = 0.0;
                for (int i = 0; i < count; i++)
                {
                    if (BindAlertAndEventItems[i].IsChecked)
                    {
                        var itemInfo = BindAlertAndEventItems[i].Clone();
                        itemInfo.Id = Guid.NewGuid();
                        itemInfo.SN = AlarmAndEventDetailInfoBLL.GetMaxSN() + 1;
                        AlarmAndEventUIItemHelper.SaveAlarmAndEventItem(itemInfo, true);
                    }
                    monitor.Progress = 1.0 * (i + 1) / count;
                }
                // Recounts pages, jumps to the last page where the copies land, then selects that
                // page's last item.
                AlertAndEventItems_CollectionChanged();
                LastPage();
            }
            SelectedItem = AlarmAndEventItemCollection[AlarmAndEventItemCollection.Count - 1];
        }


        private bool _isSelectAll;
        /// <summary>
        /// State of the select-all box. Paging, delete, copy, insert and edit clear it, so it does
        /// not carry over to a reloaded page.
        /// </summary>
        public bool IsSelectAll
        {
            get { return _isSelectAll; }
            set
            {
                if (value == _isSelectAll) return;
                _isSelectAll = value;
                NotifyOfPropertyChange(() => IsSelectAll);
            }
        }

        /// <summary>
        /// Created on first use. It passes the command's bool parameter to CheckAll.
        /// </summary>
        private ICommand _SelectAllCommand;
        public ICommand SelectAllCommand
        {
            get
            {
                return this._SelectAllCommand ?? (this._SelectAllCommand = new DelegateCommand<bool>(CheckAll));
            }
        }

        /// <summary>
        /// Applies IsSelectAll to every item in the filtered view. Each IsChecked change raises
        /// ChildChanged, which refreshes the guards.
        /// </summary>
        public void CheckAll(bool isChecked)
        {
            if (BindAlertAndEventItems == null)
            {
                return;
            }
            foreach (var item in BindAlertAndEventItems)
            {
                item.IsChecked = IsSelectAll;
            }
        }

        /// <summary>
        /// A double-click on a grid row edits the selected item, when there is one.
        /// </summary>
        private void DataGridItemMouseDoubleClicked(object sender, RoutedEventArgs e)
        {
            if (SelectedItem != null)
            {
                EditItem();
            }
        }
        #endregion

        #region public Method

        /// <summary>
        /// Enabled when there are pages and the current page is past the first.
        /// IsPreviousPageEnabled uses the same test.
        /// </summary>
        public bool IsFirstPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// Each navigation method clears select-all and then calls EnsureNextPageVisible to
        /// re-raise the language change.
        /// </summary>
        public void FirstPage()
        {
            CurrentPageIndex = 1;
            IsSelectAll = false;
            EnsureNextPageVisible();
        }

        public bool IsPreviousPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// The page is decremented before it is clamped. Going back from page 1 therefore loads
        /// page 0 and then page 1.
        /// </summary>
        public void PrevoiusPage()
        {
            CurrentPageIndex--;
            IsSelectAll = false;
            if (CurrentPageIndex < 1)
            {
                CurrentPageIndex = 1;
            }
            EnsureNextPageVisible();

        }

        /// <summary>
        /// Enabled when the current page is before the last one. IsLastPageEnabled uses the same
        /// test.
        /// </summary>
        public bool IsNextPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        /// <summary>
        /// The page is incremented before it is clamped to totalPageCount. When totalPageCount is
        /// 0, the page ends at 0.
        /// </summary>
        public void NextPage()
        {
            CurrentPageIndex++;
            IsSelectAll = false;
            if (CurrentPageIndex > totalPageCount)
            {
                CurrentPageIndex = totalPageCount;
            }
            EnsureNextPageVisible();

        }

        public bool IsLastPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }


        /// <summary>
        /// With no items, totalPageCount is 0, so this sets page 0.
        /// </summary>
        public void LastPage()
        {
            CurrentPageIndex = totalPageCount;
            IsSelectAll = false;
            EnsureNextPageVisible();

        }

        /// <summary>
        /// With 5 pages, "3" loads page 3, and "9", "0" or "abc" load page 1. Entering the current
        /// page number causes no reload, but the language is still re-raised.
        /// </summary>
        public void GoToPage()
        {
            int index;
            if (int.TryParse(GoToPageIndex, out index))
            {
                if (index > 0 && index <= totalPageCount)
                {
                    if (index != this.CurrentPageIndex)
                    {
                        CurrentPageIndex = index;
                    }
                }
                else
                {
                    CurrentPageIndex = 1;
                }
            }
            else
            {
                CurrentPageIndex = 1;
            }
            EnsureNextPageVisible();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Ceiling division of the group's item count by the page size: 23 items give 3 pages, 30
        /// give 3, and 0 give 0. CurrentPageIndex is not changed, so callers set it themselves.
        /// </summary>
        private void ResetPageCount()
        {
            int total = AlarmAndEventDetailInfoBLL.GetTotalCountByGroupId(SelectedGroupId);

            totalPageCount = 0;
            if (total > 0)
            {
                totalPageCount = total % ItemCountInPage == 0 ? total / ItemCountInPage : total / ItemCountInPage + 1;
            }

            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
            EnsureNextPageVisible();
        }

        /// <summary>
        /// 加载页面
        /// </summary>
        private void LoadAlarmAndEventItemList()
        {
            // The collection is created on first use and cleared on each call. It never holds more
            // than one page.
            if (AlarmAndEventItemCollection == null)
            {
                AlarmAndEventItemCollection = AlertAndEventItemCollection.CreateAsChild();
            }
            AlarmAndEventItemCollection.Clear();
            // Loads one page of the selected group from the store, in the same order the page
            // numbers were computed for. A null or empty result leaves the page empty.
            var eventItems = AlarmAndEventUIItemHelper.GetAlarmAndEventItems(CurrentPageIndex, ItemCountInPage, SelectedGroupId);
            if (eventItems?.Count > 0)
            {
                eventItems.ForEach(item =>
                {
                    AlarmAndEventItemCollection.Add(item);
                });
            }

            // The selection moves to the page's first item, or to null on an empty page.
            SelectedItem = AlarmAndEventItemCollection.FirstOrDefault();

            // The total across all groups (id 0) is stored in Model and drives the statistics word
            // counts below.
            Model.AlertAndEventItemsCount = AlarmAndEventDetailInfoBLL.GetTotalCountByGroupId(0);
            var singleAlertAndEventStatisticsSet = Model.AlertAndEventGlobalSet.EventCounterSet.SingleAlertAndEventStatistics;
            if (singleAlertAndEventStatisticsSet.UseSingleStatistic)
            {
                if (singleAlertAndEventStatisticsSet.UseTriggerTimes)
                {
                    // Each message gets two words in the statistics address blocks. For example,
                    // 10 stored items gives 20 words. The count used is the number of items
                    // stored across all groups.
                    singleAlertAndEventStatisticsSet.TriggerTimesAddress.SetWordCount(Model.AlertAndEventItemsCount * 2);
                }
                if (singleAlertAndEventStatisticsSet.UseContinuedTime)
                {
                    singleAlertAndEventStatisticsSet.ContinuedTimeAddress.SetWordCount(Model.AlertAndEventItemsCount * 2);
                }
            }
        }

        /// <summary>
        /// Sets the language to the first configured item and then back. The setter ignores equal
        /// values, so this forces two change notifications. If the current language already is the
        /// first, both assignments are no-ops.
        /// </summary>
        private void EnsureNextPageVisible()
        {
            if (CurrentLanguageConfigItem != null)
            {
                var tmpCurrentLanguageConfigItem = this.CurrentLanguageConfigItem;
                CurrentLanguageConfigItem = LanguageConfigItems.FirstOrDefault();
                CurrentLanguageConfigItem = tmpCurrentLanguageConfigItem;
            }
        }

        /// <summary>
        /// The first entry is the "All" label with the all-groups count, for example "All[12]".
        /// Each group in _groupCol follows with its stored count, or 0 when the store reports none.
        /// </summary>
        private List<string> RefreshGroupID()
        {
            var groupIdList = new List<string>() { StringParser.Parse("${res:FenviDor.HMI.AlertAndEventInfoViewModel_All}") + "[" + AlarmAndEventDetailInfoBLL.GetTotalCountByGroupId(0).ToString() + "]" };
            var groupIdAndCount = AlarmAndEventDetailInfoBLL.GetGroupIdAndCount();
            foreach (var item in _groupCol)
            {
                int count = 0;
                if (groupIdAndCount.ContainsKey(item.Key))
                    count = groupIdAndCount[item.Key];
                groupIdList.Add(item.Value + "[" + count.ToString() + "]");
            }
            return groupIdList;
        }

        /// <summary>
        /// Returns null when Model or its global settings are missing. Callers then skip their
        /// counter work.
        /// </summary>
        private AlertAndEventCounterSet GetAlertAndEventCounterSet()
        {
            if (Model == null)
            {
                return null;
            }

            if (Model.AlertAndEventGlobalSet == null)
            {
                return null;
            }

            return Model.AlertAndEventGlobalSet.EventCounterSet;
        }

        /// <summary>
        /// Switches the current language to the selected item's LanguageSN when they differ.
        /// </summary>
        private void EnsureSeletedItemVisible()
        {
            if (SelectedItem != null && CurrentLanguageConfigItem.Id != SelectedItem.LanguageSN)
            {
                CurrentLanguageConfigItem = LanguageConfigItems.First(t => t.Id == SelectedItem.LanguageSN);
            }
        }
        #endregion

        #region ChildChanged

        /// <summary>
        /// Refreshes the collection, the selection and every Can* guard after items or their check
        /// marks change.
        /// </summary>
        private void NotifyPropertyChanged()
        {
            NotifyOfPropertyChange(() => AlarmAndEventItemCollection);
            NotifyOfPropertyChange(() => SelectedItem);
            NotifyOfPropertyChange(() => CanEditItem);
            NotifyOfPropertyChange(() => CanDeleteItem);
            NotifyOfPropertyChange(() => CanInsertItem);
            NotifyOfPropertyChange(() => CanCopyItem);
            NotifyOfPropertyChange(() => CanClearAllItems);
            NotifyOfPropertyChange(() => CanExport);

        }

        /// <summary>
        /// Only changes to a child's IsChecked property refresh the guards. Other child edits, and
        /// any change while triggerEvent is false, are ignored.
        /// </summary>
        void AlertAndEventItems_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (triggerEvent)
            {
                if (e.ChildObject != null)
                {
                    if (e.PropertyChangedArgs != null)
                    {
                        if (e.PropertyChangedArgs.PropertyName == "IsChecked")
                        {
                            NotifyPropertyChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ticks select-all when every item in the filtered view is checked. An empty view gives 0
        /// == 0 and also ticks it.
        /// </summary>
        public void SeLectAllStatus()
        {
            if (BindAlertAndEventItems.Count(x => x.IsChecked) == BindAlertAndEventItems.Count)
            {
                IsSelectAll = true;
            }
            else
            {
                IsSelectAll = false;
            }
        }

        /// <summary>
        /// Called directly after the store changes. It recounts pages, rebuilds the group list
        /// (which writes SelectedGroupId back), refreshes the guards and re-checks the history
        /// limits. It does not reload the page, so callers assign CurrentPageIndex themselves.
        /// </summary>
        void AlertAndEventItems_CollectionChanged()
        {
            ResetPageCount();
            GroupIdList = RefreshGroupID();
            NotifyPropertyChanged();
            Model.AlertAndEventGlobalSet.HisDataSaveSet.CheckMaxItems();
        }

        /// <summary>
        /// The six address handlers share one shape: after a change to the address or its children,
        /// the counter set re-runs its rules for that address property.
        /// </summary>
        void CurEventCountAddress_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.CheckRulesAndNotifyChanged(AlertAndEventCounterSet.CurEventCountAddressProperty);
            }
        }

        void CurEventCountAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.CheckRulesAndNotifyChanged(AlertAndEventCounterSet.CurEventCountAddressProperty);
            }
        }

        void ClearAccEventCountAddress_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.CheckRulesAndNotifyChanged(AlertAndEventCounterSet.ClearAccEventCountAddressProperty);
            }
        }

        void ClearAccEventCountAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.CheckRulesAndNotifyChanged(AlertAndEventCounterSet.ClearAccEventCountAddressProperty);
            }
        }

        void AccEventCountAddress_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.CheckRulesAndNotifyChanged(AlertAndEventCounterSet.AccEventCountAddressProperty);
            }
        }

        void AccEventCountAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var alertAndEventCounterSet = GetAlertAndEventCounterSet();
            if (alertAndEventCounterSet != null)
            {
                alertAndEventCounterSet.CheckRulesAndNotifyChanged(AlertAndEventCounterSet.AccEventCountAddressProperty);
            }
        }

        #endregion

        bool _isWarningRegisterLocated;
        public bool IsWarningRegisterLocated
        {
            get { return _isWarningRegisterLocated; }
            set
            {
                if (value == _isWarningRegisterLocated)
                    return;
                _isWarningRegisterLocated = value;
                NotifyOfPropertyChange(() => IsWarningRegisterLocated);
            }
        }

        #region currentLanguageConfigItem

        private ILanguageConfigItem _currentLanguageConfigItem;
        /// <summary>
        /// The setter ignores equal values. It does not stamp page items with the new language;
        /// CurrentLanguageSelectionChanged does that separately.
        /// </summary>
        [NotNull]
        public ILanguageConfigItem CurrentLanguageConfigItem
        {
            get { return _currentLanguageConfigItem; }

            set
            {
                if (value == _currentLanguageConfigItem) return;
                _currentLanguageConfigItem = value;
                NotifyOfPropertyChange(() => CurrentLanguageConfigItem);
            }
        }

        #endregion
    }
}
