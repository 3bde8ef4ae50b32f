/*
 * Edits string tables, which are named tables whose rows pair an integer string ID with one text
 * per language, and saves them to the database. A table's contents are read through StringTableDAL
 * into two static per-table caches, one for row objects and one for their texts. GetFromCache
 * points the TempDir fields at the selected table's cache entries, so edits made through the page
 * reach the cache itself. Paging copies up to 100 entries from either the TempDir maps or the
 * search maps into Model.StringTableInfos and attaches each row's texts only when its page is
 * first shown. OK validates every cached table, reloads the stored state into the SD maps, diffs
 * against it, and writes inserts, deletes and text updates. Import and Export move tables to and
 * from Excel sheets through NPOI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using ICSharpCode.Core;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StringTableInfoCollection = FenviDor.HMI.StringTableInfoCollection;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;
using IoC = Torvoto.Infrastructure.IoC;
using FileName = ICSharpCode.Core.FileName;

// ReSharper disable once CheckNamespace
namespace FenviDor.HMI
{
    public sealed class StringTableConfigViewModel : DialogScreenBase<StringTableConfigInfo>
    {
        /// <summary>
        /// Row objects of the selected table, keyed by string ID as loaded. GetFromCache assigns
        /// the cached dictionary itself here rather than a copy, so New, Paste, Delete and
        /// DeleteAll change StringTableDataCollection directly. A row's StringID can later be
        /// edited while its key stays the same.
        /// </summary>
        Dictionary<int, StringTableInfo> StringTableInfosTempDir = new Dictionary<int, StringTableInfo>();
        /// <summary>
        /// Texts per row of the selected table, keyed like StringTableInfosTempDir. A row's texts
        /// are added to its LanguageTextInfos only when a page containing that row is loaded.
        /// </summary>
        Dictionary<int, List<LanguageTextInfo>> LanguageTextInfosTempDir = new Dictionary<int, List<LanguageTextInfo>>();

        /// <summary>
        /// Stored state, rebuilt by GetSqlStringContentAllData just before OK writes and keyed by
        /// table name, then string ID. OK compares the edited caches against it to decide what to
        /// insert, delete or update.
        /// </summary>
        readonly Dictionary<string, Dictionary<int, StringTableInfo>> StringTableDataCollectionSD = new Dictionary<string, Dictionary<int, StringTableInfo>>();
        readonly Dictionary<string, Dictionary<int, List<LanguageTextInfo>>> LanguageTextDataCollectionSD = new Dictionary<string, Dictionary<int, List<LanguageTextInfo>>>();
        /// <summary>
        /// Clone made by Copy. Paste clones it again, so one copy can be pasted any number of
        /// times.
        /// </summary>
        private StringTableInfo CopiedStringTableInfo;
        /// <summary>
        /// Static and so shared by all instances, but the constructor replaces both with empty
        /// dictionaries when a dialog is created. Tables enter the cache lazily when they are
        /// selected, and OK saves only the tables found here.
        /// </summary>
        static Dictionary<string, Dictionary<int, StringTableInfo>> StringTableDataCollection;
        static Dictionary<string, Dictionary<int, List<LanguageTextInfo>>> LanguageTextDataCollection;

        /// <summary>
        /// Matches of the last search in the selected table, filled by SearchTxt and enumerated by
        /// LoadSearchData to build result pages. Each key also has an entry in
        /// LanguageTextInfosSearch.
        /// </summary>
        readonly Dictionary<int, StringTableInfo> StringTableInfosSearch = new Dictionary<int, StringTableInfo>();
        readonly Dictionary<int, List<LanguageTextInfo>> LanguageTextInfosSearch = new Dictionary<int, List<LanguageTextInfo>>();

        /// <summary>
        /// Rows per page, used for both the table view and the search results. New uses 99 as its
        /// full-page threshold.
        /// </summary>
        private const int ItemCountInPage = 100;
        /// <summary>
        /// Set by ResetPageCount or ResetPageCountSearch. Both count an empty source as one item,
        /// so after either runs the value is at least 1.
        /// </summary>
        private int totalPageCount = 0;
        private string _selectedTableName;
        /// <summary>
        /// True while a non-empty search is applied. Paging then reads the search maps instead of
        /// TempDir, and AddButtonEnable is false.
        /// </summary>
        private bool isClickSearch;

        /// <summary>
        /// StringTable table name selected
        /// </summary>
        public string SelectedTableName
        {
            get { return _selectedTableName; }
            set
            {
                // Reassigning the current name returns at once, so the page, the search and the
                // selection are left untouched.
                if (_selectedTableName != value)
                {
                    PerfLog.StartPerfLog("SelectedTableName");
                    _selectedTableName = value;
                    PerfLog.StartPerfLog("GetFromCache");
                    // Clears the search flag, text and results before loading, so the new table
                    // opens in plain table mode.
                    ResetSearchRes();
                    // GetFromCache sets page 1, switches TempDir to the new table's cache and
                    // replaces Model with a fresh instance named after it. Its page reset reloads
                    // the page before that switch, which is why the page is loaded again just
                    // below.
                    GetFromCache(value);

                    if (isClickSearch)
                    {
                        LoadSearchData();
                    }
                    else
                    {
                        // Fills the fresh Model with the rows of the current page from the new
                        // table's TempDir.
                        LoadStringTextItemList(value);
                    }
                    PerfLog.EndPerfLog("GetFromCache");

                    //fillEmptyTable
                    FillEmptyTable();

                    if (Model != null)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Reruns the duplicate-ID check over the whole cached table, so
                            // ErrorMessage and the buttons reflect the newly selected table.
                            if (StringTableDataCollection.ContainsKey(value))
                            {
                                CheckData(StringTableDataCollection[value]);
                            }
                        }

                        // Without a SelectId the first row of the page is selected. Otherwise the
                        // row with that ID on the current page is chosen, and the first row is the
                        // fallback when that ID is not on this page.
                        if (string.IsNullOrEmpty(SelectId))
                        {
                            SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault();
                        }
                        else
                        {
                            SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault(x => x.StringID == Convert.ToUInt32(SelectId));
                            if (SelectedStringTableInfo == null)
                            {
                                SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault();
                            }
                        }
                    }

                    // Several button states depend on Model, ErrorMessage and the selection, all
                    // of which may have changed above.
                    NotifyOfPropertyChange(() => SelectedTableName);
                    NotifyOfPropertyChange(() => AddButtonEnable);
                    NotifyOfPropertyChange(() => IsSelectedItem);
                    NotifyOfPropertyChange(() => PasteButtonEnable);
                    NotifyOfPropertyChange(() => SelectedStringTableInfo);
                    PerfLog.EndPerfLog("SelectedTableName");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is select mode.
        /// </summary>
        /// <value><c>true</c> if this instance is select mode; otherwise, <c>false</c>.</value>
        public bool IsSelectMode { get; }

        /// <summary>
        /// Gets the table name list.
        /// </summary>
        /// <value>The table name list.</value>
        public ObservableCollection<string> TableNameList { get; }

        /// <summary>
        /// Gets or sets the select id.
        /// </summary>
        /// <value>The select id.</value>
        public string SelectId { get; set; }

        /// <summary>
        /// 启动字符串配置界面时是否打开管理窗口
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// Languages shown as grid columns, set by RefreshDisplayLanguages.
        /// FillEmptyStringTableInfo reads it to decide which blank texts a row needs.
        /// </summary>
        private ReadOnlyContinuousCollection<LanguageItem> _displayLanguages;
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

        private StringTableInfo _selectedStringTableInfo;
        public StringTableInfo SelectedStringTableInfo
        {
            get { return _selectedStringTableInfo; }
            set
            {
                // Selection changes are dropped while ValueIsNull is true. StringIDChanged sets
                // that flag when an ID cell is emptied and clears it once the cell has a value
                // again.
                if (ValueIsNull == false)
                {
                    _selectedStringTableInfo = value;
                    if (Model != null)
                    {
                        // A selection change can follow an edit of a string ID, so the duplicate
                        // check runs again over the selected table's cache.
                        if (!string.IsNullOrEmpty(SelectedTableName))
                        {
                            if (StringTableDataCollection.ContainsKey(SelectedTableName))
                            {
                                CheckData(StringTableDataCollection[SelectedTableName]);
                            }
                        }
                    }
                    NotifyOfPropertyChange(() => SelectedStringTableInfo);
                    NotifyOfPropertyChange(() => IsSelectedItem);
                }
            }
        }

        public bool AddButtonEnable
        {
            // Adding is blocked during a search, while a validation error is shown, and when no
            // table exists yet.
            get { return Model != null && Model.StringTableInfos != null && string.IsNullOrEmpty(ErrorMessage) && isClickSearch == false && TableNameList.Count > 0; }
        }

        public bool IsSelectedItem
        {
            // Row-level commands need a selected row and no pending validation error.
            get { return SelectedStringTableInfo != null && string.IsNullOrEmpty(ErrorMessage); }
        }

        public bool PasteButtonEnable
        {
            // Paste is possible only after Copy has stored a row and while no validation error is
            // shown.
            get { return CopiedStringTableInfo != null && string.IsNullOrEmpty(ErrorMessage); }
        }

        /// <summary>
        /// Backing field, which Delete reads directly so it can reassign the current page without
        /// going through the getter.
        /// </summary>
        private int _currentPageIndex;
        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            set
            {
                // No equality check here, so assigning the current page again reloads it. Delete
                // and DeleteTable rely on that to refresh the shown rows.
                _currentPageIndex = value;
                if (isClickSearch)
                {
                    LoadSearchData();
                }
                else
                {
                    LoadStringTextItemList(SelectedTableName);
                }
                // Mirrors the page number into the go-to text box.
                GoToPageIndex = value.ToString();

                NotifyOfPropertyChange(() => GoToPageIndex);
                NotifyOfPropertyChange(() => IsFirstPageEnabled);
                NotifyOfPropertyChange(() => IsPreviousPageEnabled);
                NotifyOfPropertyChange(() => IsNextPageEnabled);
                NotifyOfPropertyChange(() => IsLastPageEnabled);
            }
        }

        private string _goToPageIndex;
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

        /// <summary>
        /// Jumps to the typed page number. With 3 pages, "2" goes to page 2, while "7", "0" and
        /// non-numbers go to page 1. Typing the current page causes no reload.
        /// </summary>
        public void GoToPage()
        {
            int goToIndex = 0;
            var result = int.TryParse(GoToPageIndex, out goToIndex);
            if (result == false)
            {
                CurrentPageIndex = 1;
            }
            else
            {
                if (goToIndex > 0 && goToIndex <= totalPageCount)
                {
                    if (goToIndex != CurrentPageIndex)
                    {
                        CurrentPageIndex = goToIndex;
                    }
                }
                else
                {
                    CurrentPageIndex = 1;
                }
            }
        }

        public string TotalPageText
        {
            // The localized format string receives the page count as its argument.
            get { return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemViewModel_TotalPage}"), totalPageCount); }
        }

        public bool IsFirstPageEnabled
        {
            // Same condition as IsPreviousPageEnabled: a previous page exists only above page 1.
            get { return totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        public void FirstPage()
        {
            CurrentPageIndex = 1;
        }

        public bool IsPreviousPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex > 1; }
        }

        /// <summary>
        /// Moves back one page through the setter. The matching button is enabled only above page
        /// 1, and the clamp keeps the index from going below 1.
        /// </summary>
        public void PrevoiusPage()
        {
            --CurrentPageIndex;
            if (CurrentPageIndex < 1)
            {
                CurrentPageIndex = 1;
            }
        }

        public bool IsNextPageEnabled
        {
            // Same condition as IsLastPageEnabled: a later page exists only below totalPageCount.
            get { return totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        /// <summary>
        /// Moves forward one page and clamps to totalPageCount. The button is enabled only while a
        /// later page exists.
        /// </summary>
        public void NextPage()
        {
            ++CurrentPageIndex;
            if (CurrentPageIndex > totalPageCount)
            {
                CurrentPageIndex = totalPageCount;
            }
        }

        public bool IsLastPageEnabled
        {
            get { return totalPageCount > 0 && CurrentPageIndex < totalPageCount; }
        }

        public void LastPage()
        {
            CurrentPageIndex = totalPageCount;
        }

        /// <summary>
        /// Ceiling division of the selected table's row count by the page size. For example, 250
        /// rows give 250 / 100 = 2 with remainder 50, so 3 pages, and 200 rows give exactly 2. An
        /// empty table or an empty name is counted as one row and yields 1 page. Only the name's
        /// emptiness is checked, and the count always comes from TempDir.
        /// </summary>
        private void ResetPageCount(string tableName)
        {
            int dataCount = 1;
            if (StringTableInfosTempDir.Count <= 0 || string.IsNullOrEmpty(tableName))
            {
                dataCount = 1;
            }
            else
            {
                dataCount = StringTableInfosTempDir.Count;
            }

            totalPageCount = 0;
            if (dataCount > 0)
            {
                // Adds one page for a partly filled last page.
                totalPageCount = dataCount % ItemCountInPage == 0 ? dataCount / ItemCountInPage : dataCount / ItemCountInPage + 1;
            }

            // The page text and all four navigation buttons depend on totalPageCount.
            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
        }

        /// <summary>
        /// Search box text. ResetSearchRes sets it back to empty when another table is selected.
        /// </summary>
        private string _stringSearchTxt = string.Empty;

        /// <summary>
        /// 搜索框输入的文字
        /// </summary>
        public string StringSearchTxt
        {
            get { return _stringSearchTxt; }
            set
            {
                if (value == _stringSearchTxt)
                {
                    return;
                }
                _stringSearchTxt = value;
                NotifyOfPropertyChange(() => StringSearchTxt);
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public void SearchTxt()
        {
            // Results are rebuilt from scratch on every search.
            StringTableInfosSearch.Clear();
            LanguageTextInfosSearch.Clear();

            // An empty search ends search mode, and page 1 of the table is reloaded from TempDir
            // because isClickSearch is already false.
            if (string.IsNullOrEmpty(StringSearchTxt))
            {
                isClickSearch = false;
                CurrentPageIndex = 1;
                EnableNotifyPropertyChanged();
                return;
            }
            else
            {
                isClickSearch = true;
            }

            // Nothing is cached yet, so the search leaves the results empty while search mode
            // stays on.
            if (StringTableDataCollection == null || StringTableDataCollection.Count <= 0)
            {
                EnableNotifyPropertyChanged();
                return;
            }

            // The indexer needs the selected table to be cached, which GetFromCache does when the
            // content query returns a table.
            var stringTableInfoDataCollection = StringTableDataCollection[SelectedTableName];//获取的是缓存中的数据

            if (LanguageTextDataCollection == null || LanguageTextDataCollection.Count <= 0)
            {
                EnableNotifyPropertyChanged();
                return;
            }

            // First pass checks texts already attached to row objects, which covers rows whose
            // page has been shown and rows added by New or Paste. Contains on strings is an
            // ordinal, case-sensitive match.
            foreach (var stringTableInfoItem in stringTableInfoDataCollection)
            {
                if (stringTableInfoItem.Value.LanguageTextInfos.Count > 0)
                {
                    // The row's texts are copied into a new list, and that list is stored as the
                    // row's search texts.
                    List<LanguageTextInfo> ltList = new List<LanguageTextInfo>();
                    foreach (var ltItem in stringTableInfoItem.Value.LanguageTextInfos)
                    {
                        ltList.Add(ltItem);
                    }

                    var tempLt = ltList.Find(p => p.LanguageText.Contains(StringSearchTxt));
                    if (tempLt != null)
                    {
                        if (stringTableInfoDataCollection.ContainsKey(stringTableInfoItem.Key))
                        {
                            if (!StringTableInfosSearch.ContainsKey(stringTableInfoItem.Key))
                            {
                                StringTableInfosSearch.Add(stringTableInfoItem.Key, stringTableInfoDataCollection[stringTableInfoItem.Key]);
                            }

                            if (!LanguageTextInfosSearch.ContainsKey(stringTableInfoItem.Key))
                            {
                                LanguageTextInfosSearch.Add(stringTableInfoItem.Key, ltList);
                            }
                        }
                    }
                }
            }

            // Second pass checks texts as loaded from the database, which also covers rows whose
            // page was never shown. Rows already found by the first pass are not added twice,
            // because both maps are checked first.
            foreach (var ltItem in LanguageTextDataCollection[SelectedTableName])//列SqlData数据池
            {
                var lt = ltItem.Value.Find(p => p.LanguageText.Contains(StringSearchTxt));
                if (lt != null)
                {
                    if (stringTableInfoDataCollection.ContainsKey(ltItem.Key))
                    {
                        if (!StringTableInfosSearch.ContainsKey(ltItem.Key))
                        {
                            StringTableInfosSearch.Add(ltItem.Key, stringTableInfoDataCollection[ltItem.Key]);
                        }

                        if (!LanguageTextInfosSearch.ContainsKey(ltItem.Key))
                        {
                            LanguageTextInfosSearch.Add(ltItem.Key, ltItem.Value);
                        }
                    }
                }
            }
            // With isClickSearch now true, setting page 1 fills the grid from the search results.
            CurrentPageIndex = 1;
            EnableNotifyPropertyChanged();
        }

        /// <summary>
        /// 搜索后的重设总页数
        /// </summary>
        private void ResetPageCountSearch()
        {
            // Same ceiling rule as ResetPageCount but over the search results. For example, 101
            // matches give 2 pages, and no matches still give 1.
            totalPageCount = 0;
            int dataCount = 1;
            if (StringTableInfosSearch.Count <= 0)
            {
                dataCount = 1;
            }
            else
            {
                dataCount = StringTableInfosSearch.Count;
            }
            if (dataCount > 0)
            {
                totalPageCount = dataCount % ItemCountInPage == 0 ? dataCount / ItemCountInPage : dataCount / ItemCountInPage + 1;
            }
            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
        }

        /// <summary>
        /// 搜索后的数据填充
        /// </summary>
        private void LoadSearchData()
        {
            // The grid is rebuilt from the search results of the current page.
            Model.StringTableInfos.Clear();
            ResetPageCountSearch();

            // Index of the first entry on the page. Page 3 starts at 200 and takes entries 200 to
            // 299, as far as they exist.
            int record = (CurrentPageIndex - 1) * ItemCountInPage;
            List<KeyValuePair<int, StringTableInfo>> _itr = StringTableInfosSearch.ToList();
            for (int i = record; i < record + ItemCountInPage; i++)
            {
                if (i < _itr.Count())
                {
                    StringTableInfo item = _itr[i].Value;
                    // Texts are attached only once. A row that already has texts keeps them and is
                    // not given a second set.
                    if (item.LanguageTextInfos.Count <= 0)
                    {
                        // SearchTxt always adds a key to both search maps together, so this lookup
                        // finds an entry.
                        item.LanguageTextInfos.AddRange(LanguageTextInfosSearch[_itr[i].Key]);
                    }
                    Model.StringTableInfos.Add(item);
                }
            }
        }

        /// <summary>
        /// Leaves search mode, clears the box and drops the previous results, so the next page load
        /// reads TempDir.
        /// </summary>
        private void ResetSearchRes()
        {
            isClickSearch = false;
            StringSearchTxt = string.Empty;
            StringTableInfosSearch.Clear();
            LanguageTextInfosSearch.Clear();
        }

        /// <summary>
        /// Fills Model with one page of the selected table. An empty table name leaves Model
        /// unchanged.
        /// </summary>
        private void LoadStringTextItemList(string tableName)
        {
            if (!string.IsNullOrEmpty(tableName))
            {
                if (Model == null)
                {
                    Model = StringTableConfigInfo.CreateAsChild();
                }
                Model.StringTableInfos.Clear();
                // Page count is recomputed from TempDir before slicing, so the navigation buttons
                // match the rows being shown.
                ResetPageCount(tableName);
                // First entry index of the page. For example, page 2 shows entries 100 to 199 of
                // TempDir in its enumeration order.
                int record = (CurrentPageIndex - 1) * ItemCountInPage;

                List<KeyValuePair<int, StringTableInfo>> _itr = StringTableInfosTempDir.ToList();
                for (int i = record; i < record + ItemCountInPage; i++)
                {
                    if (i < _itr.Count())
                    {
                        StringTableInfo item = _itr[i].Value;
                        // Texts loaded from the database are added to a row the first time its
                        // page is shown. Rows that already carry texts skip this step.
                        if (item.LanguageTextInfos.Count <= 0)
                        {
                            // Rows loaded from the database have an entry in this map under the
                            // same key.
                            item.LanguageTextInfos.AddRange(LanguageTextInfosTempDir[_itr[i].Key]);
                        }

                        Model.StringTableInfos.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the page count from whichever source is active and refreshes the buttons
        /// after rows are added or removed.
        /// </summary>
        private void ModelStringInfo_CollectionChanged()
        {
            if (isClickSearch)
            {
                ResetPageCountSearch();
            }
            else
            {
                ResetPageCount(SelectedTableName);
            }

            EnableNotifyPropertyChanged();
        }

        /// <summary>
        /// Raises change notifications for the grid rows and for the three button states that
        /// depend on the row set and the selection.
        /// </summary>
        private void EnableNotifyPropertyChanged()
        {
            NotifyOfPropertyChange(() => Model.StringTableInfos);
            NotifyOfPropertyChange(() => IsSelectedItem);
            NotifyOfPropertyChange(() => PasteButtonEnable);
            NotifyOfPropertyChange(() => AddButtonEnable);
        }

        public override bool CanOK
        {
            // The dialog cannot be confirmed while a validation message is shown.
            get { return string.IsNullOrEmpty(ErrorMessage); }
        }

        string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // A non-empty message gets a "* " prefix, so "ID 5 exists" becomes "* ID 5
                // exists". The setter raises no notification itself, so CheckData and
                // StringIDChanged raise it after setting the message.
                _errorMessage = string.IsNullOrEmpty(value) ? value : "* " + value;
            }
        }

        public StringTableConfigViewModel(bool isSelectMode)
        {
            DefaultWindowSize = new Size(900, 600); // 将界面调整到900・600
            DisplayName = StringParser.Parse("${res:FenviDor.Project.StringTableNodeName}");
            // Replacing the static caches here discards anything cached by an earlier instance of
            // the dialog.
            StringTableDataCollection = new Dictionary<string, Dictionary<int, StringTableInfo>>();
            LanguageTextDataCollection = new Dictionary<string, Dictionary<int, List<LanguageTextInfo>>>();
            TableNameList = new ObservableCollection<string>();
            IsSelectMode = isSelectMode;
            // No table is selected yet at this point, so LoadStringTextItemList ignores the empty
            // name and nothing is loaded.
            CurrentPageIndex = 1;
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns>The view.</returns>
        protected override object CreateView()
        {
            return new StringTableConfigView();
        }

        /// <summary>
        /// Called when [view loaded].
        /// </summary>
        /// <param name="view">The view.</param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // True when no entry in the project's selected-language list has SN -1, which includes
            // an empty list. A selected entry with SN -1 is then added, so the project list holds
            // at most one such entry after the first load.
            var value = FsProjectService.CurrentProject.TextLib.SelectedLanguageInfos.All(p => p.LanguageSN != -1);
            if (value)
            {
                // 加入“默认”作为第一行
                SelectedLanguageInfo languageInfo = SelectedLanguageInfo.CreateAsChild(-1);
                languageInfo.IsSelected = true;
                FsProjectService.CurrentProject.TextLib.SelectedLanguageInfos.Add(languageInfo);
            }

            var selectedLanguageInfos = FsProjectService.CurrentProject.TextLib.SelectedLanguageInfos.Where(l => l.IsSelected == true);
            // Display languages must be set before LoadTableNameList selects a table, because that
            // selection runs FillEmptyTable, which reads DisplayLanguages.
            RefreshDisplayLanguages(selectedLanguageInfos);

            LoadTableNameList();

            // When IsOpen is false the first row is selected. Otherwise the row matching SelectId
            // is preferred, with the first row as the fallback when it is not on the page.
            if (Model != null)
            {
                if (IsOpen == false)
                {
                    SetDefaultSelectedStringTableInfo(false);
                }
                else
                {
                    if (string.IsNullOrEmpty(SelectId))
                    {
                        SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault();
                    }
                    else
                    {
                        SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault(x => x.StringID == Convert.ToUInt32(SelectId));
                        if (SelectedStringTableInfo == null)
                        {
                            SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the table.
        /// </summary>
        public void CreateTable()
        {
            // The creation dialog is given TableNameList itself. After a confirmed result, the
            // list's last element is taken as the new table's name and inserted into the database.
            var windowManager = IoC.Resolve<IWindowManager>();
            var stringTableCreationViewModel = IoC.Resolve<StringTableCreationViewModel>();
            stringTableCreationViewModel.TableNameList = TableNameList;
            var result = windowManager.ShowDialog(stringTableCreationViewModel);
            if (result == true)
            {
                var newTableName = TableNameList.Last();
                if (StringTableDAL.InsertStringTableInfo(newTableName))
                {
                    NotifyOfPropertyChange(() => TableNameList);
                    // Selecting the new table caches and loads it through the SelectedTableName
                    // setter.
                    SelectedTableName = newTableName;
                }
            }
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        public void DeleteTable()
        {
            // The name is captured first because the selection changes below once the table is
            // removed.
            var currentTableName = SelectedTableName;
            if (string.IsNullOrEmpty(currentTableName))
            {
                return;
            }

            var value = MessageService.Show(string.Format(StringParser.Parse("${res:StringTable.DeleteTableHint}"), currentTableName), StringParser.Parse("${res:StringTable.DeleteTableName}"), MessageBoxButton.YesNo);
            if (value == MessageBoxResult.Yes)
            {
                // The list and caches change only when the database delete reports success.
                bool result = StringTableDAL.DeleteStringTableInfo(currentTableName);
                if (result == true)
                {
                    TableNameList.Remove(currentTableName);
                    NotifyOfPropertyChange(() => TableNameList);

                    // Dropping the cached contents keeps OK from iterating and saving the deleted
                    // table.
                    if (StringTableDataCollection.ContainsKey(currentTableName))
                    {
                        StringTableDataCollection.Remove(currentTableName);
                    }
                    if (LanguageTextDataCollection.ContainsKey(currentTableName))
                    {
                        LanguageTextDataCollection.Remove(currentTableName);
                    }

                    // The page is reset before another table is selected. With tables remaining,
                    // the first one is loaded.
                    CurrentPageIndex = 1;
                    if (TableNameList.Count > 0)
                    {
                        SelectedTableName = TableNameList.First();
                    }
                    // Recomputes paging and the buttons, which matters when no table remains to be
                    // selected.
                    ModelStringInfo_CollectionChanged();
                }
            }
        }

        /// <summary>
        /// Languages the type display.
        /// </summary>
        public void LanguageTypeDisplay()
        {
            // Opens the language chooser and, after confirmation, shows the chosen languages as
            // columns.
            var windowManager = IoC.Resolve<IWindowManager>();
            var vm = new SelectedLanguageViewModel();
            var result = windowManager.ShowDialog(vm);
            if (result == true)
            {
                var selectedLanguageInfos = vm.Model.SelectedLanguageInfos.Where(l => l.IsSelected == true);
                RefreshDisplayLanguages(selectedLanguageInfos);
                // Newly shown languages get blank texts on the rows of the current page.
                FillEmptyTable();
            }
        }

        /// <summary>
        /// Imports this instance.
        /// </summary>
        public void Import()
        {
            // Several files can be chosen. Each file becomes one table named after its file name
            // without the extension.
            OpenFileDialog dialog = FileDialogHelper.OpenFileDialog("*.xls", "excel files|*.xls;*.xlsx");
            dialog.Multiselect = true;
            var result = dialog.ShowDialog();
            if (result != true || !dialog.FileNames.Any())
            {
                return;
            }

            string importMsg = string.Empty;
            string selectedImportFileName = null;
            dialog.FileNames.ForEach(importFileName =>
            {
                // 字符串表导入，如果表名已存在，则导入覆盖
                var tableName = new FileName(importFileName).GetFileNameWithoutExtension();
                bool isDoExist = StringTableDAL.IsStringTableExist(tableName);
                // An existing table with the same name is deleted from the database and the cache
                // after a Yes, and is then imported again. A No records a message, and return
                // leaves only this file's lambda, so the next file is still processed.
                if (isDoExist)
                {
                    if (MessageService.Show($"【{tableName}】{StringParser.Parse("${res:FileFolder_FileExsit}")}\r\n", StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}"),
                            MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        DeleteTableWithCache(tableName, isDoExist);
                    }
                    else
                    {
                        importMsg += $"【{tableName}】{StringParser.Parse("${res:StringTable.TableNameExists}")}\r\n";
                        return;
                    }
                }

                using (var monitor =
                       AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("正在导入"), false, false))
                {
                    monitor.Progress = double.NaN;
                    // Work for a file continues only when the table row is inserted. The table ID
                    // is then read back, because each imported text row refers to it.
                    if (StringTableDAL.InsertStringTableInfo(tableName))
                    {
                        TableNameList.Add(tableName);
                        int stringTableId = StringTableDAL.GetStringTableIdByName(tableName);
                        try
                        {
                            IWorkbook wb = null;
                            using (FileStream stream = new FileStream(importFileName, FileMode.Open, FileAccess.Read))
                            {
                                // WorkbookFactory picks the reader for the file's format, so both
                                // .xls and .xlsx offered by the filter can be read.
                                wb = WorkbookFactory.Create(stream);
                            }

                            // Only the first sheet is read. Row 0 holds a header in column A and
                            // one language name per column from B on. Each later row holds a
                            // string ID in column A and the texts in the same columns.
                            ISheet sheet = wb.GetSheetAt(0);
                            var firstRow = sheet.GetRow(0);
                            if (firstRow == null)
                            {
                                importMsg += $"【{tableName}】{StringParser.Parse("${res:Hmi.Mqtt.ImportError}")}\r\n";
                                return;
                            }

                            //Read TiTle length
                            List<string> languageNameList = new List<string>();
                            int cellIndex = 0;
                            // Reads header cells from column B until the first empty one. For
                            // example, "ID | English | Deutsch | (blank)" gives the names
                            // [English, Deutsch] and cellIndex 2.
                            while (true)
                            {
                                var title = firstRow.GetCell(cellIndex + 1)?.ToString();
                                if (string.IsNullOrEmpty(title))
                                {
                                    break;
                                }

                                languageNameList.Add(title);
                                cellIndex++;
                            }

                            // A header without any language column is reported as an import error
                            // for this file.
                            if (cellIndex <= 0)
                            {
                                importMsg += $"【{tableName}】{StringParser.Parse("${res:Hmi.Mqtt.ImportError}")}\r\n";
                                return;
                            }

                            PerfLog.StartPerfLog("Body Start");

                            var data = new List<StringTableExportTemp>();
                            var languageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;

                            // NPOI's LastRowNum is the zero-based index of the last row, so adding
                            // 1 gives the loop bound.
                            int maxRows = sheet.LastRowNum + 1;
                            for (int row = 1; row < maxRows; row++)//Read Values
                            {

                                IRow rowItem = sheet.GetRow(row);
                                ICell stringIDCell = rowItem?.GetCell(0);
                                // A missing row or an empty ID cell ends reading for the whole
                                // sheet, while a non-numeric ID skips only that row.
                                if (stringIDCell == null)
                                    break;

                                int stringId;
                                if (!int.TryParse(stringIDCell.ToString(), out stringId))
                                    continue;

                                //column
                                int textIndex = 0;

                                while (textIndex < cellIndex)
                                {
                                    // Header names are matched against the project's language
                                    // names. A column whose name matches no project language is
                                    // not imported.
                                    LanguageInfo sl = languageInfos.Where(lang =>
                                            lang.Name == languageNameList[textIndex])
                                        .FirstOrDefault();

                                    if (sl != null)
                                    {
                                        string languageText = rowItem.GetCell(textIndex + 1)?.ToString();
                                        // An empty cell is stored as an empty string, so each
                                        // matched language gets a text for every imported ID.
                                        var temp = new StringTableExportTemp() { TempStringTableId = stringTableId, TempStringId = stringId, TempSN = sl.SN, TempText = languageText ?? string.Empty };
                                        data.Add(temp);
                                    }

                                    textIndex++;
                                }
                            }
                            // All rows collected from the sheet are written in one bulk call after
                            // reading finishes.
                            StringTableDAL.BulkUpdateStringTableExport(data);

                            PerfLog.EndPerfLog("Body Start");
                        }
                        catch (Exception ex)
                        {
                            // Any failure while reading or writing records the exception message
                            // and deletes the partly imported table from the database, the cache
                            // and the name list.
                            importMsg += $"【{tableName}】{ex.Message}\r\n";
                            DeleteTableWithCache(tableName);
                            return;
                        }

                        importMsg += $"【{tableName}】{StringParser.Parse("${res:Hmi.Mqtt.ImportSuccess}")}\r\n";
                        // The first file imported without error becomes the table selected after
                        // the import.
                        if (string.IsNullOrEmpty(selectedImportFileName))
                        {
                            selectedImportFileName = tableName;
                        }
                    }

                    // This runs inside the per-file lambda, so the selection is assigned after
                    // each file. Later assignments of the same name return early in the setter.
                    NotifyOfPropertyChange(() => TableNameList);
                    /* 将导入的字符串表设置为当前选中的字符串表 */
                    PerfLog.StartPerfLog("SelectedImportFileName Start");
                    if (!string.IsNullOrEmpty(selectedImportFileName))
                        SelectedTableName = selectedImportFileName;

                    PerfLog.EndPerfLog("SelectedImportFileName Start");
                }
            });

            // One summary message lists the result for every chosen file.
            MessageService.Show(importMsg);
        }

        /// <summary>
        /// 字符串表格导出为excel
        /// </summary>
        public void Export()
        {
            // Export needs a selected table, whose name GetFromCache stores in Model.TableName.
            if (Model != null && !string.IsNullOrEmpty(Model.TableName))
            {
                var saveDialog = FileDialogHelper.SaveFileDialog(Model.TableName, "*.xls", "excel files|*.xls;*.xlsx");
                saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
                var result = saveDialog.ShowDialog();
                if (result != true || string.IsNullOrEmpty(saveDialog.FileName))
                {
                    return;
                }
                try
                {
                    // Confirmation is asked only when the chosen path matches the full name of an
                    // existing .xls file in that folder.
                    FileInfo[] files = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*.xls", SearchOption.TopDirectoryOnly);
                    if (files != null && files.Any(t => t.FullName.Equals(saveDialog.FileName)))
                    {
                        if (MessageService.Show(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}"),
                                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Overwriting is confirmed and the file is deleted first.
                            File.Delete(saveDialog.FileName);
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Create a Workbook and sheet.
                    HSSFWorkbook hssfworkbook = new HSSFWorkbook();
                    ISheet sheet = hssfworkbook.CreateSheet();

                    var firstRow = sheet.CreateRow(0);
                    firstRow.CreateCell(0).SetCellValue(StringParser.Parse("${res:StringTable.StringID2}"));

                    //Languages choiced
                    var languageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
                    // One header column per project language, in LanguageInfos order. This is the
                    // layout Import reads back, and it includes languages that are not shown in
                    // the grid.
                    for (int i = 0; i < languageInfos.Count; i++)
                    {
                        firstRow.CreateCell(i + 1).SetCellValue(languageInfos[i].Name);
                    }

                    // The whole cached table is exported, not only the current page, in the
                    // cache's enumeration order.
                    var stringTableInfoData = StringTableDataCollection[Model.TableName].ToList();
                    //Rows Fill
                    for (int rowIndex = 0; rowIndex < stringTableInfoData.Count; rowIndex++)
                    {
                        var tempRow = sheet.CreateRow(rowIndex + 1);

                        var itemInfo = stringTableInfoData[rowIndex];

                        tempRow.CreateCell(0).SetCellValue(itemInfo.Value.StringID);

                        // Rows whose page was shown carry their texts, including edits. Other rows
                        // take the texts loaded from the database.
                        if (itemInfo.Value.LanguageTextInfos != null && itemInfo.Value.LanguageTextInfos.Count > 0)
                        {
                            foreach (var languageText in itemInfo.Value.LanguageTextInfos)
                            {
                                // The column is located by language SN in the same LanguageInfos
                                // order as the header. Texts of languages missing from the project
                                // are left out.
                                int colIndex = languageInfos.ToList().FindIndex(lang => lang.SN == languageText.LanguageSN);
                                if (colIndex > -1)
                                {
                                    tempRow.CreateCell(colIndex + 1).SetCellValue(languageText.LanguageText);
                                }
                            }
                        }
                        else
                        {
                            // Rows that never had texts attached are read from the cache loaded
                            // from the database, under the row's original key.
                            foreach (var languageText in LanguageTextDataCollection[Model.TableName][itemInfo.Key])
                            {
                                int colIndex = languageInfos.ToList().FindIndex(lang => lang.SN == languageText.LanguageSN);
                                if (colIndex > -1)
                                {
                                    tempRow.CreateCell(colIndex + 1).SetCellValue(languageText.LanguageText);
                                }
                            }
                        }
                    }

                    using (FileStream file = new FileStream(saveDialog.FileName, FileMode.Create))
                    {
                        hssfworkbook.Write(file);
                    }
                    hssfworkbook.Close();

                    var windowManager = IoC.Resolve<IWindowManager>();
                    // The success message reports the number of exported rows.
                    var vm = new ImportExportMessageBoxViewModel(new List<string> { string.Format(StringParser.Parse("${res:TextLib_ExportSuccessCount}"), stringTableInfoData.Count) }, saveDialog.FileName, false);
                    windowManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
                }
                catch (IOException)
                {
                    // File access errors get a dedicated localized message. Any other exception
                    // shows its own text.
                    MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                }
                catch (Exception ex)
                {
                    MessageService.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Create new string
        /// </summary>
        public void New()
        {
            // When the current page already holds 100 or more rows, the view first moves to the
            // last page before the new row is added.
            if (Model.StringTableInfos.Count > 99)
            {
                LastPage();
            }

            // The new ID is one above the largest StringID in the whole table, or 0 when the table
            // is empty. For example, IDs 3, 7 and 12 give 13. Current StringID values are used,
            // not the cache keys.
            var newStringTable = StringTableInfo.CreateAsChild(StringTableInfosTempDir.Count == 0 ? 0 : StringTableInfosTempDir.Values.Max(item => item.StringID) + 1);
            //填充空LanguageTextInfo进StringTableInfo
            FillEmptyStringTableInfo(newStringTable);
            ModelStringInfo_CollectionChanged();

            Model.StringTableInfos.Add(newStringTable);

            // Caching the row under its new ID makes it part of the table that OK saves. OK
            // inserts it because the key is absent from the stored snapshot.
            if (!StringTableInfosTempDir.ContainsKey(newStringTable.StringID))
            {
                StringTableInfosTempDir.Add(newStringTable.StringID, newStringTable);
            }
            SelectedStringTableInfo = Model.StringTableInfos.LastOrDefault();
            SetDefaultSelectedStringTableInfo(true);
            NotifyOfPropertyChange(() => AddButtonEnable);
            NotifyOfPropertyChange(() => IsSelectedItem);
            NotifyOfPropertyChange(() => SelectedStringTableInfo);
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public void Delete()
        {
            if (SelectedStringTableInfo != null)
            {
                // The ID is read before the confirmation so the prompt can show it.
                int stringID = SelectedStringTableInfo.StringID;
                var value = MessageService.Show(string.Format(StringParser.Parse("${res:StringTable.DeleteStringHint}"), stringID), StringParser.Parse("${res:FenviDor.HMI.TextLib.Delete}"), MessageBoxButton.YesNo);
                if (value == MessageBoxResult.Yes)
                {
                    // Removed by the entry's dictionary key, which stays the loaded StringID even
                    // if the user edited the ID. A row kept off the cache removes no entry.
                    int? cacheKey = StringTableInfosTempDir.Where(p => ReferenceEquals(p.Value, SelectedStringTableInfo)).Select(p => (int?)p.Key).FirstOrDefault();
                    if (cacheKey.HasValue)
                    {
                        StringTableInfosTempDir.Remove(cacheKey.Value);
                        LanguageTextInfosTempDir.Remove(cacheKey.Value);
                        if (isClickSearch)
                        {
                            StringTableInfosSearch.Remove(cacheKey.Value);
                            LanguageTextInfosSearch.Remove(cacheKey.Value);
                        }
                    }
                    // Removes the row from the page. Removal from the cache happens above only
                    // when the row was found there.
                    Model.StringTableInfos.Remove(SelectedStringTableInfo);
                    // When the page becomes empty and is not the first, the view steps back one
                    // page. Otherwise the same page is reloaded, which fills the gap from TempDir.
                    // For example, deleting a row on page 1 of 150 rows moves the former 101st
                    // entry onto the page.
                    if (Model.StringTableInfos.Count == 0 && _currentPageIndex > 1)
                    {
                        CurrentPageIndex = _currentPageIndex - 1;
                    }
                    else
                    {
                        CurrentPageIndex = _currentPageIndex;
                    }
                    ModelStringInfo_CollectionChanged();
                    SetDefaultSelectedStringTableInfo(false);
                }
            }
        }

        /// <summary>
        /// Deletes all.
        /// </summary>
        public void DeleteAll()
        {
            var value = MessageService.Show(StringParser.Parse("${res:StringTable.DeleteAllStringHint}"), StringParser.Parse("${res:TextLibrary_ClearAll}"), MessageBoxButton.YesNo);
            if (value == MessageBoxResult.Yes)
            {
                // Clears the cached table itself, since TempDir is that object. OK then sees an
                // empty table and deletes all of its stored content.
                StringTableInfosTempDir.Clear();
                Model.StringTableInfos.Clear();
                StringTableInfosSearch.Clear();
                LanguageTextInfosSearch.Clear();
                CurrentPageIndex = 1;
                ModelStringInfo_CollectionChanged();
                SetDefaultSelectedStringTableInfo(false);
            }
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        public void Copy()
        {
            if (SelectedStringTableInfo != null)
            {
                // Cloned so that later edits to the selected row do not change what Paste inserts.
                CopiedStringTableInfo = SelectedStringTableInfo.Clone();
                NotifyOfPropertyChange(() => PasteButtonEnable);
            }
        }

        /// <summary>
        /// Pastes this instance.
        /// </summary>
        public void Paste()
        {
            if (Model.StringTableInfos != null)
            {
                if (CopiedStringTableInfo != null)
                {
                    var clonedStringTableInfo = CopiedStringTableInfo.Clone();
                    if (SelectedStringTableInfo != null && Model.StringTableInfos.Count > 0)
                    {
                        // With a row selected, only its texts are replaced and its ID is kept.
                        // With nothing selected, a new row with ID 0 is added to the page and,
                        // when that key is free, to TempDir.
                        SelectedStringTableInfo.LanguageTextInfos = clonedStringTableInfo.LanguageTextInfos;
                    }
                    else
                    {
                        // A pasted new row gets ID 0. If 0 is already used, CheckData below
                        // reports the duplicate until the ID is edited.
                        clonedStringTableInfo.StringID = 0;
                        Model.StringTableInfos.Add(clonedStringTableInfo);
                        if (!StringTableInfosTempDir.ContainsKey(clonedStringTableInfo.StringID))
                        {
                            StringTableInfosTempDir.Add(clonedStringTableInfo.StringID, clonedStringTableInfo);
                        }
                        // The first row of the page is selected afterwards, not necessarily the
                        // pasted one.
                        SelectedStringTableInfo = Model.StringTableInfos.FirstOrDefault();
                    }

                    // Pasting can add a duplicate ID, so the selected table is checked again.
                    if (!string.IsNullOrEmpty(SelectedTableName))
                    {
                        if (StringTableDataCollection.ContainsKey(SelectedTableName))
                        {
                            CheckData(StringTableDataCollection[SelectedTableName]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the next id.
        /// </summary>
        /// <returns></returns>
        int FindNextId()
        {
            // Returns one more than the largest StringID on the current page, or 0 when the page
            // is empty.
            int id = 0;
            var idList = new List<int>();
            foreach (StringTableInfo stringTableInfo in Model.StringTableInfos)
            {
                idList.Add(stringTableInfo.StringID);
            }
            if (idList.Count > 0)
            {
                id = idList.Max() + 1;
            }

            return id;
        }

        /// <summary>
        /// OKs this instance.
        /// </summary>
        public override void OK()
        {
            // Becomes true as soon as any database write runs, and decides whether a rebuild is
            // queued at the end.
            bool flag = false;

            // Every cached table must pass the duplicate-ID check. The first failing table is
            // selected and saving stops before anything is written.
            foreach (var stringTableData in StringTableDataCollection)
            {
                if (CheckData(stringTableData.Value) == false)
                {
                    MessageService.Show(string.Format(StringParser.Parse("${res:StringTable.ErrorMessage.StringTableHasError}"), stringTableData.Key));
                    SelectedTableName = stringTableData.Key;
                    return;
                }
            }

            // The stored state is read only after validation has passed, right before comparing
            // against it.
            GetSqlStringContentAllData();

            foreach (var stringTableSaveItem in StringTableDataCollection)
            {
                // Tables whose name does not resolve to a positive ID are not saved.
                int tableId = StringTableDAL.GetStringTableIdByName(stringTableSaveItem.Key);
                if (tableId <= 0)
                {
                    continue;
                }

                // An emptied cached table deletes all of its stored content.
                if (stringTableSaveItem.Value.Count <= 0)
                {
                    StringTableDAL.DeleteStringTableContentByTableId(tableId.ToString());
                    flag = true;
                    continue;
                }

                // Null when no stored content was read for this table. All cached rows are then
                // inserted with every text.
                var sqlStringTableInfos = (from ds in StringTableDataCollectionSD where ds.Key == stringTableSaveItem.Key select ds.Value).FirstOrDefault();
                if (sqlStringTableInfos == null)
                {
                    if (stringTableSaveItem.Value != null && stringTableSaveItem.Value.Count > 0)
                    {
                        foreach (var stringTableInfo in stringTableSaveItem.Value)
                        {
                            InsertStringTableContent(tableId, stringTableInfo.Value);
                            flag = true;
                        }
                    }
                    continue;
                }

                var deleteIDList = new List<int>();

                // Keys that are stored but no longer cached are deleted. A key whose row now
                // carries a different StringID is deleted as well when that new ID occurs once in
                // the table.
                foreach (var sqlItem in sqlStringTableInfos)
                {
                    if (!stringTableSaveItem.Value.ContainsKey(sqlItem.Key))
                    {
                        deleteIDList.Add(sqlItem.Key);
                        continue;
                    }

                    // 如果同一个ID下StringID发生了变化，则删除之前的记录
                    if (stringTableSaveItem.Value[sqlItem.Key].StringID != sqlItem.Key)
                    {
                        // 先判断是否表中存在有两个相同的StringID
                        int hitTimes = 0;
                        foreach (var check in stringTableSaveItem.Value)
                        {
                            if (check.Value.StringID == stringTableSaveItem.Value[sqlItem.Key].StringID)
                            {
                                hitTimes++;
                            }
                        }

                        if (hitTimes <= 1)
                        {
                            deleteIDList.Add(sqlItem.Key);
                        }
                    }
                }

                if (deleteIDList.Count > 0)
                {
                    flag = true;
                    // All collected IDs are removed in one bulk call before any insert runs.
                    StringTableDAL.BulkDeleteStringTableContentByStringId(tableId, deleteIDList);
                }

                // Inserts keys that are not stored yet and rows whose StringID changed, writing
                // all texts of each row under its current StringID.
                foreach (var tableItem in stringTableSaveItem.Value)
                {
                    if (!sqlStringTableInfos.ContainsKey(tableItem.Key))
                    {
                        flag = true;
                        InsertStringTableContent(tableId, tableItem.Value);
                    }
                    else if (sqlStringTableInfos[tableItem.Key].StringID != tableItem.Value.StringID)
                    {
                        flag = true;
                        InsertStringTableContent(tableId, tableItem.Value);
                    }
                }

                {
                    // Existing keys of a table read by GetSqlStringContentAllData also have text
                    // entries in LanguageTextDataCollectionSD, so this indexer finds them.
                    var sqlLanguageTextInfos = LanguageTextDataCollectionSD[stringTableSaveItem.Key];
                    foreach (var tableItem in stringTableSaveItem.Value)
                    {
                        // Only rows that carry texts are compared. Rows whose page was never shown
                        // still hold their texts in the cache and were not edited.
                        if (tableItem.Value != null && tableItem.Value.LanguageTextInfos != null && tableItem.Value.LanguageTextInfos.Count > 0)
                        {
                            if (sqlLanguageTextInfos.ContainsKey(tableItem.Key))
                            {
                                var sqlTempInfo = sqlLanguageTextInfos[tableItem.Key];
                                var tableTempInfo = tableItem.Value.LanguageTextInfos;
                                // Texts are compared by list position. A differing text at index i
                                // is written for that entry's LanguageSN under the row's key.
                                // Positions beyond the stored list, such as blank texts added for
                                // newly shown languages, are written only when non-empty.
                                for (int i = 0; i < tableTempInfo.Count; i++)
                                {
                                    if (sqlTempInfo.Count > i)
                                    {
                                        if (sqlTempInfo[i].LanguageText != tableTempInfo[i].LanguageText)
                                        {
                                            flag = true;
                                            StringTableDAL.UpdateStringTableContent(tableId, tableItem.Key, tableTempInfo[i].LanguageSN, tableTempInfo[i].LanguageText);
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(tableTempInfo[i].LanguageText))
                                    {
                                        flag = true;
                                        StringTableDAL.UpdateStringTableContent(tableId, tableItem.Key, tableTempInfo[i].LanguageSN, tableTempInfo[i].LanguageText);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (flag)
            {
                // One rebuild request is queued for the whole save, however many writes ran.
                BuildQueueService.AddBuildItem(BuildItemType.StringTableConfigChange); // 更新字符串表的同时触发编译
            }

            base.OK();
        }

        #region SelectAndQuit

        /// <summary>
        /// Select mode confirms through the same validation and save path as OK.
        /// </summary>
        public void SelectAndQuit()
        {
            OK();
        }

        #endregion

        /// <summary>
        /// Loads the name of the table.
        /// </summary>
        private void LoadTableNameList()
        {
            // Table names come from the database. They are appended to the existing list without
            // clearing it, and empty names are skipped.
            DataTable dt = StringTableDAL.GetStringTableName();

            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string tableName = row["TableName"]?.ToString();
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        TableNameList.Add(tableName);
                    }
                }
            }

            // When nothing is selected yet, the first table is selected, which caches it and loads
            // its first page through the setter.
            if (string.IsNullOrEmpty(SelectedTableName))
            {
                if (TableNameList.Count > 0)
                {
                    SelectedTableName = TableNameList[0];
                }
            }
        }

        private void RefreshDisplayLanguages([CanBeNull] ReadOnlyContinuousCollection<SelectedLanguageInfo> selectedLanguageInfos)
        {
            // Languages that can be shown are the project's valid languages with SN above 0,
            // ordered by SN.
            var availableLanguageConfigItems = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos.OrderBy(t => t.SN).Where(t => t.SN > 0/*默认语言不显示*/ && t.IsValid);
            var availableILanguageConfigItems = availableLanguageConfigItems.Select(t => t as ILanguageConfigItem);
            // All available languages are shown when nothing is selected, or when at least as many
            // entries are selected as there are available languages. For example, with 3 available
            // languages, selecting the SN -1 entry plus two languages counts 3 and shows all
            // three. Otherwise the selected entries are shown in their own order.
            if (selectedLanguageInfos == null || selectedLanguageInfos.Count == 0 /*显示全部选项*/ || selectedLanguageInfos.Count >= availableILanguageConfigItems.Count)
            {
                DisplayLanguages = availableILanguageConfigItems.Select(t => new LanguageItem(t.Id, t.Culture));
                return;
            }
            DisplayLanguages = selectedLanguageInfos.Select(t => new LanguageItem(t.LanguageSN, GetLanguageCultureInfo(t.LanguageSN)));
        }

        private CultureInfo GetLanguageCultureInfo(int languageSn)
        {
            var languageConfigItem = FsProjectService.CurrentProject.ProjectContext.Services.LanguageConfigurationService.Configurations.FirstOrDefault(t => t.Id == languageSn);
            // When no configuration has that SN, a CultureInfo built from LCID 1033 is used.
            return languageConfigItem?.Culture ?? new CultureInfo(1033);
        }

        private void GetFromCache(string tableName)
        {
            if (!string.IsNullOrEmpty(tableName))
            {
                // The page is reset before TempDir is switched, so the load triggered by this
                // assignment still reads the previous table.
                CurrentPageIndex = 1;
                if (StringTableDataCollection.ContainsKey(tableName))
                {
                    // TempDir is pointed at the cached dictionaries themselves, so later edits
                    // change the cache.
                    StringTableInfosTempDir = StringTableDataCollection[tableName];
                    LanguageTextInfosTempDir = LanguageTextDataCollection[tableName];
                    Model = StringTableConfigInfo.CreateAsChild();
                    Model.TableName = tableName;
                }
                else
                {
                    Model = StringTableConfigInfo.CreateAsChild();
                    Model.TableName = tableName;
                    // Not cached yet, so the table's content is read from the database. When the
                    // query returns no table, the TempDir fields are left as they were.
                    DataTable dt = StringTableDAL.GetStringTableContentByTableName(tableName);
                    if (dt != null)
                    {
                        Dictionary<int, StringTableInfo> stringTableInfos = new Dictionary<int, StringTableInfo>();
                        Dictionary<int, List<LanguageTextInfo>> langTextInfos = new Dictionary<int, List<LanguageTextInfo>>();
                        // The result has one row per ID and language, which are grouped by ID. For
                        // example, rows (5,1,"A"), (5,2,"B") and (6,1,"C") give entry 5 with texts
                        // [A,B] and entry 6 with [C]. The row objects are created without texts,
                        // and those texts are attached later by LoadStringTextItemList.
                        foreach (DataRow row in dt.Rows)
                        {
                            int id = row["StringId"] == null ? 0 : int.Parse(row["StringId"].ToString());
                            int sn = row["LanguageSN"] == null ? 0 : int.Parse(row["LanguageSN"].ToString());
                            string text = row["LanguageText"]?.ToString();
                            LanguageTextInfo lt = LanguageTextInfo.FetchAsChild(new LanguageTextInfoDto() { LanguageSN = sn, LanguageText = text });
                            if (!stringTableInfos.ContainsKey(id))
                            {
                                StringTableInfo sti = StringTableInfo.CreateAsChild(id);
                                List<LanguageTextInfo> ltlist = new List<LanguageTextInfo>()
                                {
                                   lt
                                };
                                langTextInfos.Add(id, ltlist);
                                stringTableInfos.Add(id, sti);
                            }
                            else
                            {
                                langTextInfos[id].Add(lt);
                            }
                        }

                        StringTableDataCollection.Add(tableName, stringTableInfos);
                        LanguageTextDataCollection.Add(tableName, langTextInfos);
                        StringTableInfosTempDir = StringTableDataCollection[tableName];
                        LanguageTextInfosTempDir = LanguageTextDataCollection[tableName];
                    }
                }
            }
            else
            {
                // An empty table name empties the shown page.
                if (Model != null && Model.StringTableInfos != null && Model.StringTableInfos.Count > 0)
                {
                    Model.StringTableInfos.Clear();
                }
            }
        }

        /// <summary>
        /// Fills the empty table.
        /// </summary>
        private void FillEmptyTable()
        {
            // Only the rows of the current page are filled, not the whole table.
            if (Model != null)
            {
                if (Model.StringTableInfos != null)
                {
                    foreach (var itemStringTableInfo in Model.StringTableInfos)
                    {
                        FillEmptyStringTableInfo(itemStringTableInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the empty string table information.
        /// </summary>
        /// <param name="stringTableInfoItem">
        /// The string table information item.
        /// </param>
        private void FillEmptyStringTableInfo(StringTableInfo stringTableInfoItem)
        {
            // Texts are matched by LanguageSN. One blank text is added for each displayed language
            // the row lacks, and existing texts are kept. Nothing happens while DisplayLanguages
            // is null.
            if (DisplayLanguages != null)
            {
                foreach (var languageItem in DisplayLanguages)
                {
                    //否则没有该语言
                    if (!stringTableInfoItem.LanguageTextInfos.Any(sl => sl.LanguageSN == languageItem.Id))
                    {
                        //填充LanguageTextInfo至StringTableInfo
                        stringTableInfoItem.LanguageTextInfos.Add(LanguageTextInfo.FetchAsChild(new LanguageTextInfoDto() { LanguageSN = languageItem.Id, LanguageText = string.Empty }));
                    }
                }
            }
        }

        /// <summary>
        /// Selects the last row after an add and the first row otherwise. An empty page clears the
        /// selection, and the setter ignores all of this while ValueIsNull is true.
        /// </summary>
        private void SetDefaultSelectedStringTableInfo(bool isAdded)
        {
            if (Model != null && Model.StringTableInfos != null && Model.StringTableInfos.Count > 0)
            {
                if (isAdded == true)
                {
                    SelectedStringTableInfo = Model.StringTableInfos.Last();
                }
                else
                {
                    SelectedStringTableInfo = Model.StringTableInfos.First();
                }
            }
            else
            {
                SelectedStringTableInfo = null;
            }
        }

        /// <summary>
        /// Returns false at the first repeated StringID and names it in ErrorMessage. For example,
        /// IDs 1, 4, 1 stop at the third entry with a message for 1. A null or empty table passes,
        /// and the message is cleared. The whole cached table is checked, not only the current
        /// page.
        /// </summary>
        private bool CheckData(Dictionary<int, StringTableInfo> stringTableInfos)
        {
            bool isOk = true;
            ErrorMessage = string.Empty;
            if (stringTableInfos != null && stringTableInfos.Count > 0)
            {
                List<int> stringIds = new List<int>();
                foreach (var check in stringTableInfos)
                {
                    if (stringIds.Contains(check.Value.StringID))
                    {
                        ErrorMessage = string.Format(StringParser.Parse("${res:StringTable.ErrorMessage.StringIdAlreadyExists}"), check.Value.StringID);
                        isOk = false;
                        break;
                    }
                    else
                    {
                        stringIds.Add(check.Value.StringID);
                    }
                }
            }
            // The buttons and CanOK all depend on ErrorMessage, whose setter raises no
            // notification.
            NotifyOfPropertyChange(() => ErrorMessage);
            NotifyOfPropertyChange(() => CanOK);
            NotifyOfPropertyChange(() => AddButtonEnable);
            NotifyOfPropertyChange(() => IsSelectedItem);
            NotifyOfPropertyChange(() => PasteButtonEnable);
            return isOk;
        }

        /// <summary>
        /// Inserts the content of the string table.
        /// </summary>
        /// <param name="tableId">The table id.</param>
        /// <param name="stringTableInfoItem">The string table information item.</param>
        private void InsertStringTableContent(int tableId, StringTableInfo stringTableInfoItem)
        {
            // Writes one database row per language text. A row without texts writes nothing.
            if (stringTableInfoItem.LanguageTextInfos != null && stringTableInfoItem.LanguageTextInfos.Count > 0)
            {
                foreach (var language in stringTableInfoItem.LanguageTextInfos)
                {
                    StringTableDAL.InsertStringTableContent(tableId, stringTableInfoItem.StringID, language.LanguageSN, language.LanguageText);
                }
            }
        }

        /// <summary>
        /// Deletes the table with cache.
        /// </summary>
        /// <param name="tableName">The new table name.</param>
        /// <param name="isDoExist">是否字符串表已经存在</param>
        private void DeleteTableWithCache(string tableName, bool isDoExist = false)
        {
            if (!string.IsNullOrEmpty(tableName))
            {
                // The existence flag is passed to the DAL. The name list and caches are dropped
                // only when the DAL reports success.
                if (StringTableDAL.DeleteStringTableInfo(tableName, isDoExist))
                {
                    TableNameList.Remove(tableName);
                    StringTableDataCollection.Remove(tableName);
                    LanguageTextDataCollection.Remove(tableName);
                }
            }
        }

        /// <summary>
        /// Set while a string ID cell is empty. The SelectedStringTableInfo setter ignores changes
        /// while it is true, so the row with the empty ID stays selected.
        /// </summary>
        public bool ValueIsNull
        {
            get
            {
                return _valueIsNull;
            }
            set
            {
                _valueIsNull = value;
                NotifyOfPropertyChange(() => ValueIsNull);
            }
        }

        private bool _valueIsNull = false;

        /// <summary>
        /// Indexes the of changed.
        /// </summary>
        /// <param name="thisValye">The this valye.</param>
        /// <param name="dataValue">The data value.</param>
        public void StringIDChanged(object thisValye, object dataValue)
        {
            // Called after a string ID cell edit. An empty value shows the missing-ID error and
            // locks the selection through ValueIsNull.
            if (string.IsNullOrEmpty(thisValye.ToString()))
            {
                ErrorMessage = StringParser.Parse("${res:StringTable.ErrorMessage.StringIdNotExists}");
                NotifyOfPropertyChange(() => ErrorMessage);
                NotifyOfPropertyChange(() => CanOK);
                NotifyOfPropertyChange(() => AddButtonEnable);
                NotifyOfPropertyChange(() => IsSelectedItem);
                NotifyOfPropertyChange(() => PasteButtonEnable);
                ValueIsNull = true;
                return;
            }
            else
            {
                // The lock and the error are released once the ID has a value again. CheckData
                // then recomputes any duplicate error over the selected table.
                if (ValueIsNull)
                {
                    ValueIsNull = false;
                    ErrorMessage = "";
                }

                if (!string.IsNullOrEmpty(SelectedTableName))
                {
                    if (StringTableDataCollection.ContainsKey(SelectedTableName))
                    {
                        CheckData(StringTableDataCollection[SelectedTableName]);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored-state snapshot for every name in TableNameList, one query per table,
        /// grouped by ID as in GetFromCache. Tables whose query returns no table are absent, and OK
        /// then inserts all of their cached rows. The row objects here carry no texts, and their
        /// stored texts are kept in LanguageTextDataCollectionSD.
        /// </summary>
        public void GetSqlStringContentAllData()
        {
            StringTableDataCollectionSD.Clear();
            LanguageTextDataCollectionSD.Clear();
            foreach (string tableName in TableNameList)
            {
                DataTable dt = StringTableDAL.GetStringTableContentByTableName(tableName);
                if (dt != null)
                {
                    Dictionary<int, StringTableInfo> stringTableInfos = new Dictionary<int, StringTableInfo>();
                    Dictionary<int, List<LanguageTextInfo>> langTextInfos = new Dictionary<int, List<LanguageTextInfo>>();
                    foreach (DataRow row in dt.Rows)
                    {
                        int id = row["StringId"] == null ? 0 : int.Parse(row["StringId"].ToString());
                        int sn = row["LanguageSN"] == null ? 0 : int.Parse(row["LanguageSN"].ToString());
                        string text = row["LanguageText"]?.ToString();
                        LanguageTextInfo lt = LanguageTextInfo.FetchAsChild(new LanguageTextInfoDto() { LanguageSN = sn, LanguageText = text });
                        if (!stringTableInfos.ContainsKey(id))
                        {
                            StringTableInfo sti = StringTableInfo.CreateAsChild(id);
                            List<LanguageTextInfo> ltlist = new List<LanguageTextInfo>()
                            {
                                lt
                            };
                            langTextInfos.Add(id, ltlist);
                            stringTableInfos.Add(id, sti);
                        }
                        else
                        {
                            langTextInfos[id].Add(lt);
                        }
                    }

                    StringTableDataCollectionSD.Add(tableName, stringTableInfos);
                    LanguageTextDataCollectionSD.Add(tableName, langTextInfos);
                }
            }
        }
    }
}
