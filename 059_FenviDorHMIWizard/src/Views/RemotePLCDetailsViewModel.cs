/*
 * Backs a dialog that edits one remote PLC entry (an EthernetPLCInfo) against the serial master
 * PLC catalog in PLCConfigManager. The manufacturer and PLC choices are linked:
 * SerialMasterPLCConfigs filters the catalog by the selected manufacturer, and SelectedPLC looks
 * up Model.PLCID in that filtered list. Choosing a PLC writes its ID and name into the model. It
 * also overwrites the advanced communication settings with that PLC's defaults plus wizard-wide
 * values. Several getters write back to the model when its stored value cannot be found or parsed,
 * so just reading them can change the model.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Utils;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using FenviDor.Services.Fs;

#endregion

namespace FenviDor.HMIWizard.Views
{
    public class RemotePLCDetailsViewModel : DialogScreenBase<EthernetPLCInfo>
    {
        #region Fields

        /// <summary>
        /// Project whose HMI config supplies the COM port list and which is passed on for device
        /// alias refreshing and alias generation.
        /// </summary>
        private readonly HMIProjectInfo hmiInfo;
        /// <summary>
        /// Stays null until EnsureSelection or the SelectedManufacturer setter fills it; while it
        /// is null, SerialMasterPLCConfigs returns null.
        /// </summary>
        private ManufacturerConfig selectedManufacturer;
        #endregion

        #region Constructors
        public RemotePLCDetailsViewModel(EthernetPLCInfo neweth, HMIProjectInfo hmiInfo)
        {
            this.HandleUndo = true;
            this.hmiInfo = hmiInfo;
            Model = neweth;
            DisplayName = "${res:FenviDor.HMI.HMISetting.RemotePLCDetailsViewModel.DisplayName}".Parse();
            // Aliases are refreshed here for the initial model; OnModelChanged repeats the refresh
            // for any later model.
            Model.RefreshDeviceAliases(this.hmiInfo);
        }
        #endregion

        #region Override
        protected override void OnModelChanged(EthernetPLCInfo oldValue, EthernetPLCInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            Model.RefreshDeviceAliases(hmiInfo);
            EnsureSelection();
        }

        /// <summary>
        /// Only fills gaps, so an existing manufacturer is kept. With none set, it picks the
        /// manufacturer whose PLC list contains Model.PLCID: an entry saved with PLCID 12 reopens
        /// under the manufacturer that lists ID 12. If no list contains the ID, the first
        /// manufacturer in the catalog is taken.
        /// </summary>
        protected void EnsureSelection()
        {
            if (SelectedManufacturer == null)
            {
                var item = PLCConfigManager.SerialMasterPLCConfigs.Where(c => c.Value.Any(x => x.ID == Model.PLCID)).ToArray();
                if (item.Length == 0)
                {
                    selectedManufacturer = PLCConfigManager.SerialMasterPLCConfigs.Select(x => x.Key).FirstOrDefault();
                }
                else
                {
                    //PLC is modified,display actuall manufacturer and PLC
                    selectedManufacturer = item[0].Key;
                } 
                // The field was set directly rather than through the setter, so the notifications
                // and rule check that the setter performs are raised here by hand.
                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);
                Model.CheckRules();
                NotifyOfPropertyChange(() => SelectedPLC);
            }

            // Falls back to the first PLC of the current manufacturer; the setter then rewrites
            // PLCID, PLCName and the advanced settings.
            if (SelectedPLC == null)
            {
                //HMIWizard don't use default PLC
                SelectedPLC = SerialMasterPLCConfigs?.FirstOrDefault();
            }
        }

        #endregion

        #region Properties

        public HMIConfigCollection HMIConfigs
        {
            get { return HMIConfigCollection.Instance; }
        }

        public IEnumerable<PortConfig> ComPorts
        {
            get { return hmiInfo.HMIConfig.Ports; }
        }


        protected override object CreateView()
        {
            return new RemotePLCDetailsView();
        }

        public System.Net.IPAddress IP
        {
            get
            {
                IPAddress ip;
                if (!IPAddress.TryParse(Model.IPAddressInputInfo.Fixed, out ip))
                {
                    ip = IPAddress.Any;
                    Model.IPAddressInputInfo.Fixed = ip.ToString();
                }
                return ip;
            }

            set { Model.IPAddressInputInfo.Fixed = value.ToString(); }
        }

        /// <summary>
        /// Maps the model's UseAddressStation flag: true reads as Variable and false as Constant;
        /// setting any value other than Variable clears the flag.
        /// </summary>
        public StationNoType StationNoType
        {
            get
            {
                if (Model.UseAddressStation)
                {
                    return StationNoType.Variable;
                }

                return StationNoType.Constant;
            }

            set { Model.UseAddressStation = value == StationNoType.Variable; }
        }

        public PortConfig SelectedComPort
        {
            get
            {
                // Assigning through the setter copies the found port's ID and DeviceName back into
                // the model, which keeps COMPortName in step with the port list. If no port has
                // Model.COMPortID, the setter ignores the null and the model is left unchanged.
                return SelectedComPort = ComPorts.FirstOrDefault(x => x.ID == Model.COMPortID);
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                Model.COMPortID = value.ID;
                Model.COMPortName = value.DeviceName;
            }
        }

        public ManufacturerCategory Manufacturers
        {
            get
            {
                return ManufacturerCategory.SerialCategory;
            }
        }

        public ManufacturerConfig SelectedManufacturer
        {
            get { return selectedManufacturer; }
            set
            {
                // The PLC list and the selected PLC both depend on the manufacturer, so after
                // every change both are announced again and the model's rules are re-checked.
                selectedManufacturer = value; NotifyOfPropertyChange(() => SelectedManufacturer);
                //update ac controls
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);
                Model.CheckRules();
                NotifyOfPropertyChange(() => SelectedPLC);
            }
        }

        public IEnumerable<SerialPLCConfig> SerialMasterPLCConfigs
        {
            get
            {
                Collection<SerialPLCConfig> configs = null;
                if (null != SelectedManufacturer)
                {
                    foreach (var item in PLCConfigManager.SerialMasterPLCConfigs)
                    {
                        // Manufacturers are matched by Name, not by reference, so a different
                        // ManufacturerConfig instance with the same Name still resolves. The
                        // result is null when nothing is selected or no name matches.
                        if (item.Key.Name == SelectedManufacturer.Name)
                        {
                            configs = item.Value;
                            break;
                        }
                    }
                }
                return configs;
            }
        }

        public SerialPLCConfig SelectedPLC
        {
            // If Model.PLCID is not in the current list, the getter assigns the first listed PLC
            // through the setter, which overwrites PLCID, PLCName and the advanced settings. As a
            // result, reading SelectedPLC after a manufacturer change can reset the user's
            // settings.
            get { return SerialMasterPLCConfigs.NullSafely(c => c.FirstOrDefault(x => x.ID == Model.PLCID)) ?? (SelectedPLC = SerialMasterPLCConfigs.NullSafely(x => x.FirstOrDefault())); }
            set
            {
                if (value != null)
                {
                    Model.PLCID = value.ID;
                    Model.PLCName = value.Name;
                    ResetAdvancedDefaultSettings();
                }
                else
                {
                    // A null selection clears the PLC identity to 0 and null but leaves the
                    // advanced settings as they were.
                    Model.PLCID = 0;
                    Model.PLCName = null;
                }
            }
        }

        /// <summary>
        /// Overwrites any user-made advanced settings with the model's defaults. Error display time
        /// and retry count must be integer strings or Int32.Parse throws; any RetryType other than
        /// "retry", in any case, gives Cut.
        /// </summary>
        private void ResetAdvancedDefaultSettings()
        {
            // Reached from the setter after Model.PLCID has been written, so this lookup resolves
            // to the PLC that was just chosen.
            if (SelectedPLC != null)
            {
                Model.AdvanceSetting.BitsBrokeInterval = SelectedPLC.SerialSetting.BitsBrokeInterval;
                Model.AdvanceSetting.PacketMaxBit = SelectedPLC.SerialSetting.PacketMaxBit;
                Model.AdvanceSetting.PacketMaxWord = SelectedPLC.SerialSetting.PacketMaxWord;
                Model.AdvanceSetting.PLCResponceTimeout = SelectedPLC.SerialSetting.PLCResponceTimeout;
                Model.AdvanceSetting.ProtocolTimeout1 = SelectedPLC.SerialSetting.ProtocolTimeout1;
                Model.AdvanceSetting.ProtocolTimeout2 = SelectedPLC.SerialSetting.ProtocolTimeout2;
                Model.AdvanceSetting.WordsBrokeInterval = SelectedPLC.SerialSetting.WordsBrokeInterval;
                Model.AdvanceSetting.CommunicationInterval = SelectedPLC.SerialSetting.CommunicationInterval;
                Model.AdvanceSetting.ErrorMessgeDisplayTime =
                    Int32.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "ErrorMessgeDisplayTime"));
                Model.AdvanceSetting.RetryTimes =
                    Int32.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryTimes"));
                Model.AdvanceSetting.RetryType =
                    "retry" ==
                    AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryType")
                        .ToLowerInvariant()
                        ? RetryType.Retry
                        : RetryType.Cut;
                Model.AdvanceSetting.HasShiftStartAddress = SelectedPLC.SerialSetting.HasShiftStartAddress;
                Model.AdvanceSetting.BaseAddressNo = SelectedPLC.SerialSetting.BaseAddressNo;
                InitWordOrderByManufacture();
            }
        }

        /// <summary>
        /// 根据制造商初始化【词序、双词、浮点序】设置
        /// </summary>
        private void InitWordOrderByManufacture()
        {
            // The null-conditional access leaves the three byte orders unchanged when no PLC or
            // serial setting is available.
            var serialSetting = SelectedPLC?.SerialSetting;
            if (serialSetting != null)
            {
                this.Model.AdvanceSetting.WordOrder = serialSetting.WordOrder;
                this.Model.AdvanceSetting.DWordOrder = serialSetting.DWordOrder;
                this.Model.AdvanceSetting.FloatOrder = serialSetting.FloatOrder;
            }
        }

        public string CurrentDeviceAlias
        {
            get
            {
                // The localized default-alias text is followed directly, with no separator, by the
                // alias that DeviceAliasHelper produces for the project.
                return "${res:FenviDor.HMIWizard.DefaultDeviceAlias}".Parse() + FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(hmiInfo);
            }
        }
        #endregion

        #region Methods

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // The handler re-runs the model's rules whenever the station-number address object
            // reports a change. It is detached in OnViewClosed, so each open has a matching close
            // that removes it.
            Model.AddressOfStationNo.PropertyChanged += AddressOfStationNo_PropertyChanged;
        }

        void AddressOfStationNo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Model.CheckRules();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.AddressOfStationNo.PropertyChanged -= AddressOfStationNo_PropertyChanged;
        }

        public void ShowAdvancedSettings()
        {
            // Requires a selected PLC with at least one register. The first register's BigEndian
            // value is cast to int and passed along with both the editable settings and the PLC's
            // default serial settings.
            int bigEndian = (int)SelectedPLC.Registers.First().BigEndian;
            AppService.Invoke("HMIWizard.ShowAdvancedComSettings", Model.AdvanceSetting, SelectedPLC.SerialSetting, false, bigEndian);
        }
        #endregion
    }
}
