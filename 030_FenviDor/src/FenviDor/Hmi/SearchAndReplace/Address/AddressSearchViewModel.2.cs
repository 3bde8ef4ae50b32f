/*
 * Drives the address search-and-replace screen. It holds an AddressSearchAndReplaceModel whose
 * Search and Replace halves the view binds to, and turns them into options for the
 * AddressSearchHelpers find, replace and replace-all calls. Results come back through callbacks,
 * and GetDisplayAddress turns each address into the text shown: a tag name, an indexed tag name or
 * an abbreviation. Changing AddressType pushes it into both halves and raises
 * RequestRefreshResults with an empty list so listeners drop stale results. Find reads whatever
 * SearchRange was last given to SetSearchRange and the static SelectedComponentDic, which every
 * instance shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.UI;
using FenviDor.Models.HMI;
using FenviDor.Services;
using System.Threading.Tasks;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    public class AddressSearchViewModel : Screen, ISearchAndReplaceOperatable, IDisposable
    {
        /// <summary>
        /// Static, so one dictionary is shared by every instance of this view model and is passed
        /// unchanged into the search options on each Find.
        /// </summary>
        public static Dictionary<string, string> SelectedComponentDic = new Dictionary<string, string>();
        
        private readonly IHmiProject project;

        private SearchAndReplaceType searchType;

        private AddressType addressType;

        private AddressSearchAndReplaceModel model;

        private SearchRange searchRange;

        public SearchAndReplaceType SearchAndReplaceType
        {
            get { return searchType; }
            private set
            {
                // Skipping equal values keeps the view from getting redundant change
                // notifications.
                if (value == searchType) return;
                searchType = value;
                NotifyOfPropertyChange(() => SearchAndReplaceType);
            }
        }

        public AddressType AddressType
        {
            get { return addressType; }
            // A real change first copies the type into both Search and Replace and clears
            // listeners' results, then notifies the view.
            set
            {
                if (value == addressType) return;
                addressType = value;
                RefreshTabItem();
                NotifyOfPropertyChange(() =>AddressType);
            }
        }

        public AddressSearchAndReplaceModel Model
        {
            get { return model; }
            private set
            {
                // Compared by reference, so only a different model instance raises the
                // notification.
                if (ReferenceEquals(value, model)) return;
                model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        public SearchRange SearchRange
        {
            get { return searchRange; }
            // Unlike the other properties, this setter raises no change notification.
            private set
            {
                searchRange = value;
            }
        }

        public void SetSearchRange(SearchRange searchRange)
        {
            this.SearchRange = searchRange;
            
        }

        public event EventHandler<RequestRefreshResultsEventArgs> RequestRefreshResults;

        public bool CanSearching
        {
            // Re-raised by the Model handlers set up in the constructor, so its value follows
            // edits in the Search half.
            get { return Model.Search.IsValid; }
        }

        public bool CanReplace
        {
            get { return Model.Replace.IsValid; }
        }

        
        /// <summary>
        /// Both Model events re-raise CanSearching and CanReplace. PropertyChanged covers the model
        /// itself, and ChildChanged covers edits inside its Search or Replace children, so the
        /// guards stay current either way.
        /// </summary>
        public AddressSearchViewModel([NotNull] IHmiProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            Model = AddressSearchAndReplaceModel.Create(project.Services.DeviceService);
            Model.PropertyChanged += (o, e) =>
                {
                    NotifyOfPropertyChange(()=>CanSearching);
                    NotifyOfPropertyChange(()=>CanReplace);
                };
            this.project = project;
            Model.ChildChanged += (o, e) =>
                {
                    NotifyOfPropertyChange(() => CanSearching);
                    NotifyOfPropertyChange(() => CanReplace);
                };
        }

        private void RefreshTabItem()
        {
            Model.Search.AddressType = AddressType;
            Model.Replace.AddressType = AddressType;
            // Passing an empty sequence tells subscribers that results from the old address type
            // no longer apply.
            OnRequestRefreshResults(new RequestRefreshResultsEventArgs(Enumerable.Empty<SearchResult>()));
        }

        public void SetSearchAndReplaceType(SearchAndReplaceType searchType)
        {
            this.SearchAndReplaceType = searchType;
        }

        /// <summary>
        /// Builds options from the Search half, the current SearchRange and the shared component
        /// dictionary, then attaches four project services. Each raw result is wrapped as a
        /// SearchResult carrying its display text.
        /// </summary>
        public Task Find(IProgressMonitor monitor, Action<SearchResult> callback)
        {
            AddressSearchOptions options = Model.Search.ToOptions(SearchRange,SelectedComponentDic);
            options.AddressLabelService = project.Services.AddressLabelService;
            options.DeviceService = project.Services.DeviceService;
            options.DeviceTagService = project.Services.DeviceTagLibraryService;
            options.VariableTagService = project.Services.VariableTagLibraryService;

            return AddressSearchAndReplace.AddressSearchHelpers.Find(project, options, monitor, result =>
            {
                callback(new SearchResult(result.Location, GetDisplayAddress(result.Address)));
            }, null);
        }

        /// <summary>
        /// Picks the display form by PLC kind. With no PLC id, or a PLC that is neither kind of tag
        /// device, it uses the abbreviation. A variable-tag PLC shows the tag name, or for an array
        /// tag the name with MainAddress as index: tag "Speed" at main address "3" shows
        /// "Speed[3]". A tag-library PLC shows the bare tag name.
        /// </summary>
        private string GetDisplayAddress(IAddress address)
        {
            int? plcId = project.Services.DeviceService.GetPLCIdByDeviceId(address.DeviceId);
            if (!plcId.HasValue)
            {
                return AddressHelper.GetAbbreviation(address, project.Services.DeviceService, project.Services.AddressLabelService);
            }
            if (project.Services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
            {
                VariableTagItemData item = project.Services.VariableTagLibraryService.GetVariableTagByName(address.TagName, address.DeviceId);
                if ((item != null && item.IsArray))
                {
                    return string.Format("{0}[{1}]", address.TagName, address.MainAddress);
                }
                return address.TagName;
            }
            if (project.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value))
            {
                return address.TagName;
            }
            return AddressHelper.GetAbbreviation(address, project.Services.DeviceService, project.Services.AddressLabelService);
        }

        /// <summary>
        /// Applies the Replace-half options at one location and returns the new address in display
        /// form.
        /// </summary>
        public string Replace(Location location)
        {
            IAddress writableAddress = AddressSearchAndReplace.AddressSearchHelpers.Replace(project, location, GetAddressReplaceOptions());
            return GetDisplayAddress(writableAddress);
        }

        /// <summary>
        /// The replacement here is the given address, and the options are built from the Search
        /// half with sourceTag, not from the Replace half.
        /// </summary>
        public string ReplaceTranslation([NotNull] Location location, AddressInfo address, string sourceTag)
        {
            IWritableAddress writableAddress = address;
            AddressReplaceOptions options = Model.Search.ToOptionsReplaceTranslationTranslation(writableAddress, sourceTag);
            IAddress replaced = AddressSearchAndReplace.AddressSearchHelpers.Replace(project, location, options);
            return GetDisplayAddress(replaced);
        }


        public bool CanReplaceItem(Location location)
        {
            // Answers only whether the locating service can reach the location.
            return project.Services.LocatingService.CanLocate(location);
        }


        /// <summary>
        /// Each replaced item is reported back with its parameter and the new address already in
        /// display form.
        /// </summary>
        public void ReplaceAll(IEnumerable<LocationParameter> items, Action<LocationParameter, string> replacedAction)
        {
            AddressSearchAndReplace.AddressSearchHelpers.ReplaceAll(project, items, GetAddressReplaceOptions(), (parameter, address) =>
            {
                string newAddress = GetDisplayAddress(address);
                replacedAction(parameter, newAddress);
            });
        }

        /// <summary>
        /// Starts from the Replace half's options. It decides the tag case through the
        /// application's current project, but the services attached at the end come from this view
        /// model's project.
        /// </summary>
        private AddressReplaceOptions GetAddressReplaceOptions()
        {
            AddressReplaceOptions options = Model.Replace.ToOptions();

            var model = HmiServices.ProjectService.CurrentProject;
            var deviceService = model == null ? null : model.Services.DeviceService;
            var variableTagService = model == null ? null : model.Services.VariableTagLibraryService;
            // With no current project or no search DeviceId, id stays null.
            var id = deviceService == null || !Model.Search.DeviceId.HasValue ? null : deviceService.GetPLCIdByDeviceId(Model.Search.DeviceId.Value);
            bool isTagDevice = id != null &&
                               variableTagService.IsVariableTagDevice(id.Value);
            if (isTagDevice)
            {
                // For variable-tag devices the search tag name travels along as the source tag.
                options.SourceTag = Model.Search.TagName;
            }

            AddressSearchModel searchModel = Model.Search;
            // This step can only clear ByOffset, never set it. It stays as the Replace half gave
            // it only when ByRange and ByRegister are both on and the device is not a variable-tag
            // device. For example, ByRange on with ByRegister off gives false.
            if (!(searchModel.ByRange && searchModel.ByRegister) || isTagDevice)
            {
                options.ByOffset = false;
            }
            // The lower bound of the search range is the base that offsets are measured from.
            options.BaseOffsetMainAddress = searchModel.MainAddressOfLower;
            options.BaseOffsetSubAddress = searchModel.SubAddressOfLower;
            options.DeviceService = project.Services.DeviceService;
            options.DeviceTagService = project.Services.DeviceTagLibraryService;
            options.VariableTagService = project.Services.VariableTagLibraryService;
            return options;
        }

        private void OnRequestRefreshResults(RequestRefreshResultsEventArgs args)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var handler = RequestRefreshResults;
            if(handler != null)
            {
                handler(this, args);
            }
        }

        public void Dispose()
        {
            this.Model.Dispose();
        }

        #region BindingAction

        /// <summary>
        /// Shows the device tag dialog for the Replace device's PLC. A missing device, project or
        /// PLC id ends the method silently. Only a dialog result of true writes the chosen tag name
        /// back.
        /// </summary>
        public void OpenTagLib()
        {
            if (Model.Replace.DeviceId == null)
                return;

            var currentProject = HmiServices.ProjectService.CurrentProject;
            var PLCId = currentProject == null ? null : currentProject.Services.DeviceService.GetPLCIdByDeviceId(Model.Replace.DeviceId.Value);
            if (PLCId == null)
                return;

            DeviceTagSettingsViewModel vmTags = new DeviceTagSettingsViewModel(PLCId.Value, AddressType);
            bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(vmTags);
            if (result == true)
                Model.Replace.TagName = vmTags.TagItemName;
        }

        public void TagReplaceButton()
        {
            // Replace-side tag button; identical to OpenTagLib.
            OpenTagLib();
        }

        /// <summary>
        /// Search-side counterpart of OpenTagLib: same PLC lookup and dialog, but it reads and
        /// writes Model.Search.
        /// </summary>
        public void TagSearchButton()
        {
            if (Model.Search.DeviceId == null)
                return;

            var currentProject = HmiServices.ProjectService.CurrentProject;
            var PLCId = currentProject == null ? null : currentProject.Services.DeviceService.GetPLCIdByDeviceId(Model.Search.DeviceId.Value);
            if (PLCId == null)
                return;

            DeviceTagSettingsViewModel vmTags = new DeviceTagSettingsViewModel(PLCId.Value, AddressType);
            bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(vmTags);
            if (result == true)
                Model.Search.TagName = vmTags.TagItemName;
        }

        public void StructTagButton1()
        {
            // The first struct-tag button serves the Search side and the second the Replace side.
            OpenVariableTagLibrary(SearchAndReplaceType.Search);
        }

        public void StructTagButton2()
        {
            OpenVariableTagLibrary(SearchAndReplaceType.Replace);
        }

        /// <summary>
        /// Reads the chosen side's device, address type and tag name. The tag name is split into a
        /// base name and an array index so the library dialog can preselect the current tag.
        /// </summary>
        private void OpenVariableTagLibrary(SearchAndReplaceType searchOrReplaceType)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
                return;

            Guid? deviceId;
            AddressType addressType;
            string srcName;
            int srcArrayIndex;
            if (searchOrReplaceType == SearchAndReplaceType.Replace)
            {
                deviceId = Model.Replace.DeviceId;
                addressType = Model.Replace.AddressType;
                StringHelper.TryGetArrayIndex(Model.Replace.TagName, out srcArrayIndex, out srcName);
            }
            else if (searchOrReplaceType == SearchAndReplaceType.Search)
            {
                deviceId = Model.Search.DeviceId;
                addressType = Model.Search.AddressType;
                StringHelper.TryGetArrayIndex(Model.Search.TagName, out srcArrayIndex, out srcName);
            }
            else
            {
                // Any type other than Search or Replace opens nothing.
                return;
            }

            // Without a device on the chosen side there is nothing to open, so nothing happens.
            if (!deviceId.HasValue)
                return;

            // A negative index is passed as null, meaning no element is preselected.
            VariableTagLibViewModel vmTags = new VariableTagLibViewModel(
                HmiServices.ProjectService.CurrentProject,
                deviceId.Value,
                addressType,
                true,
                srcName,
                srcArrayIndex >= 0 ? (int?)srcArrayIndex : null);
            // Window size and position are kept under the "StructTagLibrary" settings key.
            bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(vmTags, null,
                FenviDor.Services.Fs.ViewSettingsProvider.GetWindowSettings("StructTagLibrary"));
            if (result == true)
            {
                if (searchOrReplaceType == SearchAndReplaceType.Replace)
                {
                    // The device is overwritten too, because the picked tag may belong to another
                    // device. Array tags are stored as FullName[Index], the form TryGetArrayIndex
                    // splits again on the next open.
                    Model.Replace.DeviceId = vmTags.SelectedDevice.Id;
                    Model.Replace.TagName = vmTags.SelectedTagItem.IsArray
                        ? string.Format("{0}[{1}]", vmTags.SelectedTagItem.FullName, vmTags.SelectedTagItem.Index)
                        : vmTags.SelectedTagItem.FullName;
                }
                else if (searchOrReplaceType == SearchAndReplaceType.Search)//for search...
                {
                    Model.Search.DeviceId = vmTags.SelectedDevice.Id;
                    Model.Search.TagName = vmTags.SelectedTagItem.IsArray
                        ? string.Format("{0}[{1}]", vmTags.SelectedTagItem.FullName, vmTags.SelectedTagItem.Index)
                        : vmTags.SelectedTagItem.FullName;
                }
            }
        }

        /// <summary>
        /// Searches only within the graphic whose UniqueId is passed. The graphic must be an
        /// IGraphicModel or the cast throws InvalidCastException. Results also carry the raw
        /// address, which ReplaceTranslation can take later.
        /// </summary>
        public Task FindAddressTranslation([NotNull] IProgressMonitor monitor, [NotNull] Action<SearchResult> callback, IGraphic graphic, IWritableAddress writableAddress)
        {
            AddressSearchOptions options = Model.Search.ToOptionsFindAddressTranslation(writableAddress);

            return AddressSearchAndReplace.AddressSearchHelpers.FindAddressesAsync(project, options, monitor, result =>
            {
                callback(new SearchResult(result.Location, GetDisplayAddress(result.Address), result.Address));
            }, ((IGraphicModel)graphic).UniqueId);
        }

        /// <summary>
        /// Same search, but with a null address in the options, and results carry only display
        /// text, not the raw address.
        /// </summary>
        public Task FindAddressTranslationNoAddress([NotNull] IProgressMonitor monitor, [NotNull] Action<SearchResult> callback, IGraphic graphic)
        {
            IWritableAddress writableAddress = null;
            AddressSearchOptions options = Model.Search.ToOptionsFindAddressTranslation(writableAddress);

            return AddressSearchAndReplace.AddressSearchHelpers.FindAddressesAsync(project, options, monitor, result =>
            {
                callback(new SearchResult(result.Location, GetDisplayAddress(result.Address)));
            }, ((IGraphicModel)graphic).UniqueId);
        }


        #endregion
    }
}
