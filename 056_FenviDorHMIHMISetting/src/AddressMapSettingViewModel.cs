/*
 * Edits one address-mapping entry (AddressMapSettingInfo) of a PLC in a dialog. A
 * SmartAddressViewModel is hosted as the active child and edits the entry's mapped address.
 * Initialization binds that child, selects the register whose Id equals the entry's RegId, and
 * opens a Transaction. Save commits the transaction; any other close rolls it back and reloads the
 * model. Switching the entry's AddressType rebuilds the child and narrows Registers to the
 * bit-width or word-width registers of SelectedPLC, while edits inside the mapped address are
 * re-raised as model changes.
 */
namespace FenviDor.HMI.HMISetting;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Csla.Core;

using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

using Reversible;

public sealed class AddressMapSettingViewModel : ConductorDialog<object, AddressMapSettingInfo>.Collection.OneActive
    {
        #region Constructors

        /// <summary>
        /// Both order lists are fetched here, one for Word width and one for DWord width;
        /// SelectedPLC supplies the register list that ModelOnPropertyChanged filters.
        /// </summary>
        public AddressMapSettingViewModel(PLCConfig selectedPLC)
        {
            DisplayName = StringParser.Parse("${res:Address.Mapping.Configuration}");
            WordOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.Word);
            DWordOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.DWord);
            SelectedPLC = selectedPLC;
        }

        #endregion Constructors

        #region Properties
        #region Public Properties

        /// <summary>
        /// The <see cref="WordOrders" />.
        /// </summary>
        private HighBitAndLowBitOrders _wordOrders;

        public HighBitAndLowBitOrders WordOrders
        {
            get => _wordOrders;
            set
            {
                if (value == _wordOrders) return;
                _wordOrders = value;
                NotifyOfPropertyChange(() => WordOrders);
            }
        }

        /// <summary>
        /// The <see cref="DWordOrders" />.
        /// </summary>
        private HighBitAndLowBitOrders _dWordOrders;

        public HighBitAndLowBitOrders DWordOrders
        {
            get => _dWordOrders;
            set
            {
                if (value == _dWordOrders) return;
                _dWordOrders = value;
                NotifyOfPropertyChange(() => DWordOrders);
            }
        }

        /// <summary>
        /// The <see cref="AddressView" />.
        /// </summary>
        private SmartAddressViewModel _addressView;

        public SmartAddressViewModel AddressView
        {
            get => _addressView;
            set
            {
                if (value == _addressView) return;
                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        /// <summary>
        /// The <see cref="SelectedRegister" />.
        /// </summary>
        private RegisterInfo _selectedRegister;

        /// <summary>
        /// The <see cref="Description" />.
        /// </summary>
        private string _description;

        /// <summary>
        /// The <see cref="Registers" />.
        /// </summary>
        private ObservableCollection<RegisterInfo> _registers;

        public string Description
        {
            get => _description;
            set
            {
                if (value == _description) return;
                _description = value;
                NotifyOfPropertyChange(() => Description);
            }
        }

        /// <summary>
        /// Raises no change notification; its Registers are read when AddressType changes, so it
        /// must be set before then.
        /// </summary>
        public PLCConfig SelectedPLC { get; set; }

        public ObservableCollection<RegisterInfo> Registers
        {
            get => _registers;
            set
            {
                if (Equals(value, _registers)) return;
                _registers = value;
                NotifyOfPropertyChange(() => Registers);
            }
        }

        public RegisterInfo SelectedRegister
        {
            get => _selectedRegister;
            set
            {
                if (Equals(value, _selectedRegister)) return;
                _selectedRegister = value;
                NotifyOfPropertyChange(() => SelectedRegister);
            }
        }
        /// <summary>
        /// Begun in OnInitialize and ended either by Commit in Save or by Rollback when the dialog
        /// closes without a true result.
        /// </summary>
        private Transaction transaction { get; set; }
        #endregion Public Properties


        /// <summary>
        /// The child editor is bound and activated before the register lookup, and the transaction
        /// begins last. Registers must already hold a list because FirstOrDefault is called on it;
        /// if no register Id matches RegId, SelectedRegister becomes null.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            AddressView = IoC.Resolve<SmartAddressViewModel>();
            AddressView.Model = Model.MapAddress;
            // Hides the index field and the data type and word-as-bit options of the address
            // editor in this dialog.
            AddressView.Model.ShowIndex = false;
            AddressView.IsDataTypeVisibility = false;
            AddressView.IsWordAsBitVisibility = false;
            ActivateItem(AddressView);
            SelectedRegister = Registers.FirstOrDefault(p => p.Id == Model.RegId);
            // Word entries get the word-count label; every other AddressType gets the bit-count
            // label.
            Description = Model.AddressType == AddressType.Word ? StringParser.Parse("${res:HmiSetting.WordCount}") : StringParser.Parse("${res:HmiSetting.BitCount}");
            transaction=Transaction.Begin();
        }
        public override object GetView(object context = null)
        {
            return new AddressMapSettingView();
        }
        /// <summary>
        /// Only a real close is handled, so deactivating without closing keeps pending edits. A
        /// close whose DialogResult is not true, as after Cancel, undoes the edits made since
        /// OnInitialize and reloads the model.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                if (DialogResult != true)
                {
                    transaction.Rollback();
                    Model?.Reload();
                }
            }
        }
        /// <summary>
        /// Reacts only to AddressType changes. A fresh address editor is resolved and bound to
        /// MapAddress, then Registers is rebuilt from SelectedPLC and its first item is selected,
        /// or null when nothing matches. For example, switching to Bit keeps only registers of Bit
        /// width, while switching to Word keeps both Word and DWord registers.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == AddressMapSettingInfo.AddressTypeProperty.Name)
            {
                AddressView = IoC.Resolve<SmartAddressViewModel>();
                AddressView.Model = Model.MapAddress;
                AddressView.IsDataTypeVisibility = false;
                AddressView.Model.ShowIndex = false;
                ActivateItem(AddressView);
                if (Model.AddressType == AddressType.Bit)
                {
                    Description = StringParser.Parse("${res:HmiSetting.BitCount}");
                    Registers = SelectedPLC.Registers.Where(t => RegisterFilter(t.AddressWidth, AddressType.Bit)).ToObservableCollection();
                    SelectedRegister = Registers.FirstOrDefault();
                    return;
                }

                Description = StringParser.Parse("${res:HmiSetting.WordCount}");
                Registers = SelectedPLC.Registers.Where(t => RegisterFilter(t.AddressWidth, AddressType.Word)).ToObservableCollection();
                SelectedRegister = Registers.FirstOrDefault();
            }
        }

        /// <summary>
        /// Ignored until initialization has run. Changes to the raw address's register, main
        /// address or sub address, and changes to the label settings, are re-raised through
        /// Model.NotifyChanged so that listeners on the entry see edits made in nested children.
        /// </summary>
        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            if (IsInitialized)
            {
                if (e.ChildObject is AddressRawInfo)
                {
                    if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.RegisterInstanceProperty.Name
                        || e.PropertyChangedArgs.PropertyName == AddressRawInfo.MainAddressProperty.Name
                        || e.PropertyChangedArgs.PropertyName == AddressRawInfo.SubAddressProperty.Name)
                    {
                        Model.NotifyChanged();
                    }
                }

                // This check applies to any child type and matches only by property name.
                if (e.PropertyChangedArgs.PropertyName == NewAddressInfo.IsLabelAddressProperty.Name
                    || e.PropertyChangedArgs.PropertyName == NewAddressInfo.AddressLabelIdProperty.Name)
                {
                    Model.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Returns false for every register while Model is null, which leaves the filtered list
        /// empty; an AddressType other than Bit or Word throws InvalidOperationException.
        /// </summary>
        private bool RegisterFilter(AddressWidthType addressWidth, AddressType type)
        {
            if (Model == null)
                return false;

            switch (type)
            {
                case AddressType.Bit:
                    return addressWidth == AddressWidthType.Bit;
                case AddressType.Word:
                    return addressWidth == AddressWidthType.DWord || addressWidth == AddressWidthType.Word;
                default:
                    throw new InvalidOperationException($"Unknown address type {type.ToString()}");
            }
        }

        #endregion Properties

        #region Commands
        /// <summary>
        /// Commits the transaction, then closes with true so OnDeactivate skips the rollback.
        /// </summary>
        public void Save()
        {
            transaction.Commit();
            TryClose(true);
        }

        /// <summary>
        /// Closing with false makes OnDeactivate roll back the transaction and reload the model.
        /// </summary>
        public void Cancel()
        {
            TryClose(false);
        }
        #endregion

    }
