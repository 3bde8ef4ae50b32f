/*
 * Edits a text library in a dialog: each TextItemInfo in the model is wrapped in a
 * FakeTextItemInfo through a live ContinuousLinq projection, and that projection backs the WPF
 * collection view the dialog filters, sorts and selects from. Each text status keeps one language
 * text entry per configured language, and the class adds or prunes those entries when the view
 * loads and whenever the language configuration collection raises Add or Remove. The constructor
 * builds the projection, OnViewLoaded subscribes to language changes and fills language entries,
 * OnViewOpened starts watching for model edits, and OnViewClosed detaches both handlers. OK saves
 * the model and notifies the text library service only when an edit was seen, while Import saves
 * at once and closes the dialog itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Caliburn.Micro;
using Csla.Core;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Interop;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Commands;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Reversible;

namespace FenviDor.HMI
{
    public sealed class TextLibConfigViewModel : DialogScreenBase<TextLibConfigInfo>
    {
        /// <summary>
        /// Number of consecutive KeyClick calls with the same key as _lastKey; it picks which match
        /// gets selected and goes back to 1 when the key changes.
        /// </summary>
        private int _keyCount;

        /// <summary>
        /// Key from the previous KeyClick; it starts empty, so the first click is always treated as
        /// a new key.
        /// </summary>
        private string _lastKey;

        [NotNull]
        private readonly ReadOnlyContinuousCollection<ILanguageConfigItem> _languageConfigItems;

        [NotNull]
        private readonly ReadOnlyContinuousCollection<FakeTextItemInfo> _fakeTextItemInfos;

        /// <summary>
        /// Language selection read by RefreshDisplayLanguages; LanguageTypeDisplay replaces it when
        /// the selection dialog is accepted.
        /// </summary>
        [NotNull]
        private SelectedLanguageInfoCollection _selectedLanguageInfos;

        /// <summary>
        /// Set by the first child change after the view opens and cleared on close; OK raises the
        /// service's configuration-changed notification only when it is true.
        /// </summary>
        private bool _isChanged;

        private ReadOnlyContinuousCollection<LanguageItem> _displayLanguages;

        /// <summary>
        /// Languages the view displays, rebuilt by RefreshDisplayLanguages; the setter raises
        /// change notification only when a different collection instance is assigned.
        /// </summary>
        [NotNull]
        public ReadOnlyContinuousCollection<LanguageItem> DisplayLanguages
        {
            get { return _displayLanguages; }
            private set
            {
                if (value == _displayLanguages)
                {
                    return;
                }

                _displayLanguages = value;
                NotifyOfPropertyChange(() => DisplayLanguages);
            }
        }

        private string _searchValue;
        public string SearchValue
        {
            get { return _searchValue; }
            set
            {
                if (value == _searchValue)
                {
                    return;
                }

                _searchValue = value;
                NotifyOfPropertyChange(() => SearchValue);
            }
        }

        private FakeTextItemInfo _currentSelectedItemInfo;

        /// <summary>
        /// 获取或设置当前选中的文本项。
        /// </summary>
        [CanBeNull]
        public FakeTextItemInfo CurrentSelectedItemInfo
        {
            get { return _currentSelectedItemInfo; }
            set
            {
                // Notification is raised on every assignment, even when the same item is set
                // again.
                _currentSelectedItemInfo = value;

                NotifyOfPropertyChange(() => CurrentSelectedItemInfo);
            }
        }

        private bool _isSearchingByKeyClick;

        /// <summary>
        /// KeyClick sets this to true around its selection change and back to false afterwards,
        /// raising notification each time.
        /// </summary>
        public bool IsSearchingByKeyClick
        {
            get { return _isSearchingByKeyClick; }
            set
            {
                if (value == _isSearchingByKeyClick)
                {
                    return;
                }

                _isSearchingByKeyClick = value;

                NotifyOfPropertyChange(() => IsSearchingByKeyClick);
            }
        }

        /// <summary>
        /// Set by OK to the model item behind the current selection; left unchanged when nothing is
        /// selected.
        /// </summary>
        public TextItemInfo UserSelectedTextItemInfo { get; set; }

        /// <summary>
        /// Default view over the wrappers: Search sets its filter, SortByName its sort order, and
        /// KeyClick and Delete walk it in its filtered, sorted order.
        /// </summary>
        [NotNull]
        public ICollectionView TextItems { get; }

        /// <summary>
        /// When textItemInfo is given, its wrapper is found by Id and preselected; otherwise the
        /// selection starts empty. Current items are also added to the shared import/export list.
        /// </summary>
        public TextLibConfigViewModel([NotNull] TextLibConfigInfo model, [NotNull] ReadOnlyContinuousCollection<ILanguageConfigItem> languageConfigItems, [NotNull] SelectedLanguageInfoCollection selectedLanguageInfos, TextItemInfo textItemInfo = null)
            : base(model, true, true, true)
        {
            _lastKey = string.Empty;
            _searchValue = string.Empty;
            Model = model ?? throw new ArgumentNullException(nameof(model));
            _languageConfigItems = languageConfigItems ?? throw new ArgumentNullException(nameof(languageConfigItems));
            _selectedLanguageInfos = selectedLanguageInfos ?? throw new ArgumentNullException(nameof(selectedLanguageInfos));

            DefaultWindowSize = new Size(900, 600);

            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.TextLib.TextLib}");

            // The lambda reads isLoading when it runs, so wrappers made while Select builds its
            // first results see true and any made later for added items see false. Each wrapper
            // also gets the item's one-based position at wrapping time, e.g. the third item gets
            // 3.
            var isLoading = true;
            _fakeTextItemInfos = Model.TextItemInfos.Select(
                t => new FakeTextItemInfo(t, Model.TextItemInfos.IndexOf(t) + 1, isLoading)); //创建派生对象
            isLoading = false;

            if (_fakeTextItemInfos == null)
            {
                return;
            }
            TextItems = CollectionViewSource.GetDefaultView(_fakeTextItemInfos);
            CurrentSelectedItemInfo = _fakeTextItemInfos.FirstOrDefault(t => textItemInfo != null && t.TextItemInfo.Id == textItemInfo.Id);
            RefreshTempLibInfo();
        }

        /// <summary>
        /// Returns the culture of the configured language whose Id equals languageSn, falling back
        /// to LCID 1033 when no such language exists or its Culture is null.
        /// </summary>
        private System.Globalization.CultureInfo GetLanguageCultureInfo(int languageSn, IEnumerable<ILanguageConfigItem> languageConfigItems)
        {
            return languageConfigItems.FirstOrDefault(t => t.Id == languageSn)?.Culture ?? new System.Globalization.CultureInfo(1033);
        }

        protected override object CreateView()
        {
            return new TextLibConfigView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Subscribed here and removed in OnViewClosed, so language changes only adjust the
            // model while the view is loaded.
            _languageConfigItems.CollectionChanged += LanguageConfigItems_CollectionChanged;
            InitLanguageTextInfos();
            RefreshDisplayLanguages();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler unsubscribes itself after the first change; OnViewClosed removes it
            // again for the case where no change occurred.
            Model.ChildChanged += Model_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            _isChanged = false;
            _languageConfigItems.CollectionChanged -= LanguageConfigItems_CollectionChanged;
            Model.ChildChanged -= Model_ChildChanged;
        }

        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            _isChanged = true;
            Model.ChildChanged -= Model_ChildChanged;
        }

        /// <summary>
        /// A status with fewer entries than there are languages gets one entry per missing language
        /// Id and is then skipped; one with more loses entries whose LanguageSN is above the
        /// largest configured Id; an equal count is left alone even if the Ids differ. Example:
        /// languages 1, 2, 3 and a status holding 1, 2, 3, 4 loses 4, while a status holding 1 and
        /// 5 gains 2 and 3 and keeps 5.
        /// </summary>
        private void InitLanguageTextInfos()
        {
            // With no languages configured nothing is changed, and Max would throw on the empty
            // collection.
            if (_languageConfigItems.Count == 0)
            {
                return;
            }
            var maxLanguageSn = _languageConfigItems.Max(t => t.Id);
            foreach (var textStatusInfo in Model.TextItemInfos.SelectMany(textItemInfo => textItemInfo.TextStatusInfos))
            {
                // 添加缺少的语言文本项
                if (textStatusInfo.LanguageTextInfos.Count < _languageConfigItems.Count)
                {
                    foreach (var configItem in _languageConfigItems)
                    {
                        var item = configItem;
                        if (textStatusInfo.LanguageTextInfos.Where(t => t.LanguageSN == item.Id).Count() == 0)
                        {
                            textStatusInfo.LanguageTextInfos.AddNew().LanguageSN = configItem.Id;
                        }
                    }
                    continue;
                }

                // 删除多余语言项
                if (textStatusInfo.LanguageTextInfos.Count > _languageConfigItems.Count)
                {
                    var queryResult = textStatusInfo.LanguageTextInfos.Where(t => t.LanguageSN > maxLanguageSn);
                    textStatusInfo.LanguageTextInfos.RemoveAll(queryResult);
                }
            }
        }

        /// <summary>
        /// Appends a status whose SN is its zero-based position (the first status gets 0), with one
        /// new language entry per configured language.
        /// </summary>
        private void CreateTextStatusInfo(TextItemInfo item)
        {
            var textStatusInfo = item.TextStatusInfos.AddNew();
            textStatusInfo.SN = item.TextStatusInfos.Count - 1;
            foreach (var configItem in _languageConfigItems)
            {
                textStatusInfo.LanguageTextInfos.AddNew().LanguageSN = configItem.Id;
            }
        }

        /// <summary>
        /// Replace, Move and Reset actions are ignored.
        /// </summary>
        private void LanguageConfigItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                AddLanguageTextInfoByLanguageConfig();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                RemoveLanguageTextInfoByLanguageConfig();
            }
        }

        /// <summary>
        /// 添加语言时创建对应的语言文本项
        /// </summary>
        private void AddLanguageTextInfoByLanguageConfig()
        {
            foreach (var textStatusInfo in Model.TextItemInfos.SelectMany(textItemInfo => textItemInfo.TextStatusInfos))
            {
                foreach (var configItem in _languageConfigItems)
                {
                    var item = configItem;
                    if (textStatusInfo.LanguageTextInfos.Where(t => t.LanguageSN == item.Id).Count() == 0)
                    {
                        textStatusInfo.LanguageTextInfos.AddNew().LanguageSN = configItem.Id;
                    }
                }
            }
        }

        /// <summary>
        /// 删除语言时删除对应的语言文本项
        /// </summary>
        private void RemoveLanguageTextInfoByLanguageConfig()
        {
            // If no languages remain, entries are left as they are, since Max would throw on an
            // empty collection.
            if (_languageConfigItems.Count == 0)
            {
                return;
            }
            var maxLanguageSn = _languageConfigItems.Max(t => t.Id);
            foreach (var textStatusInfo in Model.TextItemInfos.SelectMany(textItemInfo => textItemInfo.TextStatusInfos))
            {
                var queryResult =
                    textStatusInfo.LanguageTextInfos.Where(t => t.LanguageSN > maxLanguageSn);
                textStatusInfo.LanguageTextInfos.RemoveAll(queryResult);
            }
        }

        /// <summary>
        /// Replaces the view's filter: an item stays visible when its name contains SearchValue
        /// (ordinal, case-sensitive) or is empty, so an empty SearchValue matches every non-null
        /// name.
        /// </summary>
        public void Search()
        {
            TextItems.Filter = item => ((FakeTextItemInfo) item).TextItemInfo.Name.Contains(SearchValue) || string.IsNullOrEmpty(((FakeTextItemInfo) item).TextItemInfo.Name);
        }

        /// <summary>
        /// Shows the language selection dialog; accepting takes the dialog model's selection,
        /// cancelling keeps the old one, and both paths refresh the display.
        /// </summary>
        public void LanguageTypeDisplay()
        {
            var wm = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            var vm = new SelectedLanguageViewModel();
            if (wm.ShowDialog(vm) == true)
            {
                _selectedLanguageInfos = vm.Model.SelectedLanguageInfos;
                DisplayAll();
            }
            else
            {
                DisplayAll();
            }
        }

        /// <summary>
        /// Rebuilds the display languages, then re-runs the view's filter and sort.
        /// </summary>
        public void DisplayAll()
        {
            RefreshDisplayLanguages();
            TextItems.Refresh();
        }

        /// <summary>
        /// Starts from the current project's valid languages with SN above zero, ordered by SN. All
        /// are shown when IsDisplayAll is set or the selection is empty. Otherwise, if the project
        /// has more valid languages than the selection has entries, only entries marked IsSelected
        /// are shown, with cultures looked up among the configured languages; if not, all are
        /// shown. Example: 4 valid languages and a selection of 2 entries with one selected shows 1
        /// language, while a selection of 4 entries shows all 4.
        /// </summary>
        private void RefreshDisplayLanguages()
        {
            var languageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos.OrderBy(t => t.SN).Where(t => t.SN > 0 && t.IsValid);
            var baseResults = languageInfos.Select(t => t as ILanguageConfigItem);
            if (Model.IsDisplayAll)
            {
                DisplayLanguages = baseResults.Select(t => new LanguageItem(t.Id, t.Culture));
            }
            else if (_selectedLanguageInfos.Count == 0)
            {
                DisplayLanguages = baseResults.Select(t => new LanguageItem(t.Id, t.Culture));
            }
            else
            {
                var temp = baseResults.Select(t => new LanguageItem(t.Id, t.Culture));
                DisplayLanguages = temp.Count > _selectedLanguageInfos.Count
                    ? _selectedLanguageInfos.Where(t => t.IsSelected).Select(t => new LanguageItem(t.LanguageSN, GetLanguageCultureInfo(t.LanguageSN, _languageConfigItems)))
                    : temp;
            }
        }

        /// <summary>
        /// Numbers every wrapper 1..n by PinyinName, including those the filter hides, then sorts
        /// the view on Order; items added afterwards are not numbered until SortByName runs again.
        /// </summary>
        public void SortByName()
        {
            var order = 0;
            foreach (var item in _fakeTextItemInfos.OrderBy(t => t.TextItemInfo.PinyinName))
            {
                order++;
                item.Order = order;
            }
            // DeferRefresh makes clearing and adding the sort description cause one refresh
            // instead of two.
            using (TextItems.DeferRefresh())
            {
                TextItems.SortDescriptions.Clear();
                TextItems.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// Jumps to a visible item whose PinyinName starts with key, ignoring case; pressing the
        /// same key again steps to the next match.
        /// </summary>
        public void KeyClick(string key)
        {
            IsSearchingByKeyClick = true;
            _keyCount = _lastKey != key ? 1 : ++_keyCount;
            _lastKey = key;
            SetCurrentSelectedItemByClickCount(GetKeywordList(key), _keyCount);
            IsSearchingByKeyClick = false;
        }

        /// <summary>
        /// Selects the match at position keyCount - 1, wrapping with modulo once the count reaches
        /// the number of matches. Example with 3 matches: counts 1, 2, 3 select positions 0, 1, 2,
        /// and count 4 gives (4 - 1) % 3 = 0, back to the first. No match clears the selection.
        /// </summary>
        private void SetCurrentSelectedItemByClickCount(IEnumerable<FakeTextItemInfo> keywordList, int keyCount)
        {
            var toArray = keywordList as FakeTextItemInfo[] ?? keywordList.ToArray();
            if (toArray.Length == 0)
            {
                CurrentSelectedItemInfo = null;
                return;
            }
            var index = toArray.Length;
            CurrentSelectedItemInfo = index > keyCount ? toArray[keyCount - 1] : toArray[(keyCount - 1) % index];
        }

        /// <summary>
        /// Enumerates the view, so hidden items are skipped and matches come in the view's current
        /// sort order; the query runs when SetCurrentSelectedItemByClickCount materializes it.
        /// </summary>
        private IEnumerable<FakeTextItemInfo> GetKeywordList(string key)
        {
            return TextItems.OfType<FakeTextItemInfo>()
                .Where(t => t.TextItemInfo.PinyinName.StartsWith(key, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Adds statuses at the end, or removes them from the end, until their count equals
        /// StatusCount. Example: StatusCount 3 with one status adds statuses with SN 1 and 2;
        /// StatusCount 1 with three statuses removes the last two.
        /// </summary>
        public void TextStatusCountChanged(FakeTextItemInfo fakeTextItemInfo)
        {
            if (fakeTextItemInfo.TextItemInfo.StatusCount > fakeTextItemInfo.TextItemInfo.TextStatusInfos.Count)
            {
                while (fakeTextItemInfo.TextItemInfo.StatusCount > fakeTextItemInfo.TextItemInfo.TextStatusInfos.Count)
                {
                    CreateTextStatusInfo(fakeTextItemInfo.TextItemInfo);
                }
            }
            else if (fakeTextItemInfo.TextItemInfo.StatusCount < fakeTextItemInfo.TextItemInfo.TextStatusInfos.Count)
            {
                while (fakeTextItemInfo.TextItemInfo.StatusCount < fakeTextItemInfo.TextItemInfo.TextStatusInfos.Count)
                {
                    fakeTextItemInfo.TextItemInfo.TextStatusInfos.RemoveAt(fakeTextItemInfo.TextItemInfo.TextStatusInfos.Count - 1);
                }
            }
        }

        /// <summary>
        /// Adds an item with a fresh Id and one status, then selects its wrapper; First relies on
        /// the live projection already holding that wrapper and throws if it does not.
        /// </summary>
        public void New()
        {
            var item = Model.TextItemInfos.AddNew();
            item.StatusCount = 1;
            item.Id = Guid.NewGuid();
            CreateTextStatusInfo(item);
            var tmp = _fakeTextItemInfos.First(t => t.TextItemInfo.Id == item.Id);
            CurrentSelectedItemInfo = tmp;
        }

        /// <summary>
        /// After confirmation, removes the selected item and moves the selection to the item before
        /// it, or to the new first item when the first was deleted.
        /// </summary>
        public void Delete()
        {
            if (CurrentSelectedItemInfo == null)
            {
                return; 
            }
            var deleteTextItemId = CurrentSelectedItemInfo.TextItemInfo.Id;
            var tempView = (ListCollectionView)TextItems;
            // The position is taken before removal. Deleting C from A, B, C gives 1 and selects B;
            // deleting A gives -1 and selects item 0, which by then is B.
            var index = GetDeletedItemIndex(tempView, deleteTextItemId);

            if (Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Confirm}"), ICSharpCode.Core.StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            // Removing the model item drops its wrapper from the projection, so tempView already
            // excludes it when the new selection is read.
            Model.TextItemInfos.Remove(CurrentSelectedItemInfo.TextItemInfo);
            CurrentSelectedItemInfo = tempView.Count == 0
                ? null
                : index <= 0 ? (FakeTextItemInfo)tempView.GetItemAt(0) : (FakeTextItemInfo)tempView.GetItemAt(index);
        }

        /// <summary>
        /// Counts the items before the match and subtracts one, giving -1 when the match is first;
        /// if no item has the Id, the result is the last index.
        /// </summary>
        private int GetDeletedItemIndex(ListCollectionView textItemsView, Guid guid)
        {
            var result = -1;
            foreach (var item in textItemsView.OfType<FakeTextItemInfo>())
            {
                if (item.TextItemInfo.Id != guid)
                {
                    result++;
                }
                else
                {
                    break;
                }
            }
            return result;
        }

        public override void OK()
        {
            Model.Save();
            if (CurrentSelectedItemInfo != null)
            {
                UserSelectedTextItemInfo = CurrentSelectedItemInfo.TextItemInfo;
            }
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject != null)
            {
                // Only edits seen since the view opened trigger the configuration-changed
                // notification.
                if (_isChanged)
                {
                    ((TextLibraryServiceImpl)hmiProject.Services.TextLibraryService).OnConfigurationsChanged();
                }
            }
            TryClose(true);
        }

        protected override void OnWindowSourceInitialized(object sender, EventArgs empty)
        {
            // Disables the window's minimize button through its native handle.
            var helper = new NativeWindowHelper(sender as System.Windows.Window);
            helper.DisableMinimizeButton();
        }
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Allows grip resizing and turns off content-based sizing, so the window keeps an
            // explicit size.
            base.OnWindowLoaded(sender, e);
            (sender as System.Windows.Window).ResizeMode = ResizeMode.CanResizeWithGrip;
            (sender as System.Windows.Window).SizeToContent = SizeToContent.Manual;
        }

        public string HelpContextKey => "TextLibConfig";

        /// <summary>
        /// After confirmation, removes items one at a time from the front behind a wait dialog
        /// whose progress is deletedCount / count, e.g. the 5th of 20 removals reports 0.25. An
        /// empty library never enters the loop, so the division by zero never happens.
        /// </summary>
        public void DeleteAll()
        {
            if (Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_ClearAll_Hint}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var deletedCount = 0;
                var count = Model.TextItemInfos.Count;
                using (var dialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Deleting}"), false, false))
                {
                    using (var monitor = dialog.CreateSubTask(1.0))
                    {
                        // DisableReferencedTrigger stays set for the whole bulk removal and is
                        // cleared afterwards.
                        Model.TextItemInfos.DisableReferencedTrigger = true;
                        while (Model.TextItemInfos.Any())
                        {
                            deletedCount++;
                            Model.TextItemInfos.RemoveAt(0, false);
                            monitor.Progress = deletedCount / (double)count;
                        }
                        Model.TextItemInfos.DisableReferencedTrigger = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds current items to the shared import/export list before exporting them.
        /// </summary>
        public void Export()
        {
            RefreshTempLibInfo();
            new ImportExport.TextLibImportExport().Export(Model.TextItemInfos);
        }

        /// <summary>
        /// Runs under Transaction.SuppressRecording, so the import's changes are not recorded in a
        /// Reversible transaction. A null result from the importer ends without changes; otherwise
        /// the items are merged, the model is saved and the dialog closes with true without waiting
        /// for OK.
        /// </summary>
        public void Import()
        {
            using (Transaction.SuppressRecording)
            {
                RefreshTempLibInfo();
                var textItemInfoCollections = new ImportExport.TextLibImportExport().Import(Model.TextItemInfos.ToList(), out var nameUsed);
                if (textItemInfoCollections == null)
                {
                    return;
                }

                using (var dialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
                {
                    if (nameUsed.Count > 0)
                    {
                        // Each name in nameUsed must match an item in both the model and the
                        // imported list, since First throws otherwise.
                        foreach (var name in nameUsed)
                        {
                            // An imported entry whose name matches an existing one (exactly, as the
                            // import lists it) takes over that entry's Id, and the old entry is removed. The
                            // imported copy then passes the Id check below and is added, so the
                            // item is replaced in place of a duplicate being created.
                            var oldItem = Model.TextItemInfos.First(t => t.Name == name);
                            textItemInfoCollections.First(p => p.Name == oldItem.Name).Id = oldItem.Id;
                            Model.TextItemInfos.Remove(oldItem, false);
                        }
                    }

                    // Adding the items takes 90% of the wait dialog's progress and saving takes
                    // the remaining 10%.
                    using (var monitor = dialog.CreateSubTask(0.9))
                    {
                        var deletedCount = 0;
                        Model.TextItemInfos.DisableReferencedTrigger = true;
                        foreach (var textItemInfo in textItemInfoCollections)
                        {
                            deletedCount++;
                            // Imported items whose Id matches an item still in the model are
                            // skipped, so no item is added twice.
                            if (Model.TextItemInfos.FirstOrDefault(p => p.Id == textItemInfo.Id) == null)
                            {
                                Model.TextItemInfos.Add(textItemInfo.Clone(), false);
                            }
                            monitor.Progress = deletedCount / (double)textItemInfoCollections.Count;
                        }
                        Model.TextItemInfos.DisableReferencedTrigger = false;
                    }

                    using (var monitor = dialog.CreateSubTask(0.1))
                    {
                        Model.Save();
                        monitor.Progress = 1.0;
                    }
                }
                TryClose(true);
                FenviDor.Services.Fs.MessageService.ShowMessage(StringParser.Parse("${res:SaveSuccessful}"));
            }
        }

        /// <summary>
        /// Adds each model item to the shared static textLibIdList unless it is already there;
        /// nothing is removed, so the list keeps items from earlier calls, including ones deleted
        /// since.
        /// </summary>
        private void RefreshTempLibInfo() 
        {
            foreach (var textItemInfo in Model.TextItemInfos)
            {
                if (!ImportExport.TextLibImportExport.textLibIdList.Contains(textItemInfo))
                {
                    ImportExport.TextLibImportExport.textLibIdList.Add(textItemInfo);
                }
            }
        }
    }
}
