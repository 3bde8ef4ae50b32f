/*
 * Drives a search-and-replace panel: the constructor keys the injected providers by search type,
 * creates the first provider's view as CurrentView and fills the range labels. Find runs
 * CurrentView.Find inside a wait dialog, appends each result on the UI thread and selects the
 * first one when it finishes, while the _canFind flag blocks re-entry and gates the Can*
 * properties. Replace and ReplaceAll hand the work to CurrentView and drop results it rejects.
 * Both call AddRangeModel before replacing and AddMessageShow after, and these two share static
 * state in AddressHelper._searchRangeModel.
 */
using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Pads;
using FenviDor.Utility;
using FenviDor.Workbench;
using ICSharpCode.WpfDesign;
using Torvoto.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using Torvoto.Infrastructure;
using FenviDor.Project;

namespace FenviDor.Hmi.SearchAndReplace
{
	/// <summary>
	/// 搜索替换模型(以PropertyGrid形式搜索所有面板的指定属性)
	/// </summary>
	public class SearchAndReplaceViewModel : Screen, IDisposable
	{
		private readonly IMessageService _messageService;
		private readonly IAsynchronousWaitDialog _asynchronousWaitDialog;
		private readonly IStringParser _stringParser;
		private readonly IHmiProjectService _projectService;
		/// <summary>
		/// Resolved again on every locate call to obtain the LocatingManager.
		/// </summary>
		private readonly IDependencyResolver _resolver;

		/// <summary>
		/// Find clears this collection in place, while a refresh request from the view replaces it
		/// with a new instance.
		/// </summary>
		private ObservableCollection<SearchResultItem> _results;

		[NotNull]
		public ObservableCollection<SearchResultItem> Results
		{
			get
			{
				return _results;
			}
			private set
			{
				// Compares references, so assigning the same collection again raises no change
				// notification.
				if (value == _results)
				{
					return;
				}

				_results = value;

				NotifyOfPropertyChange(() => Results);
			}
		}

		#region Binding Properties

		private SearchAndReplaceType _searchAndReplaceType;
		
		/// <summary>
		/// 全局搜索替换类型(以PropertyGrid搜索标题,以Address模式搜索地址,以字符串搜索字符串等等等等)
		/// </summary>
		public SearchAndReplaceType SearchAndReplaceType
		{
			get
			{
				return _searchAndReplaceType;
			}
			set
			{
				if (value == _searchAndReplaceType)
				{
					return;
				}

				_searchAndReplaceType = value;

				// Forwards the new type to the active view; with no view the value is only stored.
				if (null != CurrentView)
				{
					CurrentView.SetSearchAndReplaceType(value);
				}

				NotifyOfPropertyChange(() => SearchAndReplaceType);
			}
		}

		private ObservableCollection<SearchTypePair> _searchTypes;

		public ObservableCollection<SearchTypePair> SearchTypes
		{
			get
			{
				return _searchTypes;
			}
			private set
			{
				if (value == _searchTypes)
				{
					return;
				}

				_searchTypes = value;

				NotifyOfPropertyChange(() => SearchTypes);
			}
		}

		private SearchType _searchType;

		public SearchType CurrentSearchType
		{
			get
			{
				return _searchType;
			}
			set
			{
				if (value == _searchType)
				{
					return;
				}
				_searchType = value;
				NotifyOfPropertyChange(() => CurrentSearchType);
			}
		}
		
		/// <summary>
		/// Only the constructor assigns this, through the private setter.
		/// </summary>
		private ISearchAndReplaceOperatable _currentView;

		public ISearchAndReplaceOperatable CurrentView
		{
			get
			{
				return _currentView;
			}
			private set
			{
				if (value == _currentView)
				{
					return;
				}

				// The outgoing view is unsubscribed and disposed before the new one is attached,
				// so a view must not be reused after being replaced.
				if (null != _currentView)
				{
					_currentView.PropertyChanged -= OnCurrentViewPropertyChanged;
					_currentView.RequestRefreshResults -= OnRequestRefreshResults;
					_currentView.Dispose();
				}

				_currentView = value;

				if (null != _currentView)
				{
					_currentView.PropertyChanged += OnCurrentViewPropertyChanged;
					_currentView.RequestRefreshResults += OnRequestRefreshResults;
				}

				NotifyOfPropertyChange(() => CurrentView);
			}
		}

