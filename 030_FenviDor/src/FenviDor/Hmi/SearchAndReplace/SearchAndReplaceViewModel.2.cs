/*
 * Runs a search-and-replace panel over the HMI project. Providers, keyed by search type, supply
 * the names for the type picker, and the first provider creates the view that does the actual
 * finding and replacing. The view model passes the chosen type and range on to that view and
 * gathers found items into Results on the UI thread while a wait dialog is shown. It can step
 * through those items, locate them in the project, and write replaced targets back into them. For
 * address searches by range with replace by offset, AddRangeModel fills a shared static range
 * model before a replace and AddMessageShow reads it afterwards, so the two are called in that
 * order.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Pads;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Utility;
using FenviDor.Workbench;
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace FenviDor.Hmi.SearchAndReplace {
    /// <summary>
    /// Caliburn.Micro pairs each public action method with the Can-prefixed property of the same
    /// name as its guard. Those properties are computed rather than stored, so each state change
    /// below raises their change notices by hand.
    /// </summary>
    public class SearchAndReplaceViewModel : Screen, IDisposable {
        private readonly IMessageService messageService;
        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;
        private readonly IStringParser stringParser;
        private readonly IHmiProjectService projectService;
        private readonly IDependencyResolver resolver;

        private SearchAndReplaceType searchAndReplaceType;

        public SearchAndReplaceType SearchAndReplaceType {
            get { return searchAndReplaceType; }
            set {
                if(value == searchAndReplaceType) return;

                searchAndReplaceType = value;
                
                // The type reaches a view only here. The CurrentView setter does not replay it, so
                // a value set while no view exists stays in this field alone.
                if (CurrentView != null)
                    CurrentView.SetSearchAndReplaceType(searchAndReplaceType);
                
                NotifyOfPropertyChange(() => SearchAndReplaceType);
            }
        }

        private ObservableCollection<SearchTypePair> searchTypes;

        public ObservableCollection<SearchTypePair> SearchTypes {
            get { return searchTypes; }
            private set {
                if (value == searchTypes)
                    return;
                searchTypes = value;
                NotifyOfPropertyChange(() => SearchTypes);
            }
        }

        private SearchType currentSearchType;

        public SearchType CurrentSearchType {
            get { return currentSearchType; }
            set {
                // Setting this only raises the change notice. The view is not swapped or rebuilt
                // here.
                if (value == currentSearchType)
                    return;

                currentSearchType = value;
                NotifyOfPropertyChange(() => CurrentSearchType);
            }
        }
        private ISearchAndReplaceOperatable currentView;

        public ISearchAndReplaceOperatable CurrentView {
            get { return currentView; }
            private set {
                if (value == currentView) return;

                // The old view's two handlers are detached before it is disposed, so a replaced
                // view can no longer push guard or result changes into this model. The cast
                // requires every view to implement IDisposable; a view that does not throws
                // InvalidCastException here.
                if (currentView != null)
                {
                    currentView.PropertyChanged -= OnCurrentViewPropertyChanged;
                    currentView.RequestRefreshResults -= OnRequestRefreshResults;
                    ((IDisposable)currentView).Dispose();
                }

                currentView = value;

                if (currentView != null)
                {
                    currentView.PropertyChanged += OnCurrentViewPropertyChanged;
                    currentView.RequestRefreshResults += OnRequestRefreshResults;
                }

                NotifyOfPropertyChange(() => CurrentView);
            }
        }

        private ObservableCollection<SearchResultItem> results;

        [NotNull]
        public ObservableCollection<SearchResultItem> Results {
            get { return results; }
            private set {
                if (value == results)
                    return;

                results = value;
                NotifyOfPropertyChange(() => Results);
            }
        }

        private SearchResultItem selectedResult;

        public SearchResultItem SelectedResult {
            get { return selectedResult; }
            set {
                if (value == selectedResult)
                    return;

                selectedResult = value;
                NotifyOfPropertyChange(() => SelectedResult);
            }
        }

        private ObservableDictionary<SearchRange, string> searchRanges;

        public ObservableDictionary<SearchRange, string> SearchRanges {
            get { return searchRanges; }
            set {
                if (value == searchRanges)
                    return;

                searchRanges = value;
                NotifyOfPropertyChange(() => SearchRanges);
            }
        }

        private SearchRange searchRange;

        public SearchRange SearchRange {
            get { return searchRange; }
            set {
                if (value == searchRange)
                    return;

                searchRange = value;
                NotifyOfPropertyChange(() => SearchRange);

                // The range is forwarded after the notice. With no view yet, it is kept here and
                // only reaches a view that is set as current later if the value is set again.
                if(CurrentView != null)
                    CurrentView.SetSearchRange(searchRange);
            }
        }

        /// <summary>
        /// Maps the view's property names onto this model's guards: "CanSearching" drives Find and
        /// FindNext, and "CanReplace" drives Replace and ReplaceAll. Other names are ignored, and
        /// the strings must match the view's property names exactly.
        /// </summary>
        private void OnCurrentViewPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName == "CanSearching") {
                NotifyOfPropertyChange(() => CanFind);
                NotifyOfPropertyChange(() => CanFindNext);
                return;
            }

            if(e.PropertyName == "CanReplace") {
                NotifyOfPropertyChange(() => CanReplace);
                NotifyOfPropertyChange(() => CanReplaceAll);
            }
        }

        private void OnRequestRefreshResults(object sender, RequestRefreshResultsEventArgs e) {
            // The list is rebuilt as a new collection rather than cleared, so the old
            // SelectedResult is dropped with it.
            Results = new ObservableCollection<SearchResultItem>(e.NewResults.Select(x => new SearchResultItem(x.Location, x.Target)));
            SelectedResult = null;
            // All three guards read Results or SelectedResult, and both were just replaced.
            NotifyOfPropertyChange(() => CanReplace);
            NotifyOfPropertyChange(() => CanReplaceAll);
            NotifyOfPropertyChange(() => CanFindNext);
        }

        private ICommand locateCommand;

        public ICommand LocateCommand {
            // Created lazily once, so bindings always get the same command instance. Locate
            // selects the target, while SingleLocate, which FindNext uses, focuses it.
            get { return locateCommand ?? (locateCommand = new DelegateCommand<SearchResultItem>(Locate)); }
        }

        private ICommand singleLocateCommand;

        public ICommand SingleLocateCommand {
            get { return singleLocateCommand ?? (singleLocateCommand = new DelegateCommand<SearchResultItem>(SingleLocate)); }
        }

        public SearchAndReplaceViewModel([Torvoto.Annotations.NotNull] IEnumerable<ISearchAndReplaceProvider> providers, [Torvoto.Annotations.NotNull] IMessageService messageService, [Torvoto.Annotations.NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [Torvoto.Annotations.NotNull] IStringParser stringParser, [Torvoto.Annotations.NotNull] IHmiProjectService projectService, [Torvoto.Annotations.NotNull] IDependencyResolver resolver) {
            if (providers == null)
                throw new ArgumentNullException("providers");
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (asynchronousWaitDialog == null)
                throw new ArgumentNullException("asynchronousWaitDialog");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (projectService == null)
                throw new ArgumentNullException("projectService");
            if (resolver == null)
                throw new ArgumentNullException("resolver");


            this.messageService = messageService;
            this.asynchronousWaitDialog = asynchronousWaitDialog;
            this.stringParser = stringParser;
            this.projectService = projectService;
            this.resolver = resolver;


            // ToDictionary throws ArgumentException if two providers report the same SearchType.
            var dic = providers.ToDictionary(t => t.SearchType, t => t);
            SearchTypes = new ObservableCollection<SearchTypePair>(dic.Select(t => new SearchTypePair(t.Value.SearchType, t.Value.GetSearchTypeName())));

            // With no providers CurrentView stays null, and every Can guard then returns false.
            if (dic.Count > 0) {
                var first = dic.First().Value;
                CurrentSearchType = first.SearchType;
                CurrentView = first.CreateView();
            }

            var ranges = new ObservableDictionary<SearchRange, string>();
            // The display texts are resource lookups resolved through the ${res:...} syntax.
            ranges.Add(SearchRange.AllProject, Fs.StringParser.Parse("${res:SearchRange_AllProject}"));
            ranges.Add(SearchRange.CurrentWindow, Fs.StringParser.Parse("${res:SearchRange_CurrentWindow}"));
            ranges.Add(SearchRange.CurrentSelected, Fs.StringParser.Parse("${res:SearchRange_CurrentSelected}"));
            SearchRanges = ranges;
            // This runs after the view is created, so a value that differs from the current one is
            // forwarded to it by the setter.
            SearchRange = SearchRange.AllProject;

            // Results must be non-null before any guard is read, because CanFindNext and
            // CanReplaceAll read Results.Count.
            Results = new ObservableCollection<SearchResultItem>();
        }

        /// <summary>
        /// True from the start of Find until OnFindCompleted or the error callback clears it. Find
        /// returns at once while it is set.
        /// </summary>
        private bool isSearching = false;

        public bool CanFind {
            get {
                return (CurrentView != null) && CurrentView.CanSearching && (!isSearching);
            }
        }

        public void Find() {
            if (isSearching)
                return;

            // The flag is set and the guards are raised before the dialog opens, so the find
            // buttons are disabled for the whole search.
            this.isSearching = true;
            NotifyOfPropertyChange(() => CanFind);
            NotifyOfPropertyChange(() => CanFindNext);

            // Gathers the graphics selected in the active design context, leaving out the root
            // item, and orders them by ZIndex. Their ids go into the static SelectedComponentDic,
            // which is cleared first so it holds only the current selection. The ContainsKey check
            // skips repeated ids, and each key maps to itself.
            DesignContext activeDesignContext = ActiveGraphicsViewHelper.GetActiveDesignContext();
            IGraphicsProvider graphicsProvider = activeDesignContext.Services.GetGraphicsProvider();
            IGraphic[] graphics = activeDesignContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray().Select(o => graphicsProvider.GetGraphic(o)).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();
            AddressSearchViewModel.SelectedComponentDic.Clear();
            foreach (IGraphic item in graphics)
            {
                if (!AddressSearchViewModel.SelectedComponentDic.ContainsKey(item.UniqueId.ToString()))
                {
                    AddressSearchViewModel.SelectedComponentDic.Add(item.UniqueId.ToString(), item.UniqueId.ToString());
                }
            }

            // Cleared in place here, whereas OnRequestRefreshResults swaps in a new collection.
            Results.Clear();
            SelectedResult = null;

            IProgressMonitor dlg = null;
            // The view's Find pushes each SearchResult through the callback, and ObserveOnUiThread
            // delivers it on the UI thread, so Results.Add runs there. dlg is assigned only after
            // ShowWaitDialogForAsyncOperation2 returns, so the error callback disposes it only
            // once that assignment has happened.
            dlg = asynchronousWaitDialog.ShowWaitDialogForAsyncOperation2(stringParser.Parse("${res:Search_SearchingTitle}"), monitor => {
                var observable = ReactiveExtensions.ObserveOnUiThread<SearchResult>(
                    ReactiveExtensions.CreateObservable<SearchResult>((progressMonitor, callback) => CurrentView.Find(progressMonitor, callback), monitor));

                ReactiveExtensions.Subscribe<SearchResult>(observable,
                    item => Results.Add(new SearchResultItem(item.Location, item.Target)),
                    exception => {
                        // On failure, OnFindCompleted is not called. Results found so far stay
                        // listed with no item selected, and the replace guards are not raised
                        // here.
                        Fs.LoggingService.Error("Find failed.", exception);
                        if (dlg != null)
                            dlg.Dispose();
                        this.isSearching = false;
                        NotifyOfPropertyChange(() => CanFind);
                        NotifyOfPropertyChange(() => CanFindNext);
                    },
                    OnFindCompleted);
            });
        }

        /// <summary>
        /// Example: three results arrive, so Results[0] becomes selected, Replace is enabled, and
        /// FindNext will move to index 1.
        /// </summary>
        private void OnFindCompleted() {
            if (Results.Count > 0)
                SelectedResult = Results[0];

            NotifySearchStateChanged();
            this.isSearching = false;
            NotifyOfPropertyChange(() => CanFind);
            NotifyOfPropertyChange(() => CanFindNext);
        }

        private void NotifySearchStateChanged() {
            NotifyOfPropertyChange(() => CanReplace);
            NotifyOfPropertyChange(() => CanReplaceAll);
            NotifyOfPropertyChange(() => CanFindNext);
        }

        public bool CanFindNext {
            get {
                // This also requires the view to still allow searching, so an active view that
                // stops searching disables stepping through old results.
                if ((CurrentView != null) && (Results.Count > 0) && CurrentView.CanSearching && (!isSearching)) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Steps forward through Results and wraps around. With 3 results and index 2 selected,
        /// nextIndex is 3, which is not below 3, so it resets to 0. A selected item no longer in
        /// Results gives IndexOf -1 and nextIndex 0.
        /// </summary>
        public void FindNext() {
            int nextIndex;

            // With nothing selected, stepping starts at the first result instead of the second.
            if(SelectedResult == null) {
                SelectedResult = Results[0];
                SingleLocate(SelectedResult);
                return;
            }

            nextIndex = Results.IndexOf(SelectedResult) + 1;

            if(nextIndex >= Results.Count) {
                nextIndex = 0;
            }

            SelectedResult = Results[nextIndex];
            SingleLocate(SelectedResult);
        }

        public bool CanReplace {
            get {
                return (CurrentView != null) && CurrentView.CanReplace && SelectedResult != null;
            }
        }

        public void Replace() {
            // The range model must be set before the view replaces anything, so AddMessageShow
            // afterwards sees this run's state.
            AddRangeModel();

            // A target the view refuses is removed from the list. It is still SelectedResult, so
            // FindNext finds it at index -1 and moves to the first remaining result.
            if (!CurrentView.CanReplaceItem(SelectedResult.Location)) {
                messageService.ShowMessage("${res:Replace_TargetInvalid}", null);
                Results.Remove(SelectedResult);
                NotifyOfPropertyChange(() => CanReplace);
                NotifyOfPropertyChange(() => CanReplaceAll);
                if(CanFindNext)
                    FindNext();
                return;
            }

            // The view performs the replacement and returns the new target text, which is stored
            // on the item so the list shows it.
            string newTarget = CurrentView.Replace(SelectedResult.Location);

            PerfLog.AddPerfLog(String.Format("Replace Address: {0} -> {1}", SelectedResult.Target, newTarget), LogType.Info);
            SelectedResult.Target = newTarget;

            // After a replace, selection advances so repeated Replace calls walk through the list.
            if(CanFindNext)
                FindNext();

            AddMessageShow();
        }

        public bool CanReplaceAll {
            get {
                return (CurrentView != null) && CurrentView.CanReplace && Results.Count > 0;
            }
        }

        /// <summary>
        /// Runs synchronously under a wait dialog whose progress is NaN, unlike the asynchronous
        /// wait in Find.
        /// </summary>
        public void ReplaceAll() {
            AddRangeModel();

            IProgressMonitor dlg = null;

            try {
                dlg = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:Search_ReplacingTitle}"), false, true);
                dlg.Progress = double.NaN;

                // Only items the view accepts are passed on. The rest are removed from the list
                // afterwards.
                var items = Results.Where(x => CurrentView.CanReplaceItem(x.Location)).ToList();
                bool isFirstItem = true;
                string oldTarget = null;
                string newTarget = null;
                // Each item carries its index in Results, taken before anything is removed, so the
                // callback writes each new target to the matching row. Only the first callback's
                // old and new targets are kept, for the single log line.
                CurrentView.ReplaceAll(items.Select(x => new LocationParameter(x.Location, Results.IndexOf(x))).ToList(), (parameter, target) => {
                    if (isFirstItem) {
                        isFirstItem = false;

                        oldTarget = (string)this.Results[parameter.Index].Target;
                        newTarget = target;
                    }

                    this.Results[parameter.Index].Target = target;
                });
                PerfLog.AddPerfLog(String.Format("Replace All Address: {0} -> {1}", oldTarget, newTarget), LogType.Info);

                // Removal happens only after all replacements, because removing earlier would
                // shift the indices the callback relies on.
                var removeResults = Results.Where(x => !items.Contains(x)).ToList();
                foreach (var result in removeResults)
                    Results.Remove(result);

                if (removeResults.Count > 0) {
                    NotifyOfPropertyChange(() => CanReplace);
                    NotifyOfPropertyChange(() => CanReplaceAll);
                    messageService.ShowMessage("${res:Replace_PartTargetInvalid}", null);
                }
            } finally {
                if (dlg != null)
                    dlg.Dispose();
            }

            FsProjectService.IsClickReplaceAll = true;
            AddMessageShow();
        }

        /// <summary>
        /// Resolves LocatingManager from the resolver on each call, using the current project's
        /// locating service.
        /// </summary>
        private void Locate(SearchResultItem result) {
            var project = projectService.CurrentProject;
            resolver.Resolve<LocatingManager>().Locate(project.Services.LocatingService, result.Location, LocatingOption.Select);
        }

        private void SingleLocate(SearchResultItem result) {
            var project = projectService.CurrentProject;
            resolver.Resolve<LocatingManager>().Locate(project.Services.LocatingService, result.Location, LocatingOption.Focus);
        }

        /// <summary>
        /// Only PropertyChanged is detached here. CurrentView still refers to the disposed view
        /// afterwards.
        /// </summary>
        public void Dispose() {
            if(CurrentView != null)
                CurrentView.PropertyChanged -= OnCurrentViewPropertyChanged;

            if (CurrentView != null)
                ((IDisposable)CurrentView).Dispose();
        }

        /// <summary>
        /// Acts only for the address view when the search is by range and the replace is by offset.
        /// In every other case the shared range model is left as it was.
        /// </summary>
        public void AddRangeModel()
        {
            var vm = CurrentView as AddressSearchViewModel;
            if (vm == null) return;

            var searchModel = (AddressSearchModel)vm.Model.Search;
            var replaceModel = (AddressReplaceModel)vm.Model.Replace;
            if (!searchModel.ByRange || !replaceModel.ByOffset) return;

            var project = HmiServices.ProjectService.CurrentProject;
            // With no current project, service is null, both PLC ids are null, both variable-tag
            // flags are false, and the range is still recorded.
            FsServiceContainer service = project != null ? (FsServiceContainer)project.Services : null;

            // Both models must hold a DeviceId; Value throws InvalidOperationException when it is
            // null.
            Guid searchDeviceId = searchModel.DeviceId.Value;
            int? searchPlcId = service != null ? service.DeviceService.GetPLCIdByDeviceId(searchDeviceId) : null;
            bool isSearchVarTag = searchPlcId.HasValue && service.VariableTagLibraryService.IsVariableTagDevice(searchPlcId.Value);

            Guid replaceDeviceId = replaceModel.DeviceId.Value;
            int? replacePlcId = service != null ? service.DeviceService.GetPLCIdByDeviceId(replaceDeviceId) : null;
            bool isReplaceVarTag = replacePlcId.HasValue && service.VariableTagLibraryService.IsVariableTagDevice(replacePlcId.Value);

            // If either side belongs to a variable tag device, the range model is not touched.
            if (isReplaceVarTag || isSearchVarTag) return;

            // Copies the search bounds into the static model and marks it used, with no replace
            // executed yet.
            AddressHelper._searchRangeModel.MinRange = searchModel.MainAddressOfLower;
            AddressHelper._searchRangeModel.MaxRange = searchModel.MainAddressOfUpper;
            AddressHelper._searchRangeModel.IsExecuteReplace = false;
            AddressHelper._searchRangeModel.IsUsed = true;
        }

        /// <summary>
        /// Reads the shared range model after a replace. If it is marked used but IsExecuteReplace
        /// is still false, IsUsed is cleared and a message is shown. When IsExecuteReplace is true,
        /// both flags are left as they are.
        /// </summary>
        public void AddMessageShow()
        {
            if (AddressHelper._searchRangeModel.IsUsed)
            {
                if (AddressHelper._searchRangeModel.IsExecuteReplace)
                    return;

                AddressHelper._searchRangeModel.IsUsed = false;
                messageService.ShowMessage("${res:Replace_Target_NoValue}", null);
            }
        }
    }
}
