/*
 * Edits an AddressRawInfo model for one raw device address. It exposes the devices, registers or
 * recipe registers and data types the view binds to, and keeps child SmartAddressViewModel editors
 * for the station address and a variable sub-address index. On initialize, DoRefresh loads
 * devices, builds the child editors, fills the register list and looks up the selected tag. After
 * that, ModelOnPropertyChanged refreshes only the part a model change affects. Register lists are
 * filtered through RegisterFilter by the model's address type, and the dialog actions write their
 * selection back into the model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.ObjectModel;

namespace FenviDor.Hmi.Address.Editor
{
    /// <summary>
    /// All-active conductor, so the station address and sub-address index editors can both be
    /// active as children at the same time.
    /// </summary>
    public class AddressRawViewModel : FenviDor.View.ConductorWithModel<object, AddressRawInfo>.Collection.AllActive, FenviDor.Hmi.Locating.ILocator
    {
        /// <summary>
        /// Creates a new SmartAddressViewModel each time a child editor is switched on.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        private DataTypeCollection _dataTypes;
        private ReadOnlyContinuousCollection<DeviceItem> _devices;
        private ObservableCollection<RegisterItem> _registers;
        private ObservableDictionary<NumberType, string> _newSubAddressIndexTypes;
        private SmartAddressViewModel _stationAddressView;
        private SmartAddressViewModel _newSubAddressIndexView;
        private ReadOnlyContinuousCollection<FormulaRegisterItem> _formulaRegisters;
        private VariableTagItemData _selectedTag;

        /// <summary>
        /// Fetched once in the constructor and not refreshed later; the setter skips notification
        /// when the same reference is assigned.
        /// </summary>
        [CanBeNull]
        public DataTypeCollection DataTypes
        {
            get { return _dataTypes; }
            private set
            {
                if (value == _dataTypes)
                    return;
                _dataTypes = value;
                NotifyOfPropertyChange(() => DataTypes);
            }
        }

        /// <summary>
        /// Filled in DoRefresh from the model's device service.
        /// </summary>
        [CanBeNull]
        public ReadOnlyContinuousCollection<DeviceItem> Devices
        {
            get { return _devices; }
            private set
            {
                if (value == _devices)
                    return;
                _devices = value;
                NotifyOfPropertyChange(() => Devices);
            }
        }

        /// <summary>
        /// Non-null only for a device that is not a Recipe device; cleared to null after
        /// initialization when there is no device or the device is a recipe.
        /// </summary>
        [CanBeNull]
        public ObservableCollection<RegisterItem> Registers
        {
            get { return _registers; }
            private set
            {
                if (value == _registers)
                    return;
                _registers = value;
                NotifyOfPropertyChange(() => Registers);
            }
        }

        /// <summary>
        /// Maps the two NumberType choices to localized labels resolved from resource keys through
        /// StringParser.
        /// </summary>
        public ObservableDictionary<NumberType, string> NewSubAddressIndexTypes
        {
            get { return _newSubAddressIndexTypes; }
            set
            {
                if (value == _newSubAddressIndexTypes)
                    return;
                _newSubAddressIndexTypes = value;
                NotifyOfPropertyChange(() => NewSubAddressIndexTypes);
            }
        }

        /// <summary>
        /// Non-null only while Model.UseStationAddress is true; see OnUseStationAddressChanged.
        /// </summary>
        public SmartAddressViewModel StationAddressView
        {
            get { return _stationAddressView; }
            private set
            {
                if (value == _stationAddressView)
                    return;
                _stationAddressView = value;
                NotifyOfPropertyChange(() => StationAddressView);
            }
        }

        /// <summary>
        /// Non-null only while Model.NewSubAddressIndexType is Variable; see
        /// RefreshNewSubAddressIndexView.
        /// </summary>
        public SmartAddressViewModel NewSubAddressIndexView
        {
            get { return _newSubAddressIndexView; }
            private set
            {
                if (value == _newSubAddressIndexView)
                    return;
                _newSubAddressIndexView = value;
                NotifyOfPropertyChange(() => NewSubAddressIndexView);
            }
        }
        /// <summary>
        /// Defaults to true, and unlike the other setters it notifies even when the value is
        /// unchanged.
        /// </summary>
        private bool _isWordAsBitVisibility =true;
        public bool IsWordAsBitVisibility
        {
          get { return _isWordAsBitVisibility;}
          set
          {
            _isWordAsBitVisibility = value;
            NotifyOfPropertyChange(() => IsWordAsBitVisibility);
          }
        }


        /// <summary>
        /// Set only for Recipe devices; Registers is null whenever this holds a list.
        /// </summary>
        [CanBeNull]
        public ReadOnlyContinuousCollection<FormulaRegisterItem> FormulaRegisters
        {
            get { return _formulaRegisters; }
            private set
            {
                if (value == _formulaRegisters)
                    return;
                _formulaRegisters = value;
                NotifyOfPropertyChange(() => FormulaRegisters);
            }
        }

        /// <summary>
        /// A null value is ignored, so a failed lookup keeps the previous tag. On a real change,
        /// the tag's name and its start and end indexes are copied into the model.
        /// </summary>
        public VariableTagItemData SelectedTag
        {
            get { return _selectedTag; }
            set
            {
                if (value == null || value == _selectedTag)
                    return;

                _selectedTag = value;

                NotifyOfPropertyChange(() => SelectedTag);

                Model.TagName = SelectedTag.Name;
                Model.TagIndexStart = SelectedTag.Start;
                Model.TagIndexEnd = SelectedTag.End;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException on a null resolver. Model is not needed here; it is first
        /// read in OnInitialize.
        /// </summary>
        public AddressRawViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            _resolver = resolver;

            NewSubAddressIndexTypes = new ObservableDictionary<NumberType, string>()
            {
                {NumberType.Constant, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Constant}")},
                {
                    NumberType.Variable,
                    StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Variables}")
                }
            };

            DataTypes = DataTypeCollection.Fetch(DataTypeCase.None);
        }

        /// <summary>
        /// Asks the HMI.GetSystemRegister app service for a system register, passing Word when a
        /// word register is used as bit, in line with the widths RegisterFilter allows in that
        /// mode. On a non-null result, the address is bound to the local device and takes the
        /// register id (with its width from AddressHelper), main address and sub address.
        /// </summary>
        public void PopupSysReg()
        {
            SystemRegisterInfo selectedSysReg =
                Torvoto.Core.AppService.Invoke("HMI.GetSystemRegister", Model.UseWordRegisterAsBit ? AddressType.Word : Model.AddressType) as SystemRegisterInfo;
            if (selectedSysReg != null)
            {
                this.Model.DeviceId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetLocalDevice().Id;
                this.Model.RegisterId = new RegisterIdentity(selectedSysReg.RegId,
                    AddressHelper.GetAddressWidthType(selectedSysReg.RegId));
                // Written after DeviceId: if that change reaches ModelOnPropertyChanged, the
                // handler can set MainAddress from SelectedTag, and this line then restores the
                // system register's address.
                this.Model.MainAddress = selectedSysReg.MainAddress;
                this.Model.SubAddress = selectedSysReg.SubAddress;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs after base initialization, so Model must already be assigned.
            DoRefresh();
        }

        private void DoRefresh()
        {
            Devices = Model.DeviceService.GetDeviceItemsForAddress();

            OnUseStationAddressChanged();

            // init is true, so the register id already stored in the model is kept instead of
            // being reset to the first entry.
            RefreshRegisters(true);

            RefreshNewSubAddressIndexView();

            // DeviceId is a nullable Guid; both null and Guid.Empty skip the tag lookup.
            if (Model != null &&Model.DeviceId!=null&& Model.DeviceId != Guid.Empty)
            {
                SelectedTag =HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.GetVariableTagByName(Model.TagName, Model.DeviceId.Value);
            }
        }

        /// <summary>
        /// Each branch returns, so one model change triggers at most one refresh.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressRawInfo.DeviceProperty.Name)
            {
                // A new device means a new register set; init is false, so the selection resets to
                // the first matching register.
                RefreshRegisters(false);
                return;
            }

            if (e.PropertyName == AddressRawInfo.UseWordRegisterAsBitProperty.Name)
            {
                // Toggling word-as-bit changes which widths RegisterFilter accepts, so the list is
                // rebuilt and the selection reset.
                RefreshRegisters(false);
                return;
            }

            if (e.PropertyName == AddressRawInfo.UseStationAddressProperty.Name)
            {
                OnUseStationAddressChanged();
                return;
            }

            if (e.PropertyName == AddressRawInfo.NewSubAddressIndexTypeProperty.Name)
            {
                RefreshNewSubAddressIndexView();
                return;
            }

            // On a device change, MainAddress goes back to the selected tag's start index.
            // StructTagButton sets DeviceId before assigning its new tag, so it overwrites
            // MainAddress again afterwards.
            if (e.PropertyName == AddressRawInfo.DeviceIdProperty.Name)
            {
                if (SelectedTag != null)
                {
                    this.Model.MainAddress = (uint) SelectedTag.Start;
                }
            }
        }

        /// <summary>
        /// For Variable, a fresh child editor is bound to Model.NewSubAddressIndex and activated.
        /// Otherwise the model's index is cleared and the current editor is deactivated with close
        /// set to true.
        /// </summary>
        private void RefreshNewSubAddressIndexView()
        {
            if (Model.NewSubAddressIndexType == NumberType.Variable)
            {
                var r = _resolver.Resolve<SmartAddressViewModel>();
                r.Model = Model.NewSubAddressIndex;
                ActivateItem(r);
                NewSubAddressIndexView = r;
            }
            else
            {
                Model.NewSubAddressIndex = null;
                DeactivateItem(NewSubAddressIndexView, true);
                NewSubAddressIndexView = null;
            }
        }

        /// <summary>
        /// With init true, a missing device leaves the lists untouched and the model's selected
        /// register is not reset. With init false, the lists are cleared, or the selection moves to
        /// the first match, or to null if nothing matches. Example: a recipe device with three
        /// registers that pass the filter sets FormulaRegisterId to the first one's Id.
        /// </summary>
        private void RefreshRegisters(bool init)
        {
            if (Model.Device==null)
            {
                if (!init)
                {
                    Registers = null;
                    FormulaRegisters = null;
                }
                return;
            }
            IDevice device = Model.Device;

            if (device.DeviceType == DeviceType.Recipe)
            {
                // ContinuousLinq Where and Select produce a ReadOnlyContinuousCollection, which is
                // assigned straight to FormulaRegisters.
                var c = ((IRecipeDevice) device).GetConfiguration().ObservableRegisters
                    .Where(t => RegisterFilter(t.AddressWidth))
                    .Select(t => new FormulaRegisterItem(t.Key, t.Name));
                FormulaRegisters = c;
                Registers = null;
                if (!init)
                    Model.FormulaRegisterId = c.Count > 0 ? c[0].Id : null;
                return;
            }
            else
            {
                // A device that is not a Recipe device must expose IHasRegisters; otherwise
                // InvalidOperationException is thrown.
                var hasReg = device.GetConfiguration() as IHasRegisters;
                if (hasReg == null)
                {
                    throw new InvalidOperationException("Current device do not have registers.");
                }

                // Each item's id combines the configured register id with its address width
                // through AddressHelper.CombineRegisterId, and the width is kept alongside it.
                this.Registers =
                    new ObservableCollection<FenviDor.Hmi.Device.Configuration.RegisterItem>(
                        hasReg.Registers
                            .Where(t => RegisterFilter(t.AddressWidth))
                            .Select(
                                t =>
                                    new RegisterItem(
                                        new RegisterIdentity(AddressHelper.CombineRegisterId(t.RegisterId,t.AddressWidth),
                                            t.AddressWidth), t.Name))
                    );
                FormulaRegisters = null;
                if (!init)
                    Model.RegisterId = Registers.Count > 0 ? Registers[0].Id : null;
            }
        }

        /// <summary>
        /// Same pattern as the sub-address index editor, but turning the station address off does
        /// not clear Model.StationAddress.
        /// </summary>
        private void OnUseStationAddressChanged()
        {
            if (Model.UseStationAddress)
            {
                var r = _resolver.Resolve<SmartAddressViewModel>();
                r.Model = Model.StationAddress;
                ActivateItem(r);
                StationAddressView = r;
            }
            else
            {
                DeactivateItem(StationAddressView, true);
                StationAddressView = null;
            }
        }

        /// <summary>
        /// Bit addresses accept only Bit-width registers, or Word, DWord and QWord registers when a
        /// word register is used as bit. Word addresses accept Word, DWord and QWord. Any other
        /// address type throws, and a null model rejects everything. Example: a Bit address without
        /// word-as-bit rejects a DWord register.
        /// </summary>
        private bool RegisterFilter(AddressWidthType addressWidth)
        {
            if (Model == null)
                return false;

            switch (Model.AddressType)
            {
                case AddressType.Bit:
                    if (Model.UseWordRegisterAsBit)
                        return addressWidth == AddressWidthType.Word || addressWidth == AddressWidthType.DWord ||
                               addressWidth == AddressWidthType.QWord;
                    return addressWidth == AddressWidthType.Bit;

                case AddressType.Word:
                    return addressWidth == AddressWidthType.Word || addressWidth == AddressWidthType.DWord ||
                           addressWidth == AddressWidthType.QWord;
                default:
                    throw new InvalidOperationException("Unknown address type " + Model.AddressType);
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Delegates to LocatingHelper, passing this view model as the target.
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }

        public void TagButton()
        {

            // Model.DeviceId and the returned PLC id must both have values; reading .Value on a
            // null nullable throws InvalidOperationException.
            var plcId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(Model.DeviceId.Value);
           DeviceTagSettingsViewModel viewmodel = new DeviceTagSettingsViewModel(plcId.Value, Model.AddressType);

           bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(viewmodel, settings: WindowManagerSettings.DefaultShowDialogSettings);

           if (result == true)
           {
               // TagName is cleared first, so assigning the chosen name is a change even when it
               // equals the current name.
               Model.TagName = string.Empty;
               Model.TagName = viewmodel.TagItemName;
           }
        }

        public void StructTagButton()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                int? registerAddress = (int?)Model.MainAddress;
                // When TagIndexStart and TagIndexEnd are both 0, the dialog gets no register
                // address. Example: Start=0, End=0 gives null; Start=0, End=5 passes MainAddress.
                if (Model.TagIndexStart == Model.TagIndexEnd && Model.TagIndexEnd == 0)
                {
                    registerAddress = null;
                }

                VariableTagLibViewModel viewmodel = new VariableTagLibViewModel(
                    HmiServices.ProjectService.CurrentProject, Model.DeviceId.Value, Model.AddressType, true,
                    Model.TagName, registerAddress, 0,Model.IsFilterReadOnly);

                bool? result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(viewmodel,settings:ViewSettingsProvider.GetWindowSettings("StructTagLibrary"));

                if (result == true)
                {
                    // Set before SelectedTag is replaced, so the DeviceId handler can see the
                    // previous tag; the address is written again below.
                    Model.DeviceId = viewmodel.SelectedDevice.Id;

                    SelectedTag = new VariableTagItemData()
                    {
                        Name = viewmodel.SelectedTagItem.FullName,
                        DataType = viewmodel.SelectedTagItem.DataType,
                        IsArray = viewmodel.SelectedTagItem.IsArray,
                        Start = viewmodel.SelectedTagItem.Start,
                        End = viewmodel.SelectedTagItem.End,
                    };

                    Model.MainAddress = (uint)SelectedTag.Start;
                    // For arrays, the selected element's index replaces the tag's start as the
                    // main address.
                    if (SelectedTag.IsArray)
                    {
                        Model.MainAddress = (uint) viewmodel.SelectedTagItem.Index;
                    }
                    IRegisterInfo register = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService
                        .GetRegisterByVariableTagItemDataType(Model.DeviceId.Value, SelectedTag.DataType);
                    // If no register matches the tag's data type, the model's DataType stays
                    // unchanged.
                    if (register != null)
                    {
                        Model.DataType = register.DefaultDataType;
                    }
                }
            }
        }
    }
}
