/*
 * Dialog view model for replacing the serial PLC on a port. Choosing a manufacturer fills
 * PLCConfigs from PLCConfigManager.SerialMasterPLCConfigs and picks a PLC. Choosing a PLC rebuilds
 * Mappings, which pair each register of the port's current PLC (OldPlc) with a target register. A
 * non-null model starts this chain through EnsureSelection. TargetRegisters is rebuilt on every
 * read from the local device's LB and LW registers plus the selected PLC's registers. OK asks for
 * confirmation and closes with a true result only when the user agrees.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;

using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.AddrMap;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;

using FenviDor.Models.HMI;

using FenviDor.Services;
using Torvoto;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Torvoto.Presentation.Services;
using FenviDor.Hmi;

using FenviDor.View;
using ICSharpCode.Core;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.HMISetting
{
    public class ChangePLCViewModel : DialogScreenBase<PortInfo>
    {
        private ManufacturerConfig selectedManufacturer;
        private IList<SerialPLCConfig> plcConfigs;
        private SerialPLCConfig selectedPLC;

        /// <summary>
        /// These are cached on the first read of TargetRegisters and reused afterwards.
        /// _targetRegisters is one list instance that is cleared and refilled on each read.
        /// </summary>
        private AddressDeviceInfo _deviceInfo;
        private RegisterInfo _lbReg;
        private RegisterInfo _lwReg;
        private List<RegisterInfo> _targetRegisters;
        private readonly IPlcReplaceService _plcReplaceService;

        public ChangePLCViewModel(PortInfo model, IPlcReplaceService plcReplaceService)
            : base(model, true, false, false)
        {
            _plcReplaceService = plcReplaceService;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.ChangePLCViewModel.DisplayName}");
            Model = model;
        }

        protected override void OnModelChanged(PortInfo oldValue, PortInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            // Order matters: EnsureSelection sets the manufacturer and PLC first, and only then
            // are the mappings rebuilt against the old PLC.
            if (newValue != null)
            {
                EnsureSelection();
                NotifyOfPropertyChange(() => OldPlc);
                RefreshDefaultSelection();
            }
        }

        public IList<RegisterMapping> Mappings
        {
            get { return _mappings; }
            set
            {
                _mappings = value;
                NotifyOfPropertyChange(() => Mappings);
            }
        }

        public SerialPLCConfig OldPlc
        {
            // Searches every manufacturer's PLC list for the port's current PLC ID on each read,
            // and yields null when nothing matches.
            get { return PLCConfigManager.SerialMasterPLCConfigs.SelectMany(x => x.Value).FirstOrDefault(x => x.ID == Model.PLCID); }
        }

        protected override object CreateView()
        {
            return new ChangePLCView();
        }

        public ManufacturerCategory Manufacturers
        {
            get { return ManufacturerCategory.SerialCategory; }
        }

        public ManufacturerConfig SelectedManufacturer
        {
            get
            {
                return selectedManufacturer;
            }
            set
            {
                selectedManufacturer = value;
                // UpdatePlcConfigs must run before EnsurePLC, because EnsurePLC takes the first
                // entry of the newly set PLCConfigs. It does this only when no PLC is selected
                // yet, so an existing selection is kept.
                UpdatePlcConfigs();
                EnsurePLC();

                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => PLCConfigs);
                NotifyOfPropertyChange(() => SelectedPLC);
            }
        }

        private void EnsurePLC()
        {
            if (SelectedPLC == null)
            {
                SelectedPLC = PLCConfigs.NullSafely(y => y.FirstOrDefault());
            }
        }

        private void UpdatePlcConfigs()
        {
            Collection<SerialPLCConfig> serialPLCConfigs = null;
            if (null != SelectedManufacturer)
            {
                foreach (var keyValuePair in PLCConfigManager.SerialMasterPLCConfigs)
                {
                    // Matches on manufacturer Name rather than on reference, and the first match
                    // wins. PLCConfigs ends up null when nothing matches or no manufacturer is
                    // set.
                    if (keyValuePair.Key.Name == SelectedManufacturer.Name)
                    {
                        serialPLCConfigs = keyValuePair.Value;
                        break;
                    }
                }
            }
            PLCConfigs = serialPLCConfigs;
        }

        private void EnsureSelection()
        {
            // Runs only while no manufacturer is chosen, so later model changes keep the current
            // choice. It picks the manufacturer that owns a PLC with Model.PLCID, otherwise the
            // first manufacturer. The manufacturer setter may already have picked that list's
            // first PLC; the final step replaces it with the port's current PLC.
            if (SelectedManufacturer == null)
            {
                var matches = PLCConfigManager.SerialMasterPLCConfigs.Where(c => c.Value.Any(x => x.ID == Model.PLCID)).ToArray();
                if (matches.Length == 0)
                {
                    SelectedManufacturer = PLCConfigManager.SerialMasterPLCConfigs.Select(x => x.Key).FirstOrDefault();
                }
                else
                {
                    SelectedManufacturer = matches[0].Key;
                }
                SelectedPLC = PLCConfigs.NullSafely(y => y.FirstOrDefault(x => x.ID == Model.PLCID));
            }
        }

        public IList<SerialPLCConfig> PLCConfigs
        {
            get
            {
                return plcConfigs;
            }
            set
            {
                plcConfigs = value;
                NotifyOfPropertyChange(() => PLCConfigs);
            }
        }

        public SerialPLCConfig SelectedPLC
        {
            get
            {
                return selectedPLC;
            }
            set
            {
                selectedPLC = value;
                // Mappings are rebuilt before the notifications, so the view reads TargetRegisters
                // and CanOK for the new PLC.
                RefreshDefaultSelection();

                NotifyOfPropertyChange(() => SelectedPLC);
                NotifyOfPropertyChange(() => TargetRegisters);
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private void RefreshDefaultSelection()
        {
            Mappings.Clear();
            // Read once, because each read of TargetRegisters clears and refills the same list.
            var tregs = TargetRegisters;
            Mappings.AddRange(OldPlc.Registers.Select(x =>
            {
                var mp = new RegisterMapping
                {
                    Source = x,
                };
                // An exact match needs equal AddressWidth and Name. For example, an old word
                // register D maps to the new PLC's word register D. If the new PLC has no such
                // register, a non-bit register falls back to LW and a bit register falls back to
                // LB.
                var target = tregs.FirstOrDefault(s => s.AddressWidth == x.AddressWidth && s.Name == x.Name);
                if (target == null)
                {
                    target = x.AddressWidth != AddressWidthType.Bit
                                             ? (tregs.First(t => t.Name == "LW"))
                                             : (tregs.First(t => t.Name == "LB"));
                }
                mp.Target = target;
                return mp;
            }).OrderBy(x => x.Source.AddressWidth).ThenBy(x => x.Source.Name));
        }

        /// <summary>
        /// Field initializers run before any constructor body, so this collection exists before the
        /// first model change clears and fills it.
        /// </summary>
        private IList<RegisterMapping> _mappings = new WeakObservableCollection<RegisterMapping>();

        public List<RegisterInfo> TargetRegisters
        {
            get
            {
                if (_targetRegisters == null)
                {
                    _targetRegisters = new List<RegisterInfo>();
                }
                else
                {
                    _targetRegisters.Clear();
                }
                if (_deviceInfo == null) _deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                // First throws if the local device has no register named LB or LW.
                if (_lbReg == null) _lbReg = _deviceInfo.Registers.First(t => t.Name == "LB");
                if (_lwReg == null) _lwReg = _deviceInfo.Registers.First(t => t.Name == "LW");

                // LB and LW always come first, so with no PLC selected the list holds just those
                // two registers.
                _targetRegisters.Add(_lbReg);
                _targetRegisters.Add(_lwReg);
                if (SelectedPLC != null)
                {
                    _targetRegisters.AddRange(SelectedPLC.Registers.OrderBy(t => t.Name));
                }
                return _targetRegisters;
            }
        }

        public override bool CanOK
        {
            get
            {
                if (!base.CanOK) return false;

                // OK is enabled only when a PLC is chosen and its ID differs from the port's
                // current Model.PLCID; choosing the same PLC disables it.
                return SelectedPLC != null && SelectedPLC.ID != Model.PLCID && IsValid();
            }
        }

        private bool IsValid()
        {
            return true;
        }

        public override void OK()
        {
            // The confirmation defaults to Cancel. Any result other than OK leaves the dialog
            // open, and only OK closes it with a true result.
            if (MessageService.Show(
                StringParser.Parse("${res:将更换设备（PLC），一旦确定，所有用到相关PLC的元件地址都将被替换且不可撤销，继续吗？}"),
                StringParser.Parse("${res:操作确认}"),
                System.Windows.MessageBoxButton.OKCancel,
                System.Windows.MessageBoxImage.Exclamation,
                System.Windows.MessageBoxResult.Cancel,
                false) != System.Windows.MessageBoxResult.OK)
            {
                return;
            }
            this.TryClose(true);
        }
    }
}