		private SearchResultItem _selectedResult;

		public SearchResultItem SelectedResult
		{
			get
			{
				return _selectedResult;
			}
			set
			{
				if (value == _selectedResult)
				{
					return;
				}
				_selectedResult = value;
				NotifyOfPropertyChange(() => SelectedResult);
			}
		}


		/// <summary>
		/// Maps each range to the display text built in the constructor.
		/// </summary>
		private ObservableDictionary<SearchRange, string> _searchRanges;

		public ObservableDictionary<SearchRange, string> SearchRanges
		{
			get
			{
				return _searchRanges;
			}
			set
			{
				if (value == _searchRanges)
				{
					return;
				}

				_searchRanges = value;

				NotifyOfPropertyChange(() => SearchRanges);
			}
		}

		private SearchRange _searchRange;

		public SearchRange SearchRange
		{
			get
			{
				return _searchRange;
			}
			set
			{
				if (value == _searchRange)
				{
					return;
				}

				_searchRange = value;

				NotifyOfPropertyChange(() => SearchRange);

				// Notification comes before the view is told, and the view only hears of the range
				// when it differs from the stored one.
				if (null != CurrentView)
				{
					CurrentView.SetSearchRange(value);
				}
			}
		}

		#endregion Binding Properties

		#region binding Commands

		private ICommand _locateCommand;
		public ICommand LocateCommand
		{
			get
			{
				// Created lazily once and cached; this command locates with LocatingOption.None,
				// while SingleLocateCommand uses LocatingOption.Selected.
				return _locateCommand ?? (_locateCommand = new DelegateCommand<SearchResultItem>(LocateAction));
			}
		}

		private ICommand _singleLocateCommand;
		public ICommand SingleLocateCommand
		{
			get
			{
				return _singleLocateCommand ?? (_singleLocateCommand = new DelegateCommand<SearchResultItem>(SingleLocateAction));
			}
		}

		#endregion binding Commands


		public SearchAndReplaceViewModel(
			[NotNull] IEnumerable<ISearchAndReplaceProvider> providers, 
			[NotNull]IMessageService messageService, 
			[NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, 
			[NotNull]IStringParser stringParser,
			[NotNull]IHmiProjectService projectService,
			[NotNull]IDependencyResolver resolver
		)
		{
			// Checked on its own because the providers are only read here and never stored.
			if (providers == null)
				throw new ArgumentNullException("providers");

			_messageService = messageService ?? throw new ArgumentNullException("messageService");

			_asynchronousWaitDialog = asynchronousWaitDialog ?? throw new ArgumentNullException("asynchronousWaitDialog");

			_stringParser = stringParser ?? throw new ArgumentNullException("stringParser");

			_projectService = projectService ?? throw new ArgumentNullException("projectService");

			_resolver = resolver ?? throw new ArgumentNullException("resolver");

			// ToDictionary throws if two providers report the same SearchType.
			var searchTypeProviders = providers.ToDictionary(x => x.SearchType, x => x);

			SearchTypes = new ObservableCollection<SearchTypePair>(searchTypeProviders.Select(x => new SearchTypePair(x.Value.SearchType, x.Value.GetSearchTypeName())));

			// With no providers CurrentView stays null, which makes every Can* property false.
			if (searchTypeProviders.Count > 0)
			{
				var currentProvider = searchTypeProviders.First().Value;
				CurrentSearchType = currentProvider.SearchType;
				CurrentView = currentProvider.CreateView();
			}

			// Labels come from resource keys through the static string parser.
			var dict = new ObservableDictionary<SearchRange, string>
				{
					{SearchRange.CurrentProject,FenviDor.Services.Fs.StringParser.Parse("${res:SearchRange_AllProject}") },
					{SearchRange.CurrentWindow,FenviDor.Services.Fs.StringParser.Parse("${res:SearchRange_CurrentWindow}") },
					{SearchRange.CurrentSelected,FenviDor.Services.Fs.StringParser.Parse("${res:SearchRange_CurrentSelected}") }
				};

			SearchRanges = dict;
			// Runs after CurrentView is assigned, so the initial whole-project range can reach the
			// view.
			SearchRange = SearchRange.CurrentProject;

			// Results is assigned last, giving the Can* getters that read Results.Count a
			// collection from here on.
			Results = new ObservableCollection<SearchResultItem>();
		}

		/// <summary>
		/// Only these two property names of the view matter; every other change is ignored.
		/// </summary>
		private void OnCurrentViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CanSearching")
			{
				NotifyOfPropertyChange(() => CanFind);
				NotifyOfPropertyChange(() => CanFindNext);
			}
			else if (e.PropertyName == "CanReplace")
			{
				NotifyOfPropertyChange(() => CanReplace);
				NotifyOfPropertyChange(() => CanReplaceAll);
			}
		}

