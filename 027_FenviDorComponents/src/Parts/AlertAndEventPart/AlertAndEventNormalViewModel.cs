/*
 * Backs the settings editor for an alert-and-event display by wrapping an AlertAndEventNormalInfo
 * model. The constructor fetches alarm groups and display languages, aligns the per-language font
 * lists with the current project's languages, and fills any unset group range and language.
 * Commands reorder event items and open text-library and font dialogs, writing the results back
 * into the model. OnInitialize hosts a browse-mode child view model and subscribes to model
 * changes, which keep visibility flags and list fonts in step until OnDeactivate with close
 * unsubscribes. Locate sends a locating request either to that child or to the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.DataSource;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    public class AlertAndEventNormalViewModel : ConductorWithModel<object, AlertAndEventNormalInfo>, ILocator
    {
        /// <summary>
        /// Maps each statistics sort order to its localized caption; it is built once in the
        /// constructor, and the insertion order there is the order of the entries.
        /// </summary>
        private ObservableDictionary<StatisticsSortType, string> _statisticsSortTypes;
        public ObservableDictionary<StatisticsSortType, string> StatisticsSortTypes
        {
            get { return _statisticsSortTypes; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (value == _statisticsSortTypes) return;
                _statisticsSortTypes = value;
                this.NotifyOfPropertyChange(() => StatisticsSortTypes);
            }
        }
        /// <summary>
        /// Created lazily by GetView and reused afterwards; Locate passes requests to this
        /// instance.
        /// </summary>
        private AlertAndEventNormalView _view;
        private BrowserModeViewModel _browseModeView;
        private bool _isBrowsingMethodVisibility;

        #region Public Properties

        public BrowserModeViewModel BrowseModeView
        {
            get { return _browseModeView; }
            set
            {
                if (value == _browseModeView)
                    return;
                _browseModeView = value;
                NotifyOfPropertyChange(() => BrowseModeView);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Groups and Languages are fetched before the model is assigned because the defaults below
        /// read them. Adjust needs Model, so it must run after the assignment.
        /// </summary>
        public AlertAndEventNormalViewModel(AlertAndEventNormalInfo model)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventNormalViewModel.DisplayName}");
            
            Groups = AlertAndEventGroups.Fetch();
            Languages = DisplayLanguageCollection.Fetch();

            Model = model;
            Adjust();

            // A zero in either bound counts as unset, and both bounds are then replaced together.
            // For example, with group keys 1 to 5 and DisplayGroupBegin 0, the range becomes 1 to
            // 5. With no groups, FirstOrDefault yields 0 and the model is left unchanged.
            if (Model.DisplayGroupBegin == 0 || Model.DisplayGroupEnd == 0)
            {
                var groupBegin = Groups.Select(x => x.Key).FirstOrDefault();
                var groupEnd = Groups.Select(x => x.Key).LastOrDefault();
                if (groupBegin != 0 && groupEnd != 0)
                {
                    Model.DisplayGroupBegin = groupBegin;
                    Model.DisplayGroupEnd = groupEnd;
                }
            }

            // The keys are materialized once so that the emptiness check, First and
            // SetDefaultTitleDescriptions all see the same snapshot.
            var languageIds = Languages.Select(x => x.Key).ToArray();

            if (languageIds.Length != 0)
            {
                // Adjust has usually set this to 1 already when the project has languages; this
                // catches a language collection that is non-empty while the value is still 0.
                if (Model.DisplayLanguage == 0)
                    Model.DisplayLanguage = languageIds.First();
                Model.SetDefaultTitleDescriptions(languageIds);
            }

            // The default alarm category (Marquee) hides the browsing-method settings. Confirm/restore
            // colours and the history option apply only to the latest alarms and the statistics.
            IsBrowsingMethodVisibility = Model.AlarmCategory != default(AlarmCategory);
            // The confirm/restore flag and IsHistoryShow below use the same rule, and
            // Model_PropertyChanged recomputes all three together when the category changes.
            IsConfirmAndRestoreColorEnabled = Model.AlarmCategory == AlarmCategory.Latest || Model.AlarmCategory == AlarmCategory.Statistics;

            var statisticsSortTypes = new ObservableDictionary<StatisticsSortType, string>();
            statisticsSortTypes.Add(StatisticsSortType.TriggerTimes, StringParser.Parse("${res:AlarmSortByTotalCount}"));
            statisticsSortTypes.Add(StatisticsSortType.ContinuedTime, StringParser.Parse("${res:AlarmSortByContinuedTime}"));
            statisticsSortTypes.Add(StatisticsSortType.SerialNo, StringParser.Parse("${res:AlarmSortBySerailNo}"));
            statisticsSortTypes.Add(StatisticsSortType.RegisterControl, StringParser.Parse("${res:AlarmSortByRegisterControl}"));

            StatisticsSortTypes = statisticsSortTypes;
            IsHistoryShow = model.AlarmCategory == AlarmCategory.Latest || model.AlarmCategory == AlarmCategory.Statistics;
        }

        /// <summary>
        /// Unlike the other flags, this setter raises a notification even when the value does not
        /// change.
        /// </summary>
        public bool IsBrowsingMethodVisibility
        {
            get { return _isBrowsingMethodVisibility; }
            set
            {
                _isBrowsingMethodVisibility = value;
                NotifyOfPropertyChange(() => IsBrowsingMethodVisibility);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A plain property that raises no notification; it is assigned only in the constructor.
        /// </summary>
        public DisplayLanguageCollection Languages { get; set; }

        private AlertAndEventGroups _groups;

        /// <summary>
        /// Raises a notification on every set, so views refresh when ConfigAlertGroups refetches
        /// the groups.
        /// </summary>
        public AlertAndEventGroups Groups
        {
            get { return _groups; }
            set
            {
                _groups = value;
                NotifyOfPropertyChange(() => Groups);
            }
        }

        #endregion

        #region MoveUp

        private ICommand _moveUpCommand;

        /// <summary>
        /// Created once and cached. It can execute only for a non-null item that is not first in
        /// CurrentEventItems. After the move, the item is reselected so the selection follows it.
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                return _moveUpCommand ??
                       (_moveUpCommand = new DelegateCommand<AlertAndEventItem>(x =>
                                                                                    {
                                                                                        MoveUp(Model.CurrentEventItems, x);
                                                                                        SelectedEventItem = x;
                                                                                    }, x => x != null && CanMoveUp(Model.CurrentEventItems, x)));
            }
        }

        private bool CanMoveUp(AlertAndEventItemCollection alarmEventItems, AlertAndEventItem alertAndEventItem)
        {
            // IndexOf returns -1 for an item that is not in the collection, so both a missing item
            // and the first item report false.
            return alarmEventItems.IndexOf(alertAndEventItem) > 0;
        }

        private void MoveUp(AlertAndEventItemCollection alarmEventItems, AlertAndEventItem alertAndEventItem)
        {
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            // Repeats the CanMoveUp check so that a direct call with the first item or a missing
            // item does nothing. For example, in [A,B,C], moving B (index 1) gives [B,A,C].
            if (index <= 0)
                return;
            alarmEventItems.Move(index, index - 1);
        }

        #endregion

        private AlertAndEventItem _selectedEventItem;

        /// <summary>
        /// Bound to the selected row; both move commands reassign it after reordering.
        /// </summary>
        public AlertAndEventItem SelectedEventItem
        {
            get { return _selectedEventItem; }
            set
            {
                _selectedEventItem = value;
                NotifyOfPropertyChange(() => SelectedEventItem);
            }
        }
        #region MoveDown

        private ICommand _moveDownCommand;

        /// <summary>
        /// Mirrors MoveUpCommand: it can execute only when the item exists and is not last.
        /// </summary>
        public ICommand MoveDownCommand
        {
            get
            {
                return _moveDownCommand ??
                       (_moveDownCommand = new DelegateCommand<AlertAndEventItem>(x =>
                                                                                      {
                                                                                          MoveDown(Model.CurrentEventItems, x);
                                                                                          SelectedEventItem = x;
                                                                                      }, x => x != null && CanMoveDown(Model.CurrentEventItems, x)));
            }
        }

        private bool CanMoveDown(AlertAndEventItemCollection alarmEventItems, AlertAndEventItem alertAndEventItem)
        {
            // With three items, index 1 returns true, index 2 (the last) returns false, and -1
            // (missing) returns false.
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            return index >= 0 && index < alarmEventItems.Count - 1;
        }

        private void MoveDown(AlertAndEventItemCollection alarmEventItems, AlertAndEventItem alertAndEventItem)
        {
            var index = alarmEventItems.IndexOf(alertAndEventItem);
            // The same bounds as CanMoveDown; moving swaps the item with its successor, so in
            // [A,B,C] moving B gives [A,C,B].
            if (index < 0 || index >= alarmEventItems.Count - 1)
                return;
            alarmEventItems.Move(index, index + 1);
        }

        #endregion

        #region Commands

        private ICommand _chooseLabelCommand;

        public ICommand ChooseLabelCommand
        {
            get
            {
                // This command has no CanExecute predicate; the row's AlertAndEventItem arrives as
                // the command parameter.
                return _chooseLabelCommand ?? (_chooseLabelCommand = new DelegateCommand<AlertAndEventItem>(ChooseLabel));
            }
        }

        private ICommand _chooseTextCommand;

        public ICommand ChooseTextCommand
        {
            // The string parameter is the name of a Model property that stores a selected text id;
            // ChooseText writes it by reflection.
            get { return _chooseTextCommand ?? (_chooseTextCommand = new DelegateCommand<string>(ChooseText)); }
        }

        private ICommand _chooseFontCommand;

        public ICommand ChooseFontCommand
        {
            // The string parameter is the name of a Model property holding a
            // LocalizedFontCollection; "ListFont" is treated specially in ChooseFont.
            get { return _chooseFontCommand ?? (_chooseFontCommand = new DelegateCommand<string>(ChooseFont)); }
        }

        #endregion

        #region Private Methods
        private void ChooseLabel(AlertAndEventItem item)
        {
            // A null result means the user chose nothing, and the item is left unchanged.
            var resultTextInfo = TextLibService.OpenTextLibAndReturnUserSelected(null);
            if (resultTextInfo != null)
            {
                item.TitleDescriptionId = Guid.Empty; //强制视图刷新
                item.TitleDescriptionId = resultTextInfo.Id;
            }
        }

        private void ChooseText(string prop)
        {
            var resultTextInfo = TextLibService.OpenTextLibAndReturnUserSelected(null);
            if (resultTextInfo != null)
            {
                // prop must name a public property on Model's runtime type; otherwise GetProperty
                // returns null and SetValue throws. The property is cleared before the id is
                // written, in the same way as ChooseLabel, so reselecting the current text still
                // raises a change.
                PropertyInfo property = Model.GetType().GetProperty(prop);
                property.SetValue(Model, null, null);
                property.SetValue(Model, resultTextInfo.Id, null);
            }
        }
       

        public void ListSetDefault()
        {
            // Restoring the default event item list is left to the model.
            Model.CurrentEventItemsSetDefault();
        }

        public void ChooseFont(string prop)
        {
            // The font collection is read by reflection using the property name passed from the
            // command parameter, then cast to LocalizedFontCollection.
            var listLocalizedFonts = (LocalizedFontCollection)Model.GetType().GetProperty(prop).GetValue(Model, null);
            // Looks up the default font for the current display language; the result is null when
            // no default exists for that language.
            var fontInfo = LanguageDefaultFontCollection.Fetch().Where(x => x.Key == Model.DisplayLanguage).Select(x => x.Value).FirstOrDefault();
            LocalizedTitleFontItem item;
            if (!listLocalizedFonts.ContainsKey(Model.DisplayLanguage))
            {
                item = listLocalizedFonts.GetItemByKey(Model.DisplayLanguage);
                if (fontInfo != null)
                    item.Value = fontInfo.Clone();
            }
            else
            {
                item = listLocalizedFonts.GetItemByKey(Model.DisplayLanguage);
            }
            // The dialog receives item.Value, the font object held by the model's collection. The
            // two branches differ only in the third constructor argument, which is false for
            // "ListFont". Both hide the orientation and shadow settings.
            IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            if (prop.Equals("ListFont"))
            {
                FontSettingViewModel fSetting = new FontSettingViewModel(item.Value, true, false)
                {
                    OrientationVisibility = Visibility.Collapsed,
                    ShadowEffectVisibility = Visibility.Collapsed
                };
                windowManager.ShowDialog(fSetting);
            }
            else
            {
                FontSettingViewModel fSetting = new FontSettingViewModel(item.Value, true, true)
                {
                    OrientationVisibility = Visibility.Collapsed,
                    ShadowEffectVisibility = Visibility.Collapsed
                };
                windowManager.ShowDialog(fSetting);
            }
            
        }
        #endregion
        #region 动态多语言
        /// <summary>
        /// 调整，使控制类项目的多语言项和实时项目的语言项对齐。
        /// </summary>
        private void Adjust()
        {
            // Clamps DisplayLanguage to the number of project languages. For example, with 3
            // languages a value of 5 becomes 3, and 0 becomes 1. With no languages, any positive
            // value becomes 0.
            var hmiLanguageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            if (Model.DisplayLanguage > hmiLanguageInfos.Count)
                Model.DisplayLanguage = hmiLanguageInfos.Count;
            else if (hmiLanguageInfos.Count > 0 && Model.DisplayLanguage == 0)
                Model.DisplayLanguage = 1;

            // Only the title and list font collections are aligned here; other localized lists on
            // the model are not touched.
            AdjustList(Model.TitleFont);
            AdjustList(Model.ListFont);
        }
        /// <summary>
        /// 活动项列表调整
        /// </summary>
        private void AdjustList<P, T>(ILocalizedList<P, T> list)
        {
            // Runs two passes. The first adds an entry for every project language SN that is
            // missing; the second removes entries whose key is no longer a project SN. Missing
            // entries get an empty string, Guid.Empty, or a font, according to T. Any other value
            // type gets nothing added.
            var hmiLanguageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;

            foreach (var languageInfo in hmiLanguageInfos)
            {
                if (!list.ContainsKey(languageInfo.SN))
                {
                    // Add
                    if (typeof(T) == typeof(string))
                    {
                        ((ILocalizedList<P, string>)list).Add(languageInfo.SN, String.Empty);
                    }
                    else if (typeof(T) == typeof(Guid))
                    {
                        ((ILocalizedList<P, Guid>)list).Add(languageInfo.SN, Guid.Empty);
                    }
                    else if (typeof(T) == typeof(FontInfo))
                    {
                        // The entry receives a clone, so editing it leaves the language's own
                        // FontInfo alone; the size is fixed at 12 whatever the language default
                        // is.
                        var fontInfo = languageInfo.FontInfo.Clone();
                        fontInfo.FontSize = 12;
                        ((ILocalizedList<P, FontInfo>)list).Add(languageInfo.SN, fontInfo);
                    }
                }
            }

            // After a Remove, i is decremented so the element that shifts into slot i is still
            // checked. For example, with keys [1,4,5] and only SN 1 in the project, index 1
            // removes 4, stays at 1, and then removes 5.
            for (var i = 0; i < list.Count; i++)
            {
                if (!hmiLanguageInfos.Any(langInfo => langInfo.SN == list[i].Key))
                {
                    list.Remove(list[i]);
                    i--;
                }
            }
        }
        #endregion
        #region "配置警报和事件活动组" 按钮
        public void ConfigAlertGroups()
        {
            // Opens the HMI configuration view through the app service. The groups are refetched
            // after the call returns, in case they were edited.
            AppService.Invoke("OpenHMIConfigurationView", new Guid("8639D256-79E2-4C08-A1EE-B49858ECB583"));
            var displayGroupBegin = Model.DisplayGroupBegin;
            var displayGroupEnd = Model.DisplayGroupEnd;
            Groups = AlertAndEventGroups.Fetch();
            // The bounds are zeroed and then restored so that change notifications fire and bound
            // controls re-resolve their selection against the new Groups instance.
            Model.DisplayGroupBegin = 0;
            Model.DisplayGroupEnd = 0;
            Model.DisplayGroupBegin = displayGroupBegin;
            Model.DisplayGroupEnd = displayGroupEnd;
        }
        #endregion
        #region Overridden Methods

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // If there is no model or no current project services, the method returns here. The
            // browse-mode child is then never created, and no event handlers are attached.
            if (Model == null)
                return;

            var projectService = HmiServices.ProjectService.CurrentProject?.Services;
            if (projectService == null)
                return;

            BrowseModeView = Torvoto.Infrastructure.IoC.Resolve<BrowserModeViewModel>();
            // The browse mode is rebuilt from Model.BrowseMode, using the project's device and
            // address-label services to resolve it.
            BrowseModeView.Model = Torvoto.Infrastructure.IoC.Resolve<BrowseModeInfo>().Load(Model.BrowseMode, projectService.DeviceService, projectService.AddressLabelService);
            BrowseModeView.CanColumnHiddenAddress = false;
            BrowseModeView.CanIgnoreScrollBarHeight = false;

            // Activation makes the child the conductor's active item, so it follows this view
            // model's lifecycle.
            ActivateItem(BrowseModeView);

            // These subscriptions keep the flags and list fonts in sync; OnDeactivate removes them
            // when the view model closes.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.TitleFont.ChildChanged += TitleFont_ChildChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Handlers are removed only when the view model closes; a deactivation that does not
            // close keeps them attached.
            if (close)
            {
                Model.PropertyChanged -= Model_PropertyChanged;
                Model.TitleFont.ChildChanged -= TitleFont_ChildChanged;
            }
        }

        public override object GetView(object context = null)
        {
            // Ignores context and always returns the same cached view instance.
            return _view ?? (_view = new AlertAndEventNormalView());
        }

        #endregion

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AlertAndEventNormalInfo.AlarmCategoryProperty.Name)
            {
                IsBrowsingMethodVisibility = Model.AlarmCategory != default(AlarmCategory);
                IsConfirmAndRestoreColorEnabled = Model.AlarmCategory == AlarmCategory.Latest || Model.AlarmCategory == AlarmCategory.Statistics;
                IsHistoryShow = Model.AlarmCategory == AlarmCategory.Latest || Model.AlarmCategory == AlarmCategory.Statistics;
            }
            // When any of these properties changes and IsListFontSameAsTitle is on, every title
            // font is copied into the list font. Entries are paired by position, not by language
            // key.
            if (e.PropertyName == AlertAndEventNormalInfo.HistoryShowTitleProperty.Name ||
                e.PropertyName == AlertAndEventNormalInfo.LatestShowTitleProperty.Name ||
                e.PropertyName == AlertAndEventNormalInfo.MarqueeShowTitleProperty.Name ||
                e.PropertyName == AlertAndEventNormalInfo.IsListFontSameAsTitleProperty.Name)
            {
                if (Model.IsListFontSameAsTitle)
                {
                    for (int i = 0; i < Model.TitleFont.Count; i++)
                    {
                        CopyFontInfo(Model.TitleFont[i].Value, Model.ListFont[i].Value);
                    }
                }
            }
            else if (e.PropertyName == AlertAndEventNormalInfo.IsLanguageIndependentProperty.Name)
            {
                // Language-independent mode pins the display language to 1.
                if (Model.DisplayLanguage != 1)
                    Model.DisplayLanguage = 1;
            }
        }

        /// <summary>
        /// Reacts only to property changes inside a FontInfo of the title collection. Only the
        /// title font for the current DisplayLanguage is copied to the matching list font.
        /// </summary>
        private void TitleFont_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (Model.IsListFontSameAsTitle)
            {
                if (e.ChildObject is FontInfo && e.PropertyChangedArgs != null)
                {
                    CopyFontInfo(TitleFont, TableFont);
                }
            }
        }

        /// <summary>
        /// 将源字体设置复制到目标字体，并将目标字体颜色设为黑色
        /// </summary>
        private void CopyFontInfo(FontInfo srcFont, FontInfo dstFont)
        {
            FontInfo.Copy(srcFont, dstFont);
            dstFont.FontColor = "Black";
        }

        public FontInfo TableFont
        {
            get
            {
                // Linear search of ListFont by DisplayLanguage; returns null when no entry exists
                // for that language.
                foreach (var localizedTitleFontItem in Model.ListFont)
                {
                    if (localizedTitleFontItem.Key == Model.DisplayLanguage)
                        return localizedTitleFontItem.Value;
                }
                return null;
            }
        }

        public FontInfo TitleFont
        {
            get
            {
                // The same lookup as TableFont, applied to the title font collection.
                foreach (var localizedTitleFontItem in Model.TitleFont)
                {
                    if (localizedTitleFontItem.Key == Model.DisplayLanguage)
                        return localizedTitleFontItem.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Keeps at least one scrolling method switched on. If the touch-gesture toggle leaves both
        /// off, the scroll bar is turned back on.
        /// </summary>
        public void UseTouchGesture()
        {
            if (!Model.UseScrollBar && !Model.UseTouchGesture)
            {
                Model.UseScrollBar = true;
            }
        }

        /// <summary>
        /// The counterpart of UseTouchGesture: if both options end up off, touch gestures are
        /// switched back on.
        /// </summary>
        public void UseScrollBar()
        {
            if (!Model.UseTouchGesture && !Model.UseScrollBar)
            {
                Model.UseTouchGesture = true;
            }
        }

        private bool _isConfirmAndRestoreColorEnabled;

        public bool IsConfirmAndRestoreColorEnabled
        {
            get { return _isConfirmAndRestoreColorEnabled; }
            set
            {
                if (value == _isConfirmAndRestoreColorEnabled)
                    return;
                _isConfirmAndRestoreColorEnabled = value;
                NotifyOfPropertyChange(() => IsConfirmAndRestoreColorEnabled);
            }
        }

        #region 在线帮助

        public string HelpContextKey
        {
            // A fixed key that the online help uses to pick this settings page.
            get { return "AlarmAndEventView"; }
        }

        #endregion
        private bool _isHistoryShow;
        public bool IsHistoryShow
        {
            get { return _isHistoryShow; }
            // The setter is private, so only the constructor and Model_PropertyChanged change this
            // flag.
            private set
            {
                if (_isHistoryShow != value)
                {
                    _isHistoryShow = value;
                    NotifyOfPropertyChange(() => IsHistoryShow);
                }
            }
        }

        #region ILocator Members

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Peek reads the front frame without consuming it. A browse-mode frame is dequeued and
            // the rest of the context goes to the child; any other frame leaves the whole context
            // for the view.
            if (locatingContext.Peek<IdentityLocationFrame>() == AlertAndEventLocationTable.BrowseMode)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return BrowseModeView.Locate(locatingContext, token, errorCallback);
            }
            return _view.Locate(locatingContext, token, errorCallback);
        }

        #endregion
    }
}
