/*
 * Drives the address browser. The device, address type and register held by AddressConditionInfo
 * choose the register list, and the chosen register sets the grid's range, number base, sub
 * indexes and marked addresses. LoadModel loads the saved config, copies it into the shared
 * condition objects, fills registers and blocks, and then subscribes to condition changes.
 * SaveModel copies the conditions back, saves, and resets this object and the shared singletons.
 * Condition changes re-run the two refresh methods. Clicking a block lists the addresses or labels
 * that cover it, and Locate jumps to where an address is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenviDor.View;
using FenviDor.AddressBrowser.DataSource;
using FenviDor.Models.HMI;
using System.Collections.ObjectModel;
using FenviDor.Hmi.Device.Configuration;
using System.ComponentModel;
using FenviDor.Project;
using FenviDor.Hmi.Address;
using Torvoto.Controls;
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMI.Resources;
using Csla;
using FenviDor.Model;
using Torvoto.Core;
using FenviDor.Locating;
using Torvoto.Obdetor.Commons.Windows.Commands;
using System.Windows.Input;
using Torvoto.Infrastructure;
using FenviDor.Reference;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Pads;

namespace FenviDor.AddressBrowser
{
    public class AddressBrowserViewModel : ScreenBase<AddressBrowserConfigInfo>
    {
        private List<AddressDeviceInfo> _deviceList = new List<AddressDeviceInfo>();
        private ObservableCollection<RegisterInfo> _registerCollection = new ObservableCollection<RegisterInfo>();

        private AddressConditionInfo _addrConditionInfo;
        private BlockShowConditionInfo _blockConditionInfo;
        private SubIndexCollection _subIndexCollection;
        private AddressTypeCollection _addressTypeCol;
        /// <summary>
        /// Range of the chosen register shown by the grid; both are 0 when no register matches.
        /// </summary>
        private uint _minValue = 0;
        private uint _maxValue = 0;
        private HexType _hexType;
        private AddressCollection _addressCol;
        private AddressBrowserView _view;
        /// <summary>
        /// Readonly and only cleared and refilled, so bindings keep the same collection instance.
        /// </summary>
        private readonly ObservableCollection<AddressAndReferenceInfo> _selectedBlockAddressInfos = new ObservableCollection<AddressAndReferenceInfo>();

        public AddressConditionInfo AddrConditionInfo
        {
            get { return _addrConditionInfo; }
            set
            {
                if (_addrConditionInfo != value)
                {
                    _addrConditionInfo = value;
                    NotifyOfPropertyChange(() => AddrConditionInfo);
                }
            }
        }

        public BlockShowConditionInfo BlockConditionInfo
        {
            get { return _blockConditionInfo; }
            set
            {
                if (_blockConditionInfo != value)
                {
                    _blockConditionInfo = value;
                    NotifyOfPropertyChange(() => BlockConditionInfo);
                }
            }
        }

        /// <summary>
        /// RefreshBlocks replaces this as a whole with a new collection rather than editing it.
        /// </summary>
        public SubIndexCollection SubIndexCollection
        {
            get { return _subIndexCollection; }
            private set
            {
                _subIndexCollection = value;
                NotifyOfPropertyChange(() => SubIndexCollection);
            }
        }

        public AddressTypeCollection AddressTypeCol
        {
            get { return _addressTypeCol; }
            private set
            {
                _addressTypeCol = value;
                NotifyOfPropertyChange(() => AddressTypeCol);
            }
        }

        public List<AddressDeviceInfo> DeviceList
        {
            get { return _deviceList; }
            private set
            {
                _deviceList = value;
                NotifyOfPropertyChange(() => DeviceList);
            }
        }

        /// <summary>
        /// There is no setter: AddressInfo.RefreshRegisters fills this same instance in place.
        /// </summary>
        public ObservableCollection<RegisterInfo> RegisterCollection
        {
            get { return _registerCollection; }
        }

        public uint MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue != value)
                {
                    _minValue = value;
                    NotifyOfPropertyChange(() => MinValue);
                }
            }
        }

        public uint MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    NotifyOfPropertyChange(() => MaxValue);
                }
            }
        }

        public HexType HexType
        {
            get { return _hexType; }
            set
            {
                if (_hexType != value)
                {
                    _hexType = value;
                    NotifyOfPropertyChange(() => HexType);
                }
            }
        }

        /// <summary>
        /// Null when no register is chosen, which leaves the grid without addresses.
        /// </summary>
        public AddressCollection AddressCol
        {
            get { return _addressCol; }
            private set
            {
                if (_addressCol != value)
                {
                    _addressCol = value;
                    NotifyOfPropertyChange(() => AddressCol);
                }
            }
        }

        public ObservableCollection<AddressAndReferenceInfo> SelectedBlockAddressInfos
        {
            get { return _selectedBlockAddressInfos; }
        }

        #region Methods

        /// <summary>
        /// The view is created once and cached, so the two event hooks are attached only once.
        /// </summary>
        protected override object CreateView()
        {
            if (_view == null)
            {
                _view = new AddressBrowserView();

                _view.addressView.SelectedBlockChanged += AddressView_SelectedBlockChanged;

                _view.RegisterBox.SelectionChanged += RegisterBox_SelectionChanged;
            }

            return _view;
        }

        void RegisterBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        void AddressView_SelectedBlockChanged(object sender, RoutedEventArgs e)
        {
            // Only clicks coming from an AddressBlock whose DataContext is a BlockInfo change the
            // list; anything else leaves it as it was.
            var addressBlock = e.OriginalSource as AddressBlock;
            if (addressBlock == null)
            {
                return;
            }

            var blockInfo = addressBlock.DataContext as BlockInfo;
            if (blockInfo == null)
            {
                return;
            }

            // The list is cleared before filtering, so it holds only the entries for the block
            // just clicked.
            SelectedBlockAddressInfos.Clear();

            var agency = DataSourceAgency.GetDataSourceAgency();

            //过滤
            if (BlockConditionInfo.AddressShowType == AddressShowType.NormalAddress)
            {
                foreach (var addressInfo in agency.RestrictAddressInfo
                   )
                {
                    // An address is listed when its position covers the block's index, cast to
                    // uint for ContainIndex.
                    if (addressInfo.GetPosition().ContainIndex((uint)blockInfo.Index))
                    {
                        SelectedBlockAddressInfos.Add(new AddressAndReferenceInfo(addressInfo));
                    }
                }
            }
            else
            {
                // Label mode reads the static AddressLabels and tests each label's underlying
                // AddressInfo against the same block index.
                foreach (var labelInfo in DataSourceAgency.AddressLabels
                    )
                {
                    if (labelInfo.AddressInfo.GetPosition().ContainIndex((uint)blockInfo.Index))
                    {
                        SelectedBlockAddressInfos.Add(new AddressAndReferenceInfo(labelInfo));
                    }
                }
            }
        }


        #endregion

        public void OpenAddressLabelSelector()
        {
            // The selector is opened for the address type held in the current config.
            AppService.Invoke<AddressLabelInfo>("OpenAddressLabelSelector", new object[] { Model.Config.AddressType });
        }

        private ICommand locateModelCommand;
        public ICommand LocateModelCommand
        {
            // Created lazily on first read; this command locates without the settings dialog, the
            // next one with it.
            get { return locateModelCommand ?? (locateModelCommand = new DelegateCommand<AddressAndReferenceInfo>(x => Locate(x, false))); }
        }

        private ICommand locateModelWithSettingsDialogCommand;
        public ICommand LocateModelWithSettingsDialogCommand
        {
            get { return locateModelWithSettingsDialogCommand ?? (locateModelWithSettingsDialogCommand = new DelegateCommand<AddressAndReferenceInfo>(x => Locate(x, true))); }
        }

        /// <summary>
        /// Labels go to the label locate dialog; a plain address goes, as the search pad's hits do, to the place
        /// where the project's address search finds this very address (else one that reads the same), selected,
        /// or with openSettings into its settings.
        /// </summary>
        public async void Locate(object o, bool openSettings)
        {
            var addrInfo = o as AddressAndReferenceInfo;
            if (addrInfo == null)
            {
                return;
            }

            if (addrInfo.IsLabel)
            {
                AppService.Invoke("OpenAddressLabelAddLocate", new object[] { addrInfo.LabelInfo });
                return;
            }

            var project = HmiServices.ProjectService.CurrentProject;
            // Search options are built from the clicked address and widened to the whole current
            // project.
            var options = AddressSearchModel.Create(project.Services.DeviceService).ToOptionsFindAddressTranslation(addrInfo.Address);
            options.SearchRange = SearchRange.CurrentProject;
            var found = new List<AddressSearchResult>();
            await HmiAddressSearchAndReplace.AddressSearchHelpers.Find(project, options, new FenviDor.Progress.ProgressMonitor(),
                result => { lock (found) found.Add(result); }, null);
            // An exact reference match wins; otherwise the first hit is used, and with no hits
            // match is null.
            var match = found.FirstOrDefault(result => ReferenceEquals(result.Address, addrInfo.Address)) ?? found.FirstOrDefault();
            // With no match an empty Location is passed. openSettings true maps to
            // LocatingOption.None, and false maps to NoSelection.
            IoC.Resolve<LocatingManager>().Locate(project.Services.LocatingService, match?.Location ?? new Location(),
                openSettings ? LocatingOption.None : LocatingOption.NoSelection);
        }

        /// <summary>
        /// Location is the project directory that AddressBrowserConfigInfo.Load reads from.
        /// </summary>
        public void LoadModel(string Location)
        {
            // A copy is taken, so later changes to the device manager's list do not show here
            // until the next load.
            DeviceList =
                new List<AddressDeviceInfo>(IoC.Resolve<IAddressDeviceManager>().AddressDevices);
            AddressTypeCol = AddressTypeCollection.Fetch();

            Model = AddressBrowserConfigInfo.Load(Location);

            if (Model == null)
            {
                throw new Exception("LoadModel Failed in AddressBrowserViewModel");
            }

            // An empty or unknown saved device falls back to the first device. This needs at least
            // one address device, since DeviceList[0] throws on an empty list.
            if (Model.Config.DeviceID == Guid.Empty || DeviceList.Count(t =>
            t.DeviceId == Model.Config.DeviceID) <= 0)
            {
                //该device不存在或者是一个空的device,将控制权移交至AddrConditionInfo
                Model.Config.DeviceID = DeviceList[0].DeviceId;
            }

            // The condition objects come from static getters, so they are shared. true is passed
            // here on load; SaveModel passes false before saving.
            AddrConditionInfo = AddressConditionInfo.GetAddrConditionInfo();
            BlockConditionInfo = BlockShowConditionInfo.GetBlockConditionInfo();
            AddrConditionInfo.SyncCondition(Model.Config, true);
            BlockConditionInfo.SyncCondition(Model.Config, true);
            // This runs before AddEvent, so a RegisterID set inside it reaches no handler yet. The
            // blocks are built once, explicitly, at the end.
            RefreshRegisterCollection();

            AddEvent();

            // RefreshBlocks below replaces this placeholder with the filtered collection, or with
            // null when no register is chosen.
            AddressCol = new AddressCollection();
            RefreshBlocks();
        }

        public void SaveModel()
        {
            // With no model loaded, nothing is saved, but the reset below still runs.
            if (Model != null)
            {
                AddrConditionInfo.SyncCondition(Model.Config, false);
                BlockConditionInfo.SyncCondition(Model.Config, false);
                Model.Save();
            }

            Model = null;
            DeviceList = null;
            AddressCol = null;
            // Handlers are removed while AddrConditionInfo and BlockConditionInfo still point at
            // the instances they were added to, before those singletons are reset.
            RemoveEvent();
            AddressConditionInfo.ResetAddrConditionInfo();
            BlockShowConditionInfo.ResetAddrConditionInfo();
            DataSourceAgency.ResetDataSourceAgency();
        }

        private void RefreshRegisterCollection()
        {
            // The device is taken from the condition object, not from the config, because the user
            // changes the condition's DeviceID.
            var dev = DeviceList.FirstOrDefault(
            t => t.DeviceId == AddrConditionInfo.DeviceID);
            if (dev == null)
            {
                throw new Exception("RefreshRegisterCollection Failed at AddressBrowserViewModel");
            }

            // The last argument selects bit registers when the address type is Bit.
            AddressInfo.RefreshRegisters(dev, RegisterCollection, AddrConditionInfo.AddressType == AddressType.Bit);

            // The first register becomes selected. With an empty list, RegisterID keeps its old
            // value, RefreshBlocks finds no register, and the grid is emptied.
            if (RegisterCollection.Count > 0)
            {
                AddrConditionInfo.RegisterID = RegisterCollection[0].Id;
            }  
        }

        /// <summary>
        /// The grid's range, number base and sub indexes are the chosen register's; its blocks are marked by the
        /// addresses in use (or the address labels) under the filter.
        /// </summary>
        private void RefreshBlocks()
        {
            // If no register in the current list has this ID, everything falls back to 0, 0,
            // decimal and no addresses.
            var register = RegisterCollection.FirstOrDefault(r => r.Id == AddrConditionInfo.RegisterID);
            MinValue = register?.MinAddress ?? 0;
            MaxValue = register?.MaxAddress ?? 0;
            HexType = register?.MainType ?? HexType.Dec;
            var subIndexes = new SubIndexCollection();
            // Example: SubIndexMin 0 and SubIndexMax 3 give the entries "0", "1", "2", "3"; a
            // register without sub indexes gives an empty collection.
            if (register != null && register.HasSubIndex)
                for (var i = register.SubIndexMin; i <= register.SubIndexMax; i++)
                    subIndexes.Add(i.ToString());
            SubIndexCollection = subIndexes;

            var addresses = new AddressCollection();
            // Normal mode takes the agency's filtered address infos; label mode takes each label's
            // AddressInfo.
            foreach (var address in BlockConditionInfo.AddressShowType == AddressShowType.NormalAddress
                ? DataSourceAgency.GetDataSourceAgency().RestrictAddressInfo
                : DataSourceAgency.AddressLabels.Select(label => label.AddressInfo))
                addresses.Add(address);
            AddressCol = register == null ? null : addresses;
        }

        private IEnumerable GetReferenceInfo(AddressInfo addressInfo)
        {
            // The reference service is resolved on every call, not cached.
            var reference = IoC.Resolve<IAddressReference>();
            return reference.GetReferences(addressInfo);
        }


        /// <summary>
        /// Must be paired with RemoveEvent on the same instances, or the handlers keep those shared
        /// objects tied to this view model.
        /// </summary>
        private void AddEvent()
        {
            AddrConditionInfo.PropertyChanged +=AddrConditionInfo_PropertyChanged;
            BlockConditionInfo.PropertyChanged += BlockConditionInfo_PropertyChanged;
        }

        private void RemoveEvent()
        {
            AddrConditionInfo.PropertyChanged -= AddrConditionInfo_PropertyChanged;
            BlockConditionInfo.PropertyChanged -= BlockConditionInfo_PropertyChanged;
        }

        void BlockConditionInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change to the block conditions, such as the show type, rebuilds the grid.
            RefreshBlocks();
        }

        //添加委托,当基准和寄存器发生改变的时候
        void AddrConditionInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new device or address type reloads the registers. That may set RegisterID, whose
            // own change notice runs this handler again and rebuilds the blocks.
            if (e.PropertyName == "DeviceID" || e.PropertyName == "AddressType")
            {
                RefreshRegisterCollection();
            }
            // Every other property, such as RegisterID, rebuilds the blocks; only SubIndex and
            // IsListAll do not. A DeviceID change therefore does both steps.
            if (e.PropertyName != "SubIndex" && e.PropertyName != "IsListAll")
            {
                RefreshBlocks();
            }
        }
    }
}