		private void OnRequestRefreshResults(object sender, RequestRefreshResultsEventArgs e)
		{
			// Copies each new result into a fresh item and replaces the whole list; the selection
			// is cleared because the old item is no longer in it.
			Results = new ObservableCollection<SearchResultItem>(e.NewResults.Select(x => new SearchResultItem(x.Location, x.Target)));
			SelectedResult = null;
			NotifyOfPropertyChange(() => CanReplace);
			NotifyOfPropertyChange(() => CanReplaceAll);
			NotifyOfPropertyChange(() => CanFindNext);
		}

		/// <summary>
		/// True while a search is running, which blocks a second Find and disables Find and
		/// FindNext.
		/// </summary>
		private bool _canFind;

		public bool CanFind
		{
			get
			{
				return CurrentView != null && CurrentView.CanSearching && !_canFind;
			}
		}

		/// <summary>
		/// 查找
		/// </summary>
		public void Find()
		{
			if (_canFind)
			{
				return;
			}

			IProgressMonitor dlg = null;
			_canFind = true;
			NotifyOfPropertyChange(() => CanFind);
			NotifyOfPropertyChange(() => CanFindNext);

			var designContext = ActiveGraphicsViewHelper.GetActiveDesignContext();
			var graphicsProvider = designContext.Services.GetGraphicsProvider();
			// Selected components are ordered by ZIndex so that the recorded selection matches the
			// order in which design-time components appear in the results.
			var items = designContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray().Select(graphicsProvider.GetGraphic).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();//设计时组件是依照ZIndex顺序排列在SearchResultItems中的,所以此处也要按ZIndex的大小遍历所选中的组件
			AddressSearchViewModel.SelectedComponentDic.Clear();//变量搜索只选中所选中的组件

			// The Where is evaluated while the loop adds keys, so a second graphic with an already
			// added UniqueId is skipped instead of making Add throw.
			foreach (var item in items.Where(item => !AddressSearchViewModel.SelectedComponentDic.ContainsKey(item.UniqueId.ToString())))
			{
				AddressSearchViewModel.SelectedComponentDic.Add(item.UniqueId.ToString(), item.UniqueId.ToString());//Key和Value的值都为组件的UniqueId.ToString()
			}

			Results.Clear();
			SelectedResult = null;

			// The dialog callback turns CurrentView.Find into an observable bound to the progress
			// monitor and delivers each SearchResult on the UI thread to Create_output. On error
			// it logs, disposes the dialog and clears the busy flag, and on completion it calls
			// FindFinished.
			dlg = _asynchronousWaitDialog.ShowWaitDialogForAsyncOperation2(_stringParser.Parse("${res:Search_SearchingTitle}"), (IProgressMonitor monitor) =>
			{
				ReactiveExtensions.Subscribe(ReactiveExtensions.ObserveOnUiThread(ReactiveExtensions.CreateObservable<SearchResult>(CurrentView.Find, monitor)), Create_output, exception =>
				{
					FenviDor.Services.Fs.LoggingService.Error("Find failed.", exception);

					// dlg is captured by the closure and only assigned once the dialog call
					// returns, hence the null check.
					if (null != dlg)
					{
						dlg.Dispose();
					}

					_canFind = false;
					NotifyOfPropertyChange(() => CanFind);
					NotifyOfPropertyChange(() => CanFindNext);
				}, FindFinished);
			});
		}

