/*
 * Edits the address-map entries of one device and saves them to a file per device under the
 * project directory. DeviceId and Type must be set before the screen initializes, because
 * OnInitialize calls Load. Load picks the Serial or Ethernet path from Type and builds Model from
 * the stored DTOs, or an empty list when the file is absent. Add and Edit open
 * AddressMapSettingViewModel as a modal dialog on an entry of Model and offer only the SelectedPLC
 * registers that fit the entry's address type, so SelectedPLC must be set first. Save writes Model
 * back to the same path and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using IoC = Caliburn.Micro.IoC;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.AddrMap;
using FenviDor.HMI.HMISetting.AddrMap;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using ICSharpCode.Core;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Address;
using System.Linq.Expressions;
using FenviDor.Models.HMI;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;
#pragma warning disable 618

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Dialog screen whose Model is the AddressMapSettingInfoList being edited; CreateView supplies
    /// AddressMapView.
    /// </summary>
    public sealed class AddressMapViewModel : DialogScreenBase<AddressMapSettingInfoList>
    {
        /// <summary>
        /// Relative path prefixes; GetFileNameRelativeProject appends the device id and .cfg, so
        /// each device gets its own file for each connection type.
        /// </summary>
        public const string SerialFileName = @"HMI\System\AddrMap\Serial";
        public const string EthernetFileName = @"HMI\System\AddrMap\Ethernet";
        private readonly IDependencyResolver _resolver;

        public Guid DeviceId { get; set; }
        public AddrMapType Type { get; set; }

        AddressMapSettingInfo _currentItem;
        FenviDor.HMIWizard.Configurations.PLCConfig _selectedPLC;
        public FenviDor.HMIWizard.Configurations.PLCConfig SelectedPLC
        {
            get
            {
                return _selectedPLC;
            }
            set
            {
                if (Equals(value, _selectedPLC)) return;
                _selectedPLC = value;
                NotifyOfPropertyChange(() => SelectedPLC);
            }
        }
        /// <summary>
        /// Changing the selection refreshes CanEdit, CanDelete and CanAdd so that bound buttons
        /// query them again.
        /// </summary>
        public AddressMapSettingInfo CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                if (Equals(value, _currentItem)) return;
                _currentItem = value;
                NotifyOfPropertyChange(() => CurrentItem);
                NotifyOfPropertyChange(() => CanEdit);
                NotifyOfPropertyChange(() => CanDelete);
                NotifyOfPropertyChange(() => CanAdd);
            }
        }

        public AddressMapViewModel(IDependencyResolver resolver)
        {
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:HmiSetting.MapAddress}");
            // A null resolver fails here, not later at the first Resolve in Load.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            Load();
        }

        private void Load()
        {
            string fileName = string.Empty;
            // Any Type other than Serial or Ethernet leaves fileName empty; File.Exists then
            // returns false and an empty list is loaded.
            switch (Type)
            {
                case AddrMapType.Serial:
                    fileName = GetFileNameRelativeProject(SerialFileName);
                    break;
                case AddrMapType.Ethernet:
                    fileName = GetFileNameRelativeProject(EthernetFileName);
                    break;
            }


            if (File.Exists(fileName))
            {
                var items = DataContractSerializerHelper.LoadDto<IEnumerable<AddressMapSettingDto>>(fileName);
                // The list is resolved from the container and filled from the DTOs wrapped in a
                // data list.
                Model = _resolver.Resolve<AddressMapSettingInfoList>().Load(new Hmi.Models.AddrMap.AddressMapSettingDataList(items));
            }
            else
            {
                Model = _resolver.Resolve<AddressMapSettingInfoList>().Load(new Hmi.Models.AddrMap.AddressMapSettingDataList());
            }
        }

        /// <summary>
        /// Caps the map at 1024 entries: with 1023 present one more can be added, with 1024 none.
        /// </summary>
        public bool CanAdd => Model.Count < 1024;
        public void Add()
        {

            var fsServiceContainer = HmiServices.ProjectService.CurrentProject.Services;
            var manager = IoC.Get<IWindowManager>();

            // SelectedPLC is dereferenced here and below without a null check.
            var vm = new AddressMapSettingViewModel(SelectedPLC);

            // New entries start as bit addresses, so only bit registers are offered; First throws
            // if the controller has none.
            vm.Registers = SelectedPLC.Registers.Where(t => RegisterFilter(t.AddressWidth, AddressType.Bit)).ToObservableCollection();
            var addr = _resolver.Resolve<AddressMapSettingInfo>().Load(new Hmi.Models.AddrMap.AddressMapSettingData
            {
                AddressType = AddressType.Bit,
                ReadWriteType = Hmi.Models.AddrMap.ReadWriteType.ReadAndWrite,
                MainAddress = 1,
                Length = 1,
                MapAddress = Hmi.Models.Address.AddressData.CreateBit(fsServiceContainer.DeviceService),
                RegId = vm.Registers.First().Id,
                AddrMapId = SelectedPLC.AddrMapId
            }, fsServiceContainer.DeviceService, fsServiceContainer.AddressLabelService);
            vm.Model = addr;

            // The new entry joins Model before the dialog opens, so the list shows it while it is
            // being edited.
            Model.Add(addr);

            var result = manager.ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
            // ShowDialog returns bool?; both false and null count as cancel and take the entry out
            // again.
            if (result != true)
            {
                Model.Remove(addr);
                return;
            }

            // Selecting the accepted entry also refreshes the Can* properties through the
            // CurrentItem setter.
            CurrentItem = addr;
        }

        public bool CanEdit => CurrentItem != null;

        public void Edit()
        {
            if (CurrentItem == null) return;

            var vm = new AddressMapSettingViewModel(SelectedPLC);
            // The dialog works on the selected entry itself, and its result is not inspected here.
            vm.Model = CurrentItem;
            // Registers are filtered by the entry's current address type, e.g. a Word entry is
            // offered Word and DWord registers.
            vm.Registers = SelectedPLC.Registers.Where(t => RegisterFilter(t.AddressWidth, CurrentItem.AddressType)).ToObservableCollection();
            _resolver.Resolve<IWindowManager>().ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        private bool RegisterFilter(AddressWidthType addressWidth, Hmi.Address.AddressType type)
        {
            // Without a Model no register passes, which leaves the offered list empty.
            if (Model == null)
            {
                return false;
            }

            // Bit addresses match bit registers and word addresses match double-word or word registers;
            // any other type throws.
            switch (type)
            {
                case Hmi.Address.AddressType.Bit:
                    return addressWidth == AddressWidthType.Bit;
                case Hmi.Address.AddressType.Word:
                    return addressWidth == AddressWidthType.DWord || addressWidth == AddressWidthType.Word;
                default:
                    throw new InvalidOperationException("Unknown address type " + type);
            }

        }

        /// <summary>
        /// Second action name that runs the same logic as Edit.
        /// </summary>
        public void EditItem()
        {
            Edit();
        }

        public bool CanDelete => CurrentItem != null;

        public void Delete()
        {
            if (CurrentItem == null) return;
            if (MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.DelItem}"),
                StringParser.Parse("${res:FenviDor.HMI.GraphLibViewModel_MessageBoxTitle}"), MessageBoxButton.YesNo,
                MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // The index is taken before removal because it chooses the next selection.
            var currentIndex = Model.IndexOf(CurrentItem);
            Model.Remove(CurrentItem);

            // Deleting index 2 of 5 selects the item now at index 2; deleting index 4 of 5 finds 4
            // < 4 false and selects the last item, index 3; emptying the list sets null, which
            // disables Edit and Delete.
            CurrentItem = currentIndex < Model.Count ? Model[currentIndex] : Model.LastOrDefault();
        }
        public void Save()
        {
            string fileName = string.Empty;
            // Same path choice as Load, so the data is written to the file it was read from.
            switch (Type)
            {
                case AddrMapType.Serial:
                    fileName = GetFileNameRelativeProject(SerialFileName);
                    break;
                case AddrMapType.Ethernet:
                    fileName = GetFileNameRelativeProject(EthernetFileName);
                    break;
            }

            // The written data is what Load later reads back as IEnumerable<AddressMapSettingDto>.
            DataContractSerializerHelper.SaveDto(Model.Data.SaveTo(), fileName);

            // Closes with a true result only after the write has returned.
            TryClose(true);
        }

        private string GetFileNameRelativeProject(string relativeFileName)
        {
            // Example: for type Serial the path is ProjectDirectory\HMI\System\AddrMap\Serial
            // followed directly by the GUID text and .cfg, with no separator between prefix and
            // GUID.
            return Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory,
                relativeFileName + DeviceId.ToString() + ".cfg");
        }

        public void Cancel()
        {
            // Closes with the same true result as Save but writes no file.
            TryClose(true);
        }

        protected override object CreateView()
        {
            return new AddressMapView();
        }
    }
}
