/*
 * Backs the search-and-replace pad with three modes (bit address, word address and text), each
 * with its own result list, chosen by SearchMode and mirrored by TabItemIndex. Address searches
 * match the project's address references against the current search model and attach locations
 * gathered by the address search helpers. Address replacements run through a replacement context
 * that is started and ended around each single replacement or batch. Text searches stream hits
 * onto the UI thread behind a wait dialog, and text replacements go through SearchManager or a
 * label owner's property. ReInit must supply a project before searching or replacing, and the Can*
 * guards Caliburn.Micro pairs with the actions are re-raised whenever their inputs change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Csla.Reflection;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Reference;
using FenviDor.View;
using Torvoto.Presentation.Services;
using Caliburn.Micro;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using FsServices = FenviDor.Services.Fs;
using IoC = Torvoto.Infrastructure.IoC;
using MessageService = Torvoto.Presentation.Services.MessageService;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.Pads.SearchAndReplace
{
    /// <summary>
    /// 查找和替换的ViewModel。
    /// </summary>
    public class SearchAndReplaceViewModel : ScreenBase<object>
    {
        /// <summary>
        /// 地址替换上下文构造器。
        /// </summary>
        private readonly IAddressReplacementContextFactory _addressReplacementContextFactory;
        /// <summary>
        /// 当前Fs2项目。
        /// </summary>
        private FsProject _fsProject;
        /// <summary>
        /// 当前Fs2项目。
        /// </summary>
        private IHmiProject _project;

        /// <summary>
        /// Has no equality guard, so every set re-raises the mode, the mode-dependent result list
        /// and the three address guards before syncing the tab.
        /// </summary>
        public SearchAndReplaceModes SearchMode
        {
            get { return searchMode; }
            set
            {
                searchMode = value;
                NotifyOfPropertyChange(() => SearchMode);
                NotifyOfPropertyChange(() => CurrentSearchResults);

                NotifyOfPropertyChange(() => CanSearchAddress);
                NotifyOfPropertyChange(() => CanReplaceAddress);
                NotifyOfPropertyChange(() => CanReplaceAllAddresses);
                // Any mode whose value is at least Text's selects tab 1, the others tab 0;
                // TabItemIndex's own guard ends the round trip, since choosing tab 1 sets
                // SearchMode to Text, which sets the index to 1 again and returns at once.
                TabItemIndex = value >= SearchAndReplaceModes.Text ? 1 : 0;
            }
        }


        public TextSearchScope SelectedTextSearchScopes
        {
            get { return selectedTextSearchScopes; }
            set
            {
                if (value == selectedTextSearchScopes) return;
                selectedTextSearchScopes = value;
                NotifyOfPropertyChange(() => SelectedTextSearchScopes);
            }
        }

        public bool CaseSensitive
        {
            get { return caseSensitive; }
            set
            {
                if (value.Equals(caseSensitive)) return;
                caseSensitive = value;
                NotifyOfPropertyChange(() => CaseSensitive);
            }
        }


        public bool ExactlyMatch
        {
            get { return exactlyMatch; }
            set
            {
                if (value.Equals(exactlyMatch)) return;
                exactlyMatch = value;
                NotifyOfPropertyChange(() => ExactlyMatch);
            }
        }


        public string TextToSearch
        {
            get { return textToSearch; }
            set
            {
                if (value == textToSearch) return;
                textToSearch = value;
                NotifyOfPropertyChange(() => TextToSearch);
                // CanSearchText depends only on this text, so it is re-read on every edit.
                NotifyOfPropertyChange(() => CanSearchText);
            }
        }


        public string ReplacementText
        {
            get { return replacementText; }
            set
            {
                if (value == replacementText) return;
                replacementText = value;
                NotifyOfPropertyChange(() => ReplacementText);
                // Both text-replace guards require a non-blank replacement.
                NotifyOfPropertyChange(() => CanReplaceText);
                NotifyOfPropertyChange(() => CanReplaceAllText);
            }
        }

        /// <summary>
        /// TabControl的当前Tab页的Index。
        /// </summary>
        public int TabItemIndex
        {
            get { return tabItemIndex; }
            set
            {
                if (value == tabItemIndex) return;
                tabItemIndex = value;
                NotifyOfPropertyChange(() => TabItemIndex);
                // The tab picked is the mode searched: the text tab text, the address tab the bit or word kind.
                if (value == 1)
                    SearchMode = SearchAndReplaceModes.Text;
                else if (SearchMode == SearchAndReplaceModes.Text)
                    SearchMode = SearchAndReplaceModes.BitAddress;
            }
        }
        /// <summary>
        /// 要进行查找的位地址。
        /// </summary>
        public SearchAddressModel BitAddress { get; set; }
        /// <summary>
        /// 要进行查找的字地址。
        /// </summary>
        public SearchAddressModel WordAddress { get; set; }
        /// <summary>
        /// 要进行替换时新位地址。
        /// </summary>
        public SearchAddressModel BitAddressReplacement { get; set; }
        /// <summary>
        /// 要进行替换时新字地址。
        /// </summary>
        public SearchAddressModel WordAddressReplacement { get; set; }

        public ICommand LocateCommand
        {
            get
            {
                // Created on first read; it can execute only for a non-null result, so Locate
                // never receives null through it.
                return locateCommand ??
                       (locateCommand = new DelegateCommand<ISearchResult>(Locate, f => f != null));
            }
        }

        public ISearchResult SelectedSearchResult
        {
            get { return _selectedSearchResult; }
            set
            {
                if (Equals(value, _selectedSearchResult)) return;
                _selectedSearchResult = value;
                NotifyOfPropertyChange(() => SelectedSearchResult);
                // Selecting or clearing a result enables or disables the single-result replace
                // actions.
                NotifyOfPropertyChange(() => CanReplaceText);
                NotifyOfPropertyChange(() => CanReplaceAddress);
            }
        }

        /// <summary>
        /// 定位元素到该地方。
        /// </summary>
        /// <param name="obj"></param>
        private void Locate(ISearchResult obj)
        {
            // Locates through the project's own locating service at the location the search
            // attached to the result.
            var locatingService = _project.Services.LocatingService;
            IoC.Resolve<LocatingManager>().Locate(locatingService, obj.NewLocation);
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="addressReplacementContextFactory">地址替换上下文构造器。</param>
        public SearchAndReplaceViewModel([NotNull] IAddressReplacementContextFactory addressReplacementContextFactory)
        {
            if (addressReplacementContextFactory == null)
                throw new ArgumentNullException(nameof(addressReplacementContextFactory));
            _addressReplacementContextFactory = addressReplacementContextFactory;

            // Each mode keeps separate search and replacement models, so switching tabs keeps what
            // was entered for the other mode.
            BitAddress = SearchAddressModel.CreateAsChild();
            BitAddress.AddressType = AddressType.Bit;
            BitAddress.Mode = SearchOrReplace.Search;

            WordAddress = SearchAddressModel.CreateAsChild();
            WordAddress.AddressType = AddressType.Word;
            WordAddress.Mode = SearchOrReplace.Search;

            BitAddressReplacement = SearchAddressModel.CreateAsChild();
            BitAddressReplacement.AddressType = AddressType.Bit;
            BitAddressReplacement.Mode = SearchOrReplace.Replace;

            WordAddressReplacement = SearchAddressModel.CreateAsChild();
            WordAddressReplacement.AddressType = AddressType.Word;
            WordAddressReplacement.Mode = SearchOrReplace.Replace;

            SelectedTextSearchScopes = TextSearchScope.TextLib | TextSearchScope.TextLabel |
                                       TextSearchScope.ComponentDescription;
        }

        /// <summary>
        /// Called on every project load; it swaps in the project but keeps the models the user has
        /// already filled in.
        /// </summary>
        public void ReInit(FsProject project)
        {
            _fsProject = project;
            _project = project.ProjectContext;

            //判断地址设备是否存在（是否识别）。
            var mgr = IoC.Resolve<IAddressDeviceManager>();
            // A device id the manager recognises is kept across projects; one it does not know is
            // replaced by the project's HMI device. Only the two search models are checked here.
            if (mgr.GetAddressDeviceInfo(BitAddress.DeviceId) == null)
            {
                BitAddress.DeviceId = project.HMIInfo.DeviceId;
            }
            if (mgr.GetAddressDeviceInfo(WordAddress.DeviceId) == null)
            {
                WordAddress.DeviceId = project.HMIInfo.DeviceId;
            }
        }

        private bool useAddressAutoAdjustment;
        private SearchAndReplaceModes searchMode;
        private int tabItemIndex;
        private TextSearchScope selectedTextSearchScopes;
        private bool caseSensitive;
        private bool exactlyMatch;
        private string textToSearch;
        private string replacementText;
        private ICommand locateCommand;
        private ISearchResult _selectedSearchResult;



        /// <summary>
        /// ObservableCollections, so the bound result view follows Add and Clear;
        /// CurrentSearchResults picks one of them by mode.
        /// </summary>
        IList<ISearchResult> bitAddressSearchResults = new ObservableCollection<ISearchResult>();
        IList<ISearchResult> wordAddressSearchResults = new ObservableCollection<ISearchResult>();
        IList<ISearchResult> textSearchResults = new ObservableCollection<ISearchResult>();


        protected override object CreateView()
        {
            return new SearchAndReplaceView();
        }

        public bool UseAddressAutoAdjustment
        {
            get { return useAddressAutoAdjustment; }
            set
            {
                if (value.Equals(useAddressAutoAdjustment)) return;
                useAddressAutoAdjustment = value;
                NotifyOfPropertyChange(() => UseAddressAutoAdjustment);
            }
        }

        public IList<ISearchResult> BitAddressSearchResults
        {
            get { return bitAddressSearchResults; }
            set { bitAddressSearchResults = value; }
        }

        /// <summary>
        /// Reading this in any mode other than the three throws NotSupportedException, and
        /// SearchMode's setter makes bindings read it on every change.
        /// </summary>
        public IList<ISearchResult> CurrentSearchResults
        {
            get
            {
                switch (SearchMode)
                {
                    case SearchAndReplaceModes.BitAddress:
                        return BitAddressSearchResults;
                    case SearchAndReplaceModes.WordAddress:
                        return wordAddressSearchResults;
                    case SearchAndReplaceModes.Text:
                        return textSearchResults;
                    default:
                        throw new NotSupportedException();
                }
            }
        }


        /// <summary>
        /// Null in Text mode, which makes CanSearchAddress false; CurrentReplacementAddress does
        /// the same for the address replace guards.
        /// </summary>
        private SearchAddressModel CurrentSearchAddress
        {
            get
            {
                switch (SearchMode)
                {
                    case SearchAndReplaceModes.BitAddress:
                        return BitAddress;
                    case SearchAndReplaceModes.WordAddress:
                        return WordAddress;
                    default:
                        return null;
                }
            }
        }
        private SearchAddressModel CurrentReplacementAddress
        {
            get
            {
                switch (SearchMode)
                {
                    case SearchAndReplaceModes.BitAddress:
                        return BitAddressReplacement;
                    case SearchAndReplaceModes.WordAddress:
                        return WordAddressReplacement;
                    default:
                        return null;
                }
            }
        }

        public void SelectSearchAddress()
        {
            // The dialog receives the current mode's model itself; CanSearchAddress is re-read
            // after ShowDialog returns, so the search button follows the model's state after the
            // dialog.
            var vm = new SearchAddressViewModel(CurrentSearchAddress, true, true, false);
            IoC.Resolve<IWindowManager>().ShowDialog(vm);
            NotifyOfPropertyChange(() => CanSearchAddress);
        }

        public void SelectReplacementAddress()
        {
            var vm = new SearchAddressViewModel(CurrentReplacementAddress, true, true, false);
            IoC.Resolve<IWindowManager>().ShowDialog(vm);
            // Both replace-address guards depend on the replacement model, so both are re-read.
            NotifyOfPropertyChange(() => CanReplaceAllAddresses);
            NotifyOfPropertyChange(() => CanReplaceAddress);
        }

        public bool CanSearchAddress
        {
            get { return CurrentSearchAddress != null && !CurrentSearchAddress.IsEmpty; }
        }

        public async void SearchAddress()
        {
            // Only the current mode's list is emptied; the other address mode keeps its results.
            CurrentSearchResults.Clear();

            var addrRefProvider = IoC.Resolve<IAddressReference>();
            // The locations are those at which the project's address providers find the same addresses.
            // Awaited, not waited on: the search reads the open windows through the UI thread, which stays free meanwhile.
            var found = new List<FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult>();
            // The callback adds under a lock because results may arrive from other threads; found
            // is complete once the await returns, before any location is taken from it.
            await HmiAddressSearchAndReplace.AddressSearchHelpers.Find(_project, AddressSearchReplaceHelper.ToOptions(CurrentSearchAddress),
                new FenviDor.Progress.ProgressMonitor(), result => { lock (found) found.Add(result); }, null);
            // Produces one row per key and reference pair: a matching address referenced three
            // times gives three rows, which draw locations from found one after another. Example:
            // key X referenced twice, with one hit for X in found, gives the first row that
            // location and the second an empty one.
            var addresses = addrRefProvider.Keys.Where(key => AddressSearchReplaceHelper.IsMatch(key, CurrentSearchAddress)).SelectMany(
                key => addrRefProvider.GetReferences(key),
                (key, ri) => new AddressSearchResult
                {
                    Address = key,
                    OwnerForLocating = ri.Reference,
                    PropertyNameForLocating = ri.PropertyName,
                    NewLocation = TakeLocation(found, key)
                }).ToArray();
            //然后出来结果
            CurrentSearchResults.AddRange(addresses);

            NotifyOfPropertyChange<IList<ISearchResult>>(() => CurrentSearchResults);
            // Selecting the first hit raises the single-result replace guards through
            // SelectedSearchResult.
            if (addresses.Length != 0)
            {
                SelectedSearchResult = addresses[0];
            }
        }

        /// <summary>
        /// The location at which the providers found this very address (the models of open windows hold it), else
        /// one found for an address that reads the same (a closed window is searched in a model loaded from its
        /// file); each location is handed out once. An address no provider finds gets an empty location, which
        /// the locating service refuses.
        /// </summary>
        private Location TakeLocation(IList<FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult> found, AddressInfo address)
        {
            var services = _project.Services;
            // Both sides of the fallback comparison are rendered with the project's device and
            // label services, so equal text means the same abbreviation under this project.
            var text = AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService);
            var match = found.FirstOrDefault(result => ReferenceEquals(result.Address, address))
                        ?? found.FirstOrDefault(result => AddressHelper.GetAbbreviation(result.Address, services.DeviceService, services.AddressLabelService) == text);
            if (match == null)
            {
                return new Location();
            }
            found.Remove(match);
            return match.Location;
        }

        public void ReplaceAddress()
        {
            // Only address results are replaced; with any other selection nothing happens and no
            // message appears.
            var searchResult = SelectedSearchResult as AddressSearchResult;
            if (searchResult != null)
            {
                bool isReplaced = ReplaceAddressCore(searchResult);
                if (isReplaced)
                {
                    MessageService.Show(StringParser.Parse("${res:成功替换。}"), StringParser.Parse("${res:查找与替换}"),
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageService.Show(StringParser.Parse("${res:未进行任何替换操作。}"), StringParser.Parse("${res:查找与替换}"),
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        private bool ReplaceAddressCore(AddressSearchResult addressSearchResult)
        {
            // A fresh context for each single replacement, with the replacement bracketed by
            // StartReplacement and EndReplacement; the boolean from DoAddressReplacement decides
            // which message ReplaceAddress shows.
            var addressReplacementContext = _addressReplacementContextFactory.Create(_fsProject);
            addressReplacementContext.StartReplacement();
            bool result = addressReplacementContext.DoAddressReplacement(addressSearchResult.Address, CurrentReplacementAddress);
            addressReplacementContext.EndReplacement();
            return result;
        }

        public void ReplaceAllAddresses()
        {
            // One context brackets the whole batch instead of one per result.
            var addressReplacementContext = _addressReplacementContextFactory.Create(_fsProject);
            addressReplacementContext.StartReplacement();
            // Count runs the predicate on every address result, so each one is attempted and only
            // those returning true are counted. Example: five rows with three replaced puts 3 into
            // the success text.
            int replaceCount = CurrentSearchResults.OfType<AddressSearchResult>().Count(result =>
                {
                    return addressReplacementContext.DoAddressReplacement(result.Address, CurrentReplacementAddress);
                });
            addressReplacementContext.EndReplacement();

            if (replaceCount > 0)
            {
                MessageService.Show(string.Format(StringParser.Parse("${res:成功替换几处。}"), replaceCount), StringParser.Parse("${res:查找与替换}"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageService.Show(StringParser.Parse("${res:未进行任何替换操作。}"), StringParser.Parse("${res:查找与替换}"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }


        public void SearchText()
        {
            // Clears the text list itself, whatever mode is current.
            textSearchResults.Clear();
            //搜索选项
            var searchOption = new TextSearchOption(CaseSensitive, ExactlyMatch, TextToSearch);

            FsServices.AsynchronousWaitDialog.ShowWaitDialogForAsyncOperation(FsServices.StringParser.Parse("正在查找..."), monitor =>
            {
                // SearchAsync reports each hit through the action; ObserveOnUiThread moves the
                // hits onto the UI thread, where the bound collection may be changed, and each one
                // appears as soon as it arrives.
                var r = ReactiveExtensions.CreateObservable<TextSearchResult>(
                    (searchMonitor, action) => SearchManager.SearchAsync(_project, searchOption, searchMonitor, action), monitor)
                    .ObserveOnUiThread();

                r.Subscribe(result => textSearchResults.Add(new TextSearchResultImpl(result)),
                    exception => { ICSharpCode.Core.MessageService.ShowException(exception); },
                    () =>
                    {
                        // The guards are re-read only at completion, because adding to the list
                        // does not raise their change.
                        NotifyOfPropertyChange<IList<ISearchResult>>(() => CurrentSearchResults);

                        NotifyOfPropertyChange(() => CanReplaceAllText);
                        NotifyOfPropertyChange(() => CanReplaceText);
                    });
            }, false);
        }


        public bool CanSearchText
        {
            // Whitespace-only text counts as empty here and in the replace guards, so neither a
            // blank search nor a blank replacement can be started through them.
            get { return !string.IsNullOrWhiteSpace(TextToSearch); }
        }
        public bool CanReplaceText
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ReplacementText) && this.SelectedSearchResult != null;
            }
        }
        public bool CanReplaceAddress
        {
            // Needs a selection and a non-empty replacement model for the current address mode; in
            // Text mode the model is null and this is false.
            get { return this.SelectedSearchResult != null && CurrentReplacementAddress != null && !CurrentReplacementAddress.IsEmpty; }
        }

        public bool CanReplaceAllText
        {
            get
            {
                // Checks the current mode's list, which is the text list while the text tab is
                // selected.
                return !string.IsNullOrWhiteSpace(ReplacementText) && this.CurrentSearchResults != null && this.CurrentSearchResults.Count > 0;
            }
        }

        public bool CanReplaceAllAddresses
        {
            get
            {
                return this.CurrentSearchResults != null && this.CurrentSearchResults.Count > 0 && CurrentReplacementAddress != null && !CurrentReplacementAddress.IsEmpty;
            }
        }

        public void ReplaceAllText()
        {
            // Runs against the current mode's list: a text hit is replaced at the place the search found it (one that
            // already reads as the replacement is left), a TextLabelSearchResult through its owner.
            int replaceCount = CurrentSearchResults.Count(result =>
            {
                var textHit = result as TextSearchResultImpl;
                if (textHit == null)
                    return ReplaceTextCore(result);
                if (textHit.Content == ReplacementText)
                    return false;
                // The hit is counted as replaced once Replace returns; no result from Replace is
                // read.
                SearchManager.Replace(_project, textHit.NewLocation, ReplacementText);
                return true;
            });

            // The count is formatted into the resource text; zero shows the no-replacement message
            // instead.
            if (replaceCount > 0)
            {
                MessageService.Show(string.Format(StringParser.Parse("${res:成功替换几处。}"), replaceCount), StringParser.Parse("${res:查找与替换}"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageService.Show(StringParser.Parse("${res:未进行任何替换操作。}"), StringParser.Parse("${res:查找与替换}"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        public void ReplaceText()
        {
            // Works on the selection through its NewLocation, whatever kind of result it is; the
            // guard ensures a selection and a non-blank replacement exist.
            SearchManager.Replace(_project, SelectedSearchResult.NewLocation, ReplacementText);
            FsServices.MessageService.ShowMessage(StringParser.Parse("${res:成功替换。}"));
        }

        /// <summary>
        /// 替换文本。
        /// </summary>
        /// <param name="searchResult">要替换的搜索结果。</param>
        /// <returns>返回值 - 真表示已成功替换；假表示未替换。</returns>
        public bool ReplaceTextCore(ISearchResult searchResult)
        {
            bool isReplaced = false;
            // Only TextLabelSearchResult is handled; any other result returns false.
            var result = searchResult as TextLabelSearchResult;
            if (result != null)
            {
                var localizedText = result.Owner as ILocalizedText;
                // Fast path for an ILocalizedText owner's Text. An owner whose Text already equals
                // the replacement falls into the reflection branch, which also ends with false.
                if (localizedText != null && result.PropertyName == "Text" && localizedText.Text != ReplacementText)
                {
                    localizedText.Text = ReplacementText;
                    isReplaced = true;
                }
                else
                {
                    try
                    {
                        // Any exception from the getter, the string cast or the setter is caught
                        // and leaves the result false. Example: a property holding "Start" with
                        // replacement "Run" is set and returns true; holding "Run" already, it
                        // returns false.
                        var value = (string) MethodCaller.CallPropertyGetter(result.Owner, result.PropertyName);
                        if (ReplacementText != value)
                        {
                            MethodCaller.CallPropertySetter(result.Owner, result.PropertyName, ReplacementText);
                            isReplaced = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return isReplaced;
        }

        public void OnProjectClosed()
        {
            // Called by the pad when the project closes; the project references stay until the
            // next ReInit.
            ClearResults();
        }

        private void ClearResults()
        {
            textSearchResults.Clear();
            bitAddressSearchResults.Clear();
            wordAddressSearchResults.Clear();
        }
    }
}