		private void Create_output(SearchResult output)
		{
			Results.Add(new SearchResultItem(output.Location, output.Target));
		}

		private void RefreshReplaceStates()
		{
			NotifyOfPropertyChange(() => CanReplace);
			NotifyOfPropertyChange(() => CanReplaceAll);
			NotifyOfPropertyChange(() => CanFindNext);
		}

		/// <summary>
		/// 查找完成后完成操作用的
		/// </summary>
		private void FindFinished()
		{
			// Zero results leave the selection null, which keeps Replace disabled.
			SelectedResult = Results.Count > 0 ? Results[0] : null;
			RefreshReplaceStates();
			_canFind = false;

			NotifyOfPropertyChange(() => CanFind);
			NotifyOfPropertyChange(() => CanFindNext);
		}

		#region FindNext

		public bool CanFindNext
		{
			get
			{
				return CurrentView != null && CurrentView.CanSearching && Results.Count > 0 && !_canFind;
			}
		}

		public void FindNext()
		{
			int index;
			// Traversal wraps around: with 3 results and the third selected, index becomes 3,
			// which is not below the count, so it resets to 0.
			if (null == SelectedResult)
			{
				index = 0;
			}
			else
			{
				// A selected item no longer in Results gives IndexOf -1, so the search restarts at
				// index 0.
				index = Results.IndexOf(SelectedResult) + 1;
			}

			if (index >= Results.Count)
			{
				index = 0;
			}

			SelectedResult = Results[index];

			// Each step also locates the result with LocatingOption.Selected.
			SingleLocateAction(SelectedResult);
		}

		#endregion FindNext

		#region Replace

		public bool CanReplace
		{
			get
			{
				return CurrentView != null && CurrentView.CanReplace && SelectedResult != null;
			}
		}

		/// <summary>
		/// 替换
		/// </summary>
		public void Replace()
		{
			// Range state is prepared before the view replaces anything, and AddMessageShow checks
			// it afterwards.
			AddRangeModel();
			if (CurrentView.CanReplaceItem(SelectedResult.Location))
			{
				var newTarget = CurrentView.Replace(SelectedResult.Location);
				// Records the old and new target as a user operation before the row is updated.
				PerfLog.AddPerfLog(string.Format("Replace Address: {0} -> {1}", SelectedResult.Target, newTarget), LogType.UserOperationLog);
				SelectedResult.Target = newTarget;
				if (CanFindNext)
				{
					FindNext();
				}
				AddMessageShow();
			}
			else
			{
				// A rejected location is reported and removed. SelectedResult still points at the
				// removed item, so the following FindNext finds index -1 and moves to the first
				// remaining result.
				_messageService.ShowMessage("${res:Replace_TargetInvalid}");
				Results.Remove(SelectedResult);
				NotifyOfPropertyChange(() => CanReplace);
				NotifyOfPropertyChange(() => CanReplaceAll);
				if (CanFindNext)
				{
					FindNext();
				}
			}
		}

		#endregion Replace

		public bool CanReplaceAll
		{
			get
			{
				return CurrentView != null && CurrentView.CanReplace && Results.Count > 0;
			}
		}

		/// <summary>
		/// 替换所有
		/// </summary>
		public void ReplaceAll()
		{
			AddRangeModel();
			var dlg = FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Search_ReplacingTitle}"), false, true);
			try
			{
				// The dialog is disposed in the finally block even if replacing throws.
				dlg.Progress = double.NaN;
				// Only locations the view accepts are replaced; each one is paired with its
				// current index in Results so the callback writes the new target back to the right
				// row.
				var items = Results.Where(r => CurrentView.CanReplaceItem(r.Location)).ToList();
				bool isFirstItem = true;
				string oldTarget = null, newTarget = null;
				CurrentView.ReplaceAll(items.Select(a => new LocationParameter(a.Location, Results.IndexOf(a))).ToList(), (parameter, target) =>
				{
					// Only the first replacement's old and new targets are logged; if nothing is
					// replaced both stay null and format as empty text.
					if (isFirstItem == true)
					{
						oldTarget = Results[parameter.Index].Target;
						newTarget = target;
						isFirstItem = false;
					}

					Results[parameter.Index].Target = target;
				});
				PerfLog.AddPerfLog(string.Format("Replace All Address: {0} -> {1}", oldTarget, newTarget), LogType.UserOperationLog);
				// Rejected rows are removed only after the replacement, so the indices used in the
				// callback stayed valid.
				var excludedItems = Results.Where(t => !items.Contains(t)).ToList();
				foreach (var excludedItem in excludedItems)
				{
					Results.Remove(excludedItem);
				}
				if (excludedItems.Count() > 0)
				{
					NotifyOfPropertyChange(() => CanReplace);
					NotifyOfPropertyChange(() => CanReplaceAll);
					_messageService.ShowMessage("${res:Replace_PartTargetInvalid}");
				}
			}
			finally
			{
				if (dlg != null)
				{
					dlg.Dispose();
				}
			}

