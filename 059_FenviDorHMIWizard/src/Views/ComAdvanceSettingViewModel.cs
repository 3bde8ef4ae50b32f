/*
 * Backs a modal dialog for a port's advanced communication settings. It exposes the PortInfo being
 * edited, a list of order choices for each data width, and the CPU connection types for the view
 * to bind to. ShowAdvancedComSettings is the entry point: it builds the view model, hands it the
 * default settings and shows it through the window manager. ResetDefaultSettings copies those
 * defaults, plus a few application-wide settings, back into the PortInfo and then raises change
 * notifications so the bound view rereads it. The retry flags keep no state of their own and read
 * and write the model's RetryType directly.
 */
using System;
using Caliburn.Micro;
using Csla;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Utils;
using FenviDor.View;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.HMIWizard.Views
{
    public class ComAdvanceSettingViewModel : DialogScreenBase<PortInfo>                                     
    {        
        private readonly SettingsHelper _settingsHelper;
        private readonly int _bigEndian;
        private NameValueListBase<int, string> _wordOrders;
        public NameValueListBase<int, string> WordOrders
        {
            get { return _wordOrders; }
            set
            {
                if (value == _wordOrders) return;
                _wordOrders = value;
                NotifyOfPropertyChange(() => WordOrders);
            }
        }

        private NameValueListBase<int, string> _dWordOrders;
        public NameValueListBase<int, string> DWordOrders
        {
            get { return _dWordOrders; }
            set
            {
                if (value == _dWordOrders) return;
                _dWordOrders = value;
                NotifyOfPropertyChange(() => DWordOrders);
            }
        }

        private NameValueListBase<int, string> _floatOrders;
        public NameValueListBase<int, string> FloatOrders
        {
            get { return _floatOrders; }
            set
            {
                if (value == _floatOrders) return;
                _floatOrders = value;
                NotifyOfPropertyChange(() => FloatOrders);
            }
        }

        private NameValueListBase<int, string> _qWordOrders;
        public NameValueListBase<int, string> QWordOrders
        {
            get { return _qWordOrders; }
            set
            {
                if (value == _qWordOrders) return;
                _qWordOrders = value;
                NotifyOfPropertyChange(() => QWordOrders);
            }
        }

        private NameValueListBase<int, string> _doubleOrders;
        public NameValueListBase<int, string> DoubleOrders
        {
            get { return _doubleOrders; }
            set
            {
                if (value == _doubleOrders) return;
                _doubleOrders = value;
                NotifyOfPropertyChange(() => DoubleOrders);
            }
        }

        private PortInfo _dataModel;
        public PortInfo DataModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                _dataModel = value;
                NotifyOfPropertyChange("DataModel");
            }
        }
        /// <summary>
        /// Source for ResetDefaultSettings. It is write-only and stays null unless assigned, and
        /// while it is null a reset copies nothing into the model.
        /// </summary>
        private CommonAdvanceSetting _defaultSetting;
        public CommonAdvanceSetting DefaultSetting
        {            
            set
            {
                _defaultSetting = value;                
                // Raises DataModel rather than a name of its own, so bindings on the model refresh
                // when the defaults arrive.
                NotifyOfPropertyChange("DataModel");
            }
        }
        /// <summary>
        /// True sets RetryType to Retry and false sets it to Cut. The setter raises no
        /// notification, so ResetDefaultSettings and OnViewLoaded raise IsRetry explicitly after
        /// changing the model.
        /// </summary>
        public bool IsRetry
        {
            get { return _dataModel.RetryType == RetryType.Retry; }
            set
            {
                _dataModel.RetryType = value ? RetryType.Retry : RetryType.Cut;
            }
        }
        /// <summary>
        /// Mirror of IsRetry: assigning false selects Retry, so setting either flag writes one of
        /// the same two values.
        /// </summary>
        public bool IsCut
        {
            get { return RetryType.Cut == _dataModel.RetryType; }
            set { _dataModel.RetryType = value ? RetryType.Cut : RetryType.Retry; }
        }

        /// <summary>
        /// Static, so the value is shared by every instance and holds whatever the most recent
        /// constructor call passed in.
        /// </summary>
        public static bool CanEdit { get; private set; }

        private ObservableDictionary<CpuConnectionType, string> _cpuConnectionTypes;
        public ObservableDictionary<CpuConnectionType, string> CpuConnectionTypes
        {
            get
            {
                return _cpuConnectionTypes;
            }
            set
            {
                if (value == _cpuConnectionTypes) return;
                _cpuConnectionTypes = value;
                NotifyOfPropertyChange(() => CpuConnectionTypes);
            }
        }

        public ComAdvanceSettingViewModel(PortInfo passData, bool canEdit=true,int bigEndian=0)
            : base(passData, true, true, false)
        {
            // The title is read from the localized string resources.
            DisplayName = StringParser.Parse("${res:FenviDor.HMIWizard.CommunicationAdvanceSetting}");
          
            // The SettingsHelper singleton is obtained with Transaction.SuppressRecording in
            // effect, so that access happens with recording suppressed.
            using (Transaction.SuppressRecording)
            {
                _settingsHelper = SettingsHelper.Instance;  
            }
            
            DataModel = passData;
            CanEdit = canEdit;
            WordOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.Word);
            DWordOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.DWord);
            // Float values share the DWord width list and Double values share the QWord list, so
            // each of these pairs offers the same order choices.
            FloatOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.DWord);
            QWordOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.QWord);
            DoubleOrders = HighBitAndLowBitOrders.Fetch(AddressWidthType.QWord);
            _bigEndian = bigEndian;
            // Maps each CPU connection type to the label shown for it; the three entries are fixed
            // here.
            CpuConnectionTypes = new ObservableDictionary<CpuConnectionType, string>(){
                                                                                {CpuConnectionType.PG, "PG" },
                                                                                {CpuConnectionType.OP, "OP" },
                                                                                {CpuConnectionType.PC, "PC" },
                                                                            };
        }
        /// <summary>
        /// Registered as a service under this name. DefaultSetting is assigned before ShowDialog so
        /// that a reset inside the dialog has defaults to copy; the dialog is shown modally.
        /// </summary>
        [Service("HMIWizard.ShowAdvancedComSettings")]
        public static void ShowAdvancedComSettings(PortInfo portInfo, CommonAdvanceSetting defaultSettings,bool canEdit=true,int bigEndian=0)
        {
            var wm = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            var vm = new ComAdvanceSettingViewModel(portInfo, canEdit, bigEndian);
            vm.DefaultSetting = defaultSettings;        
            wm.ShowDialog(vm);
        }
        /// <summary>
        /// With no defaults assigned nothing is copied, but the two notifications at the end still
        /// fire.
        /// </summary>
        public void ResetDefaultSettings()
        {
            if (_defaultSetting != null)
            {
                _dataModel.BitsBrokeInterval = _defaultSetting.BitsBrokeInterval;
                _dataModel.PacketMaxBit = _defaultSetting.PacketMaxBit;
                _dataModel.PacketMaxWord = _defaultSetting.PacketMaxWord;
                _dataModel.PLCResponceTimeout = _defaultSetting.PLCResponceTimeout;
                _dataModel.ProtocolTimeout1 = _defaultSetting.ProtocolTimeout1;
                _dataModel.ProtocolTimeout2 = _defaultSetting.ProtocolTimeout2;
                _dataModel.WordsBrokeInterval = _defaultSetting.WordsBrokeInterval;
                _dataModel.CommunicationInterval=_defaultSetting.CommunicationInterval;
                // This value and RetryTimes are parsed with int.Parse, which throws
                // FormatException if the stored setting is not an integer.
                _dataModel.ErrorMessgeDisplayTime = int.Parse(_settingsHelper.GetApplicationSettingValue("ErrorMessgeDisplayTime"));
                _dataModel.RetryTimes = int.Parse(_settingsHelper.GetApplicationSettingValue("RetryTimes"));
                // The setting is lowered before comparing, so "Retry" or "RETRY" gives Retry and
                // any other text gives Cut.
                _dataModel.RetryType = "retry" == _settingsHelper.GetApplicationSettingValue("RetryType").ToLower() ? RetryType.Retry : RetryType.Cut;
                InitWordOrderByManufacture();
                
                ////同机通信地址设置
                _dataModel.LTSPA = _defaultSetting.LTSAP;
                _dataModel.RTSPA = _defaultSetting.RTSAP;

                  ////PLC通信参数设置
                _dataModel.CpuSettingEnabled = _defaultSetting.CpuSettingEnabled;
                _dataModel.CpuConnectionType = _defaultSetting.CpuConnectionType;
                _dataModel.CpuBase = _defaultSetting.CpuBase;
                _dataModel.CpuSlot = _defaultSetting.CpuSlot;

                          ////系统寄存器设置
                _dataModel.HasShiftStartAddress = _defaultSetting.HasShiftStartAddress;
                _dataModel.BaseAddressNo = _defaultSetting.BaseAddressNo;
            }
            // Raised after all copying so that the view picks up the new values in one pass.
            NotifyOfPropertyChange("IsRetry");
            NotifyOfPropertyChange("DataModel");
        }

        /// <summary>
        /// Copies the five order settings from the defaults. It reads _defaultSetting without a
        /// null check, so it relies on the check in ResetDefaultSettings, its only caller.
        /// </summary>
        private void InitWordOrderByManufacture()
        {
            _dataModel.WordOrder = _defaultSetting.WordOrder;
            _dataModel.DWordOrder = _defaultSetting.DWordOrder;
            _dataModel.FloatOrder = _defaultSetting.FloatOrder;
            _dataModel.QWordOrder = _defaultSetting.QWordOrder;
            _dataModel.DoubleOrder = _defaultSetting.DoubleOrder;
        }

        /// <summary>
        /// Notifies once the view exists so that bindings read the model values that were passed to
        /// the constructor.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            NotifyOfPropertyChange("IsRetry");
            NotifyOfPropertyChange("DataModel");
        }

        /// <summary>
        /// Each call returns a new ComAdvanceSettingView.
        /// </summary>
        protected override object CreateView()
        {
            return new ComAdvanceSettingView();
        }
    }
}
