/*
 * Drives an address search-and-replace pane over one HMI project. It wraps an
 * AddressSearchAndReplaceModel built from the project's device service, turns the model's Search
 * and Replace halves into option objects filled in with the project's services, and hands them to
 * AddressSearchHelpers to find addresses, replace one location or replace many. Every address that
 * comes back is turned into display text by FormatAddress. Edits inside the model raise change
 * notices for CanSearching and CanReplace. A new AddressType is copied into both halves and sends
 * an empty result list through RequestRefreshResults, and the tag pickers write the chosen tag
 * name back into the matching half.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using Csla.Core;
using HmiAddressSearchAndReplace;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    public class AddressSearchViewModel : Screen, ISearchAndReplaceOperatable
    {
        /// <summary>
        /// Attaches both model change handlers so the Can flags follow edits made anywhere inside
        /// the model's Search and Replace parts.
        /// </summary>
        public AddressSearchViewModel([NotNull] IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            this.hmiProject = project;

            Model = AddressSearchAndReplaceModel.Create(project.Services.DeviceService);
            Model.PropertyChanged += OnModelPropertyChanged;
            Model.ChildChanged += OnModelChildChanged;
        }

		/// <summary>
		/// Static, so every instance shares the same contents; Find passes it into Search.ToOptions
		/// with the current SearchRange.
		/// </summary>
		public static Dictionary<string, string> SelectedComponentDic = new Dictionary<string, string>();

        public SearchAndReplaceType SearchAndReplaceType
        {
            get { return this.searchAndReplaceType; }

            private set
            {
				
                // Assigning the current value again raises no change notice.
                if (value == this.searchAndReplaceType)
                    return;

                this.searchAndReplaceType = value;
                NotifyOfPropertyChange(() => this.SearchAndReplaceType);
            }
        }
        
        public AddressType AddressType
        {
            get { return this.addressType; }
            set 
            {
                // Setting the same type again does nothing, so results are not cleared. A new
                // value reaches both model halves and clears results before the change notice goes
                // out.
                if (value == this.addressType)
                    return;

                this.addressType = value;
                OnAddressTypeChanged();
                NotifyOfPropertyChange(() => this.AddressType);
            }
        }

		public AddressSearchAndReplaceModel Model
		{
			get { return this.model; }
			private set
			{
				if (value == this.model)
					return;
 
				this.model = value;

				NotifyOfPropertyChange(() => this.Model);
			}
		}

        /// <summary>
        /// Set only through SetSearchRange and read only by Find; the replace paths do not use it.
        /// </summary>
        public SearchRange SearchRange
        {
            get { return this.searchRange; }
            private set { this.searchRange = value; }
        }

        public void SetSearchRange(SearchRange searchRange)
        {
            SearchRange = searchRange;
        }


        /// <summary>
        /// Lock-free add and remove: read the delegate, build the combined (or reduced) one, and
        /// let CompareExchange store it only if the field still holds what was read. Otherwise
        /// retry with the newer value, so concurrent subscribers are not lost.
        /// </summary>
        public event EventHandler<RequestRefreshResultsEventArgs> RequestRefreshResults
        {
            add
            {
                var handler = this.requestRefreshResults;
                EventHandler<RequestRefreshResultsEventArgs> assumed;
                do
                {
                    assumed = handler;
                    var newHandler = (EventHandler<RequestRefreshResultsEventArgs>) Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.requestRefreshResults, newHandler, assumed);
                } while (handler != assumed);
            }
            remove
            {
                var handler = this.requestRefreshResults;
                EventHandler<RequestRefreshResultsEventArgs> assumed;
                do
                {
                    assumed = handler;
                    var newHandler = (EventHandler<RequestRefreshResultsEventArgs>) Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.requestRefreshResults, newHandler, assumed);
                } while (handler != assumed);
            }
        }

        /// <summary>
        /// Both flags are recomputed from model validity on every read; the two handlers below only
        /// announce that they may have changed.
        /// </summary>
        public bool CanSearching => Model.Search.IsValid;
        public bool CanReplace => Model.Replace.IsValid;

        /// <summary>
        /// Raises notices for both flags whatever child changed, since either half's validity may
        /// depend on it.
        /// </summary>
        private void OnModelChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanSearching);
            NotifyOfPropertyChange(() => CanReplace);
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanSearching);
            NotifyOfPropertyChange(() => CanReplace);
        }

        private void OnAddressTypeChanged()
        {
            Model.Search.AddressType = AddressType;
            Model.Replace.AddressType = AddressType;
            // Sending an empty sequence lets listeners drop results that were found under the
            // previous address type.
            OnRequestRefreshResults(new RequestRefreshResultsEventArgs(Enumerable.Empty<SearchResult>()));
        }

        public void SetSearchAndReplaceType(SearchAndReplaceType searchType)
        {
            SearchAndReplaceType = searchType;
        }

		/// <summary>
		/// Builds search options from the Search half, the range and the shared dictionary, then
		/// adds four project services. Each raw hit is wrapped as a SearchResult carrying the
		/// formatted address before the caller sees it.
		/// </summary>
		public Task Find(IProgressMonitor monitor, Action<SearchResult> callback)
		{
		    AddressSearchOptions options = this.Model.Search.ToOptions(SearchRange, SelectedComponentDic);
            options.AddressLabelService = hmiProject.Services.AddressLabelService;
            options.DeviceService = hmiProject.Services.DeviceService;
            options.DeviceTagService = hmiProject.Services.DeviceTagLibraryService;
            options.VariableTagService = hmiProject.Services.VariableTagLibraryService;
            return AddressSearchHelpers.Find(hmiProject, options, monitor,
				result => callback(new SearchResult(result.Location, FormatAddress(result.Address))), null);
		}

        /// <summary>
        /// Picks display text by the kind of PLC behind the device. With no PLC id it falls back to
        /// the abbreviation. A variable-tag device shows the tag name, with MainAddress in brackets
        /// for array tags: tag "Speed" with MainAddress 3 gives "Speed[3]". A tag device shows the
        /// bare tag name, and any other device uses the abbreviation.
        /// </summary>
        private string FormatAddress(IAddress a)
		{
		    int? plcId = hmiProject.Services.DeviceService.GetPLCIdByDeviceId(a.DeviceId);
		    if (!plcId.HasValue)
		    {
		        return FenviDor.Hmi.Address.AddressHelper.GetAbbreviation(a, hmiProject.Services.DeviceService, hmiProject.Services.AddressLabelService);
		    }

		    if (hmiProject.Services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
		    {
		        var item = hmiProject.Services.VariableTagLibraryService.GetVariableTagByName(a.TagName, a.DeviceId);
		        if (item != null && item.IsArray)
		        {
		            return string.Format("{0}[{1}]", a.TagName, a.MainAddress);
		        }
		        return a.TagName;
		    }

		    if (hmiProject.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value))
		    {
		        return a.TagName;
		    }

            return FenviDor.Hmi.Address.AddressHelper.GetAbbreviation(a, hmiProject.Services.DeviceService, hmiProject.Services.AddressLabelService);
		}
		/// <summary>
		/// Replaces the address at one location using options from the Replace half, and returns
		/// the new address as display text.
		/// </summary>
		public string Replace(Location location)
		{
			IAddress replacedAddress = AddressSearchHelpers.Replace(hmiProject, location, CreateReplaceOptions());
			return FormatAddress(replacedAddress);
		}

		/// <summary>
		/// Options come from the Search half, not the Replace half, combined with the given target
		/// address and source tag.
		/// </summary>
		public string ReplaceTranslation([NotNull] Location location, AddressInfo address, string sourceTag)
		{
			IWritableAddress add = address;
            AddressReplaceOptions options = this.Model.Search.ToOptionsReplaceTranslationTranslation(add, sourceTag);
            IAddress replacedAddress = AddressSearchHelpers.Replace(hmiProject, location, options);
            return FormatAddress(replacedAddress);
		}

        /// <summary>
        /// Only asks the locating service whether the location can be reached; the address itself
        /// is not checked.
        /// </summary>
        public bool CanReplaceItem(Location location)
		{
			return this.hmiProject.Services.LocatingService.CanLocate(location);
        }

        /// <summary>
        /// One options object is built and reused for every item. Each replaced address is
        /// formatted before it is reported to replacedAction.
        /// </summary>
        public void ReplaceAll(IEnumerable<LocationParameter> items, Action<LocationParameter, string> replacedAction)
        {
            AddressReplaceOptions options = CreateReplaceOptions();
            AddressSearchHelpers.ReplaceAll(hmiProject, items, options,
                (parameter, address) =>
                    {
                        var s = FormatAddress(address);
                        replacedAction(parameter, s);
                    });
        }


        /// <summary>
        /// Turns the Replace half into options and adjusts them using the Search half. The PLC
        /// lookup goes through the global current project rather than hmiProject.
        /// </summary>
        private AddressReplaceOptions CreateReplaceOptions()
        {
		    var repModel = Model.Replace.ToOptions();

            var currentProject = HmiServices.ProjectService.CurrentProject;
            var deviceService = currentProject?.Services.DeviceService;
            IVariableTagLibraryService serviceVariable = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
            // With no current project or no search device, plcId stays null.
            int? plcId = deviceService == null || !Model.Search.DeviceId.HasValue ? null : deviceService
                .GetPLCIdByDeviceId(Model.Search.DeviceId.Value);
            // When the search device is a variable-tag device, SourceTag gets the search tag name
            // and offset replacement is turned off.
            bool isVariableTag = plcId.HasValue &&
                                 serviceVariable.IsVariableTagDevice(plcId.Value);

            if (isVariableTag)
            {
                repModel.SourceTag = Model.Search.TagName;
            }

            var searchModel = Model.Search;
            // ByOffset keeps the Replace half's value only when the search is both by range and by
            // register on a non-variable-tag device. Any other mix forces it to false.
            if (!searchModel.ByRange || !searchModel.ByRegister || isVariableTag)
            {
                repModel.ByOffset = false;
            }
            // The lower bound of the search range is always copied as the offset base, even when
            // ByOffset was just cleared.
            repModel.BaseOffsetMainAddress = searchModel.MainAddressOfLower;
            repModel.BaseOffsetSubAddress = searchModel.SubAddressOfLower;

            repModel.DeviceService = hmiProject.Services.DeviceService;
		    repModel.DeviceTagService = hmiProject.Services.DeviceTagLibraryService;
		    repModel.VariableTagService = hmiProject.Services.VariableTagLibraryService;

            return repModel;
        }

        /// <summary>
        /// Disposes the model.
        /// </summary>
        public void Dispose()
        {
            Model.Dispose();
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        private void OnRequestRefreshResults(RequestRefreshResultsEventArgs a)
        {
            requestRefreshResults?.Invoke(this, a);
        }
        
        /// <summary>
        /// Picks a device tag for the Replace half. It returns silently when no device is set, when
        /// the device has no PLC id, or when the dialog is not confirmed. The dialog gets this view
        /// model's AddressType, not the Replace half's.
        /// </summary>
        public void OpenTagLib()
        {
            //选设备
            if (!Model.Replace.DeviceId.HasValue) return;
            int? plcId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService
                .GetPLCIdByDeviceId(Model.Replace.DeviceId.Value);
            if (!plcId.HasValue) return;

            //打开编辑窗口
            DeviceTagSettingsViewModel tagSettingsViewModel = new DeviceTagSettingsViewModel(plcId.Value, AddressType);
            bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(tagSettingsViewModel);
            // Covers both a cancelled (false) and an undecided (null) dialog result.
            if (!result.HasValue || result != true) { return; }
            Model.Replace.TagName = tagSettingsViewModel.TagItemName;
        }


        public void TagReplaceButton()
        {
            this.OpenTagLib();
        }

        /// <summary>
        /// Same flow as OpenTagLib, but it reads the device from, and writes the tag name to, the
        /// Search half.
        /// </summary>
        public void TagSearchButton()
        {
            //选设备
            if (!Model.Search.DeviceId.HasValue) return;
            int? plcId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService
                .GetPLCIdByDeviceId(Model.Search.DeviceId.Value);
            if (!plcId.HasValue) return;
            //打开编辑窗口
            DeviceTagSettingsViewModel tagSettingsViewModel = new DeviceTagSettingsViewModel(plcId.Value, AddressType);
            bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(tagSettingsViewModel);
            if (!result.HasValue || result != true) { return; }
            Model.Search.TagName = tagSettingsViewModel.TagItemName;
        }

        //结构体
        public void StructTagButton1()
        {
            this.OpenStructTagLib(SearchAndReplaceType.Search);
        }

        public void StructTagButton2()
        {
            this.OpenStructTagLib(SearchAndReplaceType.Replace);
        }

        /// <summary>
        /// Opens the structure tag library for one side, seeded with that side's device, address
        /// type and tag. TryGetArrayIndex splits the current tag into a main name and an index, and
        /// a negative index is passed as null. Any side other than Search or Replace, no current
        /// project, or no device on the chosen side returns without a dialog.
        /// </summary>
        private void OpenStructTagLib(SearchAndReplaceType type)
        {
			if (HmiServices.ProjectService.CurrentProject == null) { return; }

            System.Guid deviceId;
            FenviDor.Hmi.Address.AddressType tagAddressType;
            
            string mainTagName;
            int index;
            if (type == SearchAndReplaceType.Search)
            {
                // Without a device on the chosen side there is nothing to open.
                if (!Model.Search.DeviceId.HasValue) { return; }
                deviceId = Model.Search.DeviceId.Value;
                tagAddressType = Model.Search.AddressType;
                FenviDor.StringHelper.TryGetArrayIndex(Model.Search.TagName,out index,out mainTagName);
            }
            else if (type == SearchAndReplaceType.Replace)
            {
                if (!Model.Replace.DeviceId.HasValue) { return; }
                deviceId = Model.Replace.DeviceId.Value;
                tagAddressType = Model.Replace.AddressType;
                FenviDor.StringHelper.TryGetArrayIndex(Model.Replace.TagName,out index,out mainTagName);
            }
            else
            {
                return;
            }

            VariableTagLibViewModel viewModel = new VariableTagLibViewModel(HmiServices.ProjectService.CurrentProject, deviceId, tagAddressType, true, mainTagName, index >= 0 ? index : null);
            bool? dialogResult = Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(viewModel, null, FenviDor.Services.Fs.ViewSettingsProvider.GetWindowSettings("StructTagLibrary"));
            if (!dialogResult.HasValue || dialogResult != true) { return; }

		    // Array items are written as "name[Index]", so FullName "Motor" with Index 2 gives
		    // "Motor[2]". Other items use FullName alone, and the Start value read into index does
		    // not appear in the text.
		    string tag = viewModel.SelectedTagItem.FullName;
		    bool brac = true;
		    if (viewModel.SelectedTagItem.IsArray)
		    {
                brac = true;
		        index = viewModel.SelectedTagItem.Index;
		    }
		    else
		    {
		        brac = false;
		        index = viewModel.SelectedTagItem.Start;
		    }
            // The dialog's selected device replaces the side's device as well as its tag name.
            if (type == SearchAndReplaceType.Search)
            {
                Model.Search.DeviceId = viewModel.SelectedDevice.Id;
                Model.Search.TagName = brac ? string.Format("{0}[{1}]", tag, index) : tag;
            }
            else if (type == SearchAndReplaceType.Replace)
            {
                Model.Replace.DeviceId = viewModel.SelectedDevice.Id;
                Model.Replace.TagName = brac ? string.Format("{0}[{1}]", tag, index) : tag;
            }
		}

		#region 平移反译

		/// <summary>
		/// Searches only the addresses inside the window whose UniqueId the graphic carries, so the
		/// graphic must also be an IGraphicModel. Results keep the raw address next to its display
		/// text.
		/// </summary>
		public Task FindAddressTranslation([NotNull] IProgressMonitor monitor, [NotNull] Action<SearchResult> callback,
			IGraphic graphic, IWritableAddress writableAddress)
		{
			var options = this.Model.Search.ToOptionsFindAddressTranslation(writableAddress);
			return AddressSearchHelpers.FindWindowAddresses(this.hmiProject, options, monitor,
				result => callback(new SearchResult(result.Location, FormatAddress(result.Address), result.Address)), ((IGraphicModel)graphic).UniqueId);
		}

		/// <summary>
		/// Same window search with no target address. Results carry only the display text.
		/// </summary>
		public Task FindAddressTranslationNoAddress([NotNull] IProgressMonitor monitor, [NotNull] Action<SearchResult> callback,
			IGraphic graphic)
		{
			IWritableAddress writableAddress = null;
			var options = this.Model.Search.ToOptionsFindAddressTranslation(writableAddress);
			return AddressSearchHelpers.FindWindowAddresses(this.hmiProject, options, monitor,
				result => callback(new SearchResult(result.Location, FormatAddress(result.Address))), ((IGraphicModel)graphic).UniqueId);
		}
		#endregion

        /// <summary>
        /// Source of the services for searching, formatting and replacing. CreateReplaceOptions and
        /// the tag pickers use the global current project for their PLC lookups instead.
        /// </summary>
        private readonly IHmiProject hmiProject;
        private SearchAndReplaceType searchAndReplaceType;
        private AddressType addressType;
        private AddressSearchAndReplaceModel model;
        private SearchRange searchRange;
        /// <summary>
        /// Backing delegate for RequestRefreshResults, changed only through the CompareExchange
        /// loops in its accessors.
        /// </summary>
        private EventHandler<RequestRefreshResultsEventArgs> requestRefreshResults;
    }
}