			// Set only when replacing finished without an exception, since a throw skips the code
			// after the finally block.
			FsProjectService.IsClickReplaceAll = true;

			AddMessageShow();
		}

		private void LocateAction(SearchResultItem result)
		{
			var projcet = _projectService.CurrentProject;
			// Uses the locating service of the current project and leaves the located item
			// unselected.
			_resolver.Resolve<LocatingManager>().Locate(projcet.Services.LocatingService, result.Location, LocatingOption.None);
		}

		private void SingleLocateAction(SearchResultItem result) 
		{
			var projcet = _projectService.CurrentProject;
			_resolver.Resolve<LocatingManager>().Locate(projcet.Services.LocatingService, result.Location, LocatingOption.Selected);
		}

		public void Dispose()
		{
			// The view is unsubscribed and disposed, but CurrentView keeps its reference.
			if (CurrentView != null)
			{
				CurrentView.PropertyChanged -= OnCurrentViewPropertyChanged;
			}
			if (null != CurrentView)
			{
				CurrentView.Dispose();
			}
		}

		public void AddRangeModel()
		{
			// Acts only on an address search view that searches by range and replaces by offset.
			var searchchModel = CurrentView as AddressSearchViewModel;
			if (null != searchchModel)
			{
				if (!searchchModel.Model.Search.ByRange || !searchchModel.Model.Replace.ByOffset)
				{
					return;
				}

				var project = HmiServices.ProjectService.CurrentProject;
				var service = project != null ? project.Services : null;//当前项目的服务集

				var searchDeviceId = searchchModel.Model.Search.DeviceId.Value;
				// With no current project the PLC id is null, so the device counts as not being a
				// variable-tag device.
				var plcId = service != null ? service.DeviceService.GetPLCIdByDeviceId(searchDeviceId) : null;
				bool isSearchVariableTag = plcId.HasValue && service.VariableTagLibraryService.IsVariableTagDevice(plcId.Value);

				var replaceDeviceId = searchchModel.Model.Replace.DeviceId.Value;
				var cPLCId = service != null ? service.DeviceService.GetPLCIdByDeviceId(replaceDeviceId) : null;
				bool isReplaceVariableTag = cPLCId.HasValue && service.VariableTagLibraryService.IsVariableTagDevice(cPLCId.Value);

				// When neither device is a variable-tag device, the search bounds are written into
				// the shared static range model, marked used and not yet executed.
				if (!isReplaceVariableTag && !isSearchVariableTag)
				{
					AddressHelper._searchRangeModel.MinRange = searchchModel.Model.Search.MainAddressOfLower;
					AddressHelper._searchRangeModel.MaxRange = searchchModel.Model.Search.MainAddressOfUpper;
					AddressHelper._searchRangeModel.IsExecuteReplace = false;
					AddressHelper._searchRangeModel.IsUsed = true;
				}
			}
		}

		public void AddMessageShow()
		{
			// The warning appears once: IsUsed is cleared here, so the next call stays silent
			// until AddRangeModel marks the model used again.
			if (AddressHelper._searchRangeModel.IsUsed && !AddressHelper._searchRangeModel.IsExecuteReplace)
			{
				AddressHelper._searchRangeModel.IsUsed = false;
				_messageService.ShowMessage("${res:Replace_Target_NoValue}");
			}
		}
    }
}
