/*
 * Drives a wizard page where the user picks an HMI device model from a catalog and sees its
 * hardware details. Three filter combo boxes (series, LCD size, display size) are rebuilt by their
 * selection-changed handlers, and each of those handlers ends by re-reading HmiConfigCollection,
 * which filters the active catalog by the selected keys and, when the result is not empty, refills
 * the device combo box. Choosing a device assigns DataModel, which turns ports and touch type into
 * bindable strings, re-announces the derived detail properties and raises DataModelChanged. The
 * static HMIBrandTypeDAL.isGlobalMatic flag picks which catalog, Instance or Instance2, most
 * queries read, and the two brand properties flip it and reload the page through ChangedSource.
 * GetView must build the view before OnViewLoaded or any handler touches its combo boxes, and
 * ParentViewModel must be an HMIWizardViewModel before DataModel, FLink or IsGprs is set, because
 * their setters write into its DataModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using FenviDor.DAL;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.Services.Fs;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// Holds its view in _view once GetView has built it; the handlers subscribed in OnViewLoaded
    /// and the HmiConfigCollection getter all reach into that view's combo boxes, so they assume it
    /// exists.
    /// </summary>
    public class DeviceTypeSettingViewModel : Screen, IConfigViewModel
    {
        /// <summary>
        /// Maps each TPType value to its localized text; filled in the constructor with Res, Cap
        /// and NA, and read by the DataModel setter to fill TPTypeString.
        /// </summary>
        private readonly Dictionary<TPType, string> _tpTypeStringDict = new Dictionary<TPType, string>();
        private DeviceTypeSettingView _view;


        public DeviceTypeSettingViewModel()
        {
            InitTpTypeBindingData();
        }

        public bool IsCancelWizard { get; set; }

        /// <summary>
        /// Built fresh on each read from the orientation stored in the wizard's
        /// LocalConnectionInfo; Normal and any unlisted value fall to the default image.
        /// LocalConnectionInfoDataModel is assigned only by the DataModel setter, so that setter
        /// must have run before this is read.
        /// </summary>
        public ImageSource DisplayTypeImage
        {
            get
            {

                switch (LocalConnectionInfoDataModel.DisplayType)
                {
                    case DisplayType.Clockwise:
                        return new BitmapImage(new Uri("/FenviDor;component/Images/Clockwise_A.png",
                            UriKind.Relative));
                    case DisplayType.Counterclockwise:
                        return new BitmapImage(new Uri("/FenviDor;component/Images/Counterclockwise_A.png",
                            UriKind.Relative));
                    case DisplayType.Reverse:
                        return new BitmapImage(new Uri("/FenviDor;component/Images/Reverse_A.png",
                            UriKind.Relative));
                    default:
                        return new BitmapImage(new Uri("/FenviDor;component/Images/Normal_A.png",
                            UriKind.Relative));
                }

            }
        }

        /// <summary>
        /// Empty with no device; a value of 1 gives the single-color text, and any other value is
        /// the number followed by the bits-color suffix, e.g. 16 gives "16" plus that suffix.
        /// </summary>
        public string ColorBits
        {
            get
            {
                if (DataModel != null)
                {
                    if (1 == DataModel.ColorBits)
                    {
                        return "${res:Wizard.ColorBits.SingleColor}".Parse();
                    }
                    else
                    {
                        return (DataModel.ColorBits + "${res:Wizard.ColorBits.BitsColor}".Parse());
                    }

                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Keys are what the series combo shows and values are the series names compared against
        /// HMIConfig.SeriesName; UpdataSeriesName fills it with the All entry, mapped to "All",
        /// followed by each series name mapped to itself.
        /// </summary>
        private Dictionary<string, string> _productSeriesDict = new Dictionary<string, string>();
        public Dictionary<string, string> ProductSeriesDict
        {
            get { return _productSeriesDict; }
            set
            {
                if (value == _productSeriesDict)
                {
                    return;
                }
                _productSeriesDict = value;
                NotifyOfPropertyChange(() => ProductSeriesDict);
            }
        }


        /// <summary>
        /// Maps display text to LCD size; the All entry carries 0 and the other entries are keyed
        /// by the size's ToString text, so a size of 7.0 is keyed "7".
        /// </summary>
        private Dictionary<string, double> _lcdSizeDict = new Dictionary<string, double>();
        public Dictionary<string, double> LCDSizeDict
        {
            get { return _lcdSizeDict; }
            set
            {
                if (value == _lcdSizeDict)
                {
                    return;
                }
                _lcdSizeDict = value;
                NotifyOfPropertyChange(() => LCDSizeDict);
            }
        }

        /// <summary>
        /// Keyed by DisplaySize.Name; the All entry is a DisplaySize with X and Y both 0.
        /// </summary>
        private Dictionary<string, DisplaySize> _displaySizeDict = new Dictionary<string, DisplaySize>();
        public Dictionary<string, DisplaySize> DisplaySizeDict
        {
            get { return _displaySizeDict; }
            set
            {
                if (value == _displaySizeDict)
                {
                    return;
                }
                _displaySizeDict = value;
                NotifyOfPropertyChange(() => DisplaySizeDict);
            }
        }
        private List<HMIConfig> _hmiConfigCollection;
        public List<HMIConfig> HmiConfigCollection
        {
            // Recomputed from the catalog on each read. The active catalog is chosen by the static
            // brand flag, then narrowed by series, LCD size and display size in turn, and a filter
            // is skipped when its key is empty or equals the localized All text. Each non-All key
            // is looked up by indexer, so it must exist in the matching dictionary.
            get
            {
                List<HMIConfig> filterResult;
                HMIConfigCollection hmiConfigs;
                if (HMIBrandTypeDAL.isGlobalMatic)
                {
                    hmiConfigs = HMIConfigCollection.Instance2;
                }
                else
                {
                    hmiConfigs = HMIConfigCollection.Instance;
                }
                if (!string.IsNullOrEmpty(SelectedProductSeriesKey) && SelectedProductSeriesKey != "${res:FenviDor.HMIWizard.AllSeries}".Parse())
                {
                    filterResult = hmiConfigs.Where(hmiConfig => hmiConfig.SeriesName.Equals(_productSeriesDict[SelectedProductSeriesKey])).ToList();
                }
                else
                {
                    filterResult = hmiConfigs.ToList();
                }
                if (!string.IsNullOrEmpty(SelectedLCDSizeKey) && SelectedLCDSizeKey != "${res:FenviDor.HMIWizard.AllLCDSize}".Parse())
                {
                    filterResult = filterResult.Where(hmiConfig => hmiConfig.LCDSize == _lcdSizeDict[SelectedLCDSizeKey]).ToList();
                }
                if (!string.IsNullOrEmpty(SelectedDisplaySizeKey) && SelectedDisplaySizeKey != "${res:FenviDor.HMIWizard.AllDislplaySize}".Parse())
                {
                    filterResult = filterResult.Where(hmiConfig => hmiConfig.DisplaySize.Equals(_displaySizeDict[SelectedDisplaySizeKey])).ToList();
                }
                // Reading this property has a side effect: an empty result clears the selected
                // device, which resets the port texts and raises DataModelChanged, and it
                // deselects the device combo, so _view must already exist.
                if (filterResult.Count == 0)
                {
                    DataModel = null;
                    _view.comboBoxDeviceType.SelectedIndex = -1;
                }

                return filterResult;
            }
            set
            {
                if (value == _hmiConfigCollection)
                {
                    return;
                }
                _hmiConfigCollection = value;
                NotifyOfPropertyChange(() => HmiConfigCollection);
            }
        }
        private HMIConfig _dataModel;
        public HMIConfig DataModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                _dataModel = value;
                // The wizard's connection info is fetched on every assignment, including null, so
                // the orientation properties read the parent's object; the cast needs
                // ParentViewModel to be an HMIWizardViewModel.
                var wizardViewModel = ParentViewModel as HMIWizardViewModel;
                LocalConnectionInfoDataModel = wizardViewModel.DataModel.LocalConnectionInfo;

                // Every port text starts as the None text and TPTypeString starts empty, so ports
                // the new model lacks, and a null model, never keep values from the previous
                // device.
                PortCOM0 = "${res:Wizard.Common.None}".Parse();
                PortCOM1 = "${res:Wizard.Common.None}".Parse();
                PortCOM2 = "${res:Wizard.Common.None}".Parse();
                PortCOM3 = "${res:Wizard.Common.None}".Parse();
                PortCAN = "${res:Wizard.Common.None}".Parse();
                TPTypeString = string.Empty;

                if (_dataModel != null)
                {
                    // TpType must be one of the three keys added by InitTpTypeBindingData; any
                    // other value makes the indexer throw.
                    TPTypeString = _tpTypeStringDict[_dataModel.TpType];
                    // Device names are shifted by one: COM1 fills PortCOM0, COM2 fills PortCOM1
                    // and so on up to COM4 into PortCOM3, while CAN fills PortCAN and any other
                    // name is ignored. If a name repeats, the text of the last such port wins.
                    foreach (var port in _dataModel.Ports)
                    {
                        switch (port.DeviceName)
                        {
                            case "COM1":
                                {
                                    PortCOM0 = GetPortString(port);
                                }
                                break;
                            case "COM2":
                                {
                                    PortCOM1 = GetPortString(port);
                                }
                                break;
                            case "COM3":
                                {
                                    PortCOM2 = GetPortString(port);
                                }
                                break;
                            case "COM4":
                                {
                                    PortCOM3 = GetPortString(port);
                                }
                                break;
                            case "CAN":
                                {
                                    PortCAN = GetPortString(port);
                                }
                                break;
                        }

                    }
                    // Only a non-null model refreshes the Flink collection and the Flink value.
                    NotifyOfPropertyChange(() => FLinkCollection);
                    NotifyOfPropertyChange(() => FLink);
                }

                // The derived detail strings read DataModel, so they are re-announced after the
                // field is set, and DataModelChanged is raised last, once the bindings have been
                // told to refresh.
                NotifyOfPropertyChange("KeyCount");
                NotifyOfPropertyChange("USBHostCount");
                NotifyOfPropertyChange("ExtendPortCount");
                NotifyOfPropertyChange("HasSDCard");
                NotifyOfPropertyChange("EthernetCount");
                NotifyOfPropertyChange("ColorBits");
                NotifyOfPropertyChange("DataModel");
                CauseModelChanged();
            }

        }
        private LocalConnectionInfo _localConnectionInfoDataModel;
        /// <summary>
        /// Assigned from the parent wizard's DataModel in the DataModel setter; the four
        /// orientation properties read and write its DisplayType.
        /// </summary>
        public LocalConnectionInfo LocalConnectionInfoDataModel
        {
            get
            {
                return _localConnectionInfoDataModel;
            }
            set
            {
                _localConnectionInfoDataModel = value;
                NotifyOfPropertyChange("LocalConnectionInfoDataModel");
            }
        }

        private string _TPTypeString = string.Empty;
        public string TPTypeString
        {
            get
            {
                return _TPTypeString;
            }
            set
            {
                _TPTypeString = value;
                NotifyOfPropertyChange("TPTypeString");
            }
        }

        /// <summary>
        /// The setter announces HmiConfigCollection rather than itself, so a bound device list
        /// re-reads the filtered catalog; SelectedDisplaySizeKey does the same.
        /// </summary>
        private string _selectedLCDSizeKey = string.Empty;
        public string SelectedLCDSizeKey
        {
            get
            {
                return _selectedLCDSizeKey;
            }
            set
            {
                _selectedLCDSizeKey = value;
                NotifyOfPropertyChange("HmiConfigCollection");
            }
        }

        private string _selectedDisplaySizeKey = string.Empty;
        public string SelectedDisplaySizeKey
        {
            get
            {
                return _selectedDisplaySizeKey;
            }
            set
            {
                _selectedDisplaySizeKey = value;
                NotifyOfPropertyChange("HmiConfigCollection");
            }
        }

        /// <summary>
        /// Unlike the two size keys, this setter announces only itself; the device combo is
        /// refilled by comboBoxProductSeries_SelectionChanged, which sets its ItemsSource directly.
        /// </summary>
        private string _selectedProductSeriesKey = string.Empty;
        public string SelectedProductSeriesKey
        {
            get
            {
                return _selectedProductSeriesKey;
            }
            set
            {
                _selectedProductSeriesKey = value;
                NotifyOfPropertyChange("SelectedProductSeriesKey");
            }
        }

        /// <summary>
        /// Holds the text for the port whose DeviceName is COM1, filled by the DataModel setter.
        /// </summary>
        private string _portCOM0 = string.Empty;
        public string PortCOM0
        {
            get
            {
                return _portCOM0;
            }
            set
            {
                _portCOM0 = value;
                NotifyOfPropertyChange("PortCOM0");
            }
        }
        /// <summary>
        /// Holds the text for the port named COM2.
        /// </summary>
        private string _portCOM1 = string.Empty;
        public string PortCOM1
        {
            get
            {
                return _portCOM1;
            }
            set
            {
                _portCOM1 = value;
                NotifyOfPropertyChange("PortCOM1");
            }
        }

        /// <summary>
        /// Zero gives the localized No text, any other count gives its digits, and no device gives
        /// an empty string; USBHostCount and ExtendPortCount below follow the same rule.
        /// </summary>
        public string KeyCount
        {
            get
            {
                if (DataModel != null)
                {
                    if (DataModel.KeyCount == 0)
                    {
                        return "${res:FenviDor.HMIWizard.No}".Parse();
                    }
                    else
                    {
                        return DataModel.KeyCount.ToString();
                    }

                }
                return string.Empty;
            }
        }

        public string USBHostCount
        {
            get
            {
                if (DataModel != null)
                {
                    if (DataModel.USBHostCount == 0)
                    {
                        return "${res:FenviDor.HMIWizard.No}".Parse();
                    }
                    else
                    {
                        return DataModel.USBHostCount.ToString();
                    }

                }
                return string.Empty;
            }
        }

        public string ExtendPortCount
        {
            get
            {
                if (DataModel != null)
                {
                    if (DataModel.ExtendPortCount == 0)
                    {
                        return "${res:FenviDor.HMIWizard.No}".Parse();
                    }
                    else
                    {
                        return DataModel.ExtendPortCount.ToString();
                    }

                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Holds the text for the port named COM3.
        /// </summary>
        private string _portCOM2 = string.Empty;
        public string PortCOM2
        {
            get
            {
                return _portCOM2;
            }
            set
            {
                _portCOM2 = value;
                NotifyOfPropertyChange("PortCOM2");
            }
        }

        /// <summary>
        /// Holds the text for the port named COM4.
        /// </summary>
        private string _portCOM3 = string.Empty;
        public string PortCOM3
        {
            get
            {
                return _portCOM3;
            }
            set
            {
                _portCOM3 = value;
                NotifyOfPropertyChange("PortCOM3");
            }
        }

        private string _portCan = string.Empty;
        public string PortCAN
        {
            get
            {
                return _portCan;
            }
            set
            {
                _portCan = value;
                NotifyOfPropertyChange("PortCAN");
            }
        }

        /// <summary>
        /// Yes or No text from the model's flag, or empty with no device; HasEthernet below is
        /// built the same way.
        /// </summary>
        public string HasSDCard
        {
            get
            {
                if (_dataModel == null)
                {
                    return string.Empty;
                }
                if (_dataModel.HasSDCard)
                {
                    return "${res:FenviDor.HMIWizard.Yes}".Parse();
                }
                else
                {
                    return "${res:FenviDor.HMIWizard.No}".Parse();
                }

            }
        }

        public string HasEthernet
        {
            get
            {
                if (_dataModel == null)
                {
                    return string.Empty;
                }
                if (_dataModel.HasEthernet)
                {
                    return "${res:FenviDor.HMIWizard.Yes}".Parse();
                }
                else
                {
                    return "${res:FenviDor.HMIWizard.No}".Parse();
                }

            }
        }

        /// <summary>
        /// The model's EthernetCount is a string. When it parses as an integer the shown value is
        /// one more, so "1" shows "2" and "0" shows "1"; empty or unparseable text falls back to
        /// the Yes/No text of HasEthernet.
        /// </summary>
        public string EthernetCount
        {
            get
            {
                if (_dataModel != null)
                {
                    var count = 0;
                    if (!string.IsNullOrEmpty(_dataModel.EthernetCount) && int.TryParse(_dataModel.EthernetCount, out count))
                    {
                        return (count + 1).ToString();
                    }
                    else
                    {
                        return HasEthernet;
                    }
                }
                return string.Empty;
            }
        }

        private FLinkCollection _fLinkCollection;
        public FLinkCollection FLinkCollection
        {
            // Fetched anew on each read for the current model's ID, passing FLinkVisibility; null
            // when no device is chosen or the device does not support Flink.
            get
            {
                if (_dataModel != null && DataModel != null)
                {
                    if (!_dataModel.IsSupportFlink)
                    {
                        return null;
                    }
                    return FLinkCollection.Fetch(DataModel.ID, FLinkVisibility);
                }
                return null;
            }
            set
            {
                if (value == _fLinkCollection)
                {
                    return;
                }
                _fLinkCollection = value;
                NotifyOfPropertyChange(() => FLinkCollection);
            }
        }

        private bool _fLinkVisibility;
        /// <summary>
        /// Set by InitFlinkVisi when the view loads and by UpdataFlinkVisi on a brand change; it is
        /// also passed to FLinkCollection.Fetch, so changing it alters what FLinkCollection
        /// returns.
        /// </summary>
        public bool FLinkVisibility
        {
            get
            {
                return _fLinkVisibility;
            }
            set
            {
                if (value == _fLinkVisibility)
                {
                    return;
                }
                _fLinkVisibility = value;
                NotifyOfPropertyChange(() => FLinkVisibility);
            }
        }

        private int _flink;
        public int FLink
        {
            get
            {
                return _flink;
            }
            // Writes through to the parent wizard's DataModel.FLink, so ParentViewModel must be an
            // HMIWizardViewModel; ChangedSource resets the value to 0.
            set
            {
                _flink = value;
                (ParentViewModel as HMIWizardViewModel).DataModel.FLink = _flink;
                NotifyOfPropertyChange(() => FLink);
            }
        }

        private bool _isGprs;
        public bool IsGprs
        {
            get
            {
                return _isGprs;
            }
            // Writes through to the parent wizard's DataModel.IsGprs, with the same requirement on
            // ParentViewModel as FLink.
            set
            {
                _isGprs = value;
                (ParentViewModel as HMIWizardViewModel).DataModel.IsGprs = IsGprs;
                NotifyOfPropertyChange(() => IsGprs);
            }
        }

        /// <summary>
        /// The four orientation properties act as one choice over the shared DisplayType. Each
        /// getter compares against one value, and each setter acts only on true, so setting false
        /// leaves the stored type alone; a true value stores the type, raises DataModelChanged and
        /// refreshes DisplayTypeImage.
        /// </summary>
        public bool NormalDisplayType
        {
            get
            {
                return (LocalConnectionInfoDataModel.DisplayType == DisplayType.Normal);
            }
            set
            {
                if (value)
                {
                    LocalConnectionInfoDataModel.DisplayType = DisplayType.Normal;
                    CauseModelChanged();
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        public bool ClockwiseDisplayType
        {
            get
            {
                return (LocalConnectionInfoDataModel.DisplayType == DisplayType.Clockwise);
            }
            set
            {
                if (value)
                {
                    LocalConnectionInfoDataModel.DisplayType = DisplayType.Clockwise;
                    CauseModelChanged();
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        public bool CounterclockwiseDisplayType
        {
            get
            {
                return (LocalConnectionInfoDataModel.DisplayType == DisplayType.Counterclockwise);
            }
            set
            {
                if (value)
                {
                    LocalConnectionInfoDataModel.DisplayType = DisplayType.Counterclockwise;
                    CauseModelChanged();
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        public bool ReverseDisplayType
        {
            get
            {
                return (LocalConnectionInfoDataModel.DisplayType == DisplayType.Reverse);
            }
            set
            {
                if (value)
                {
                    LocalConnectionInfoDataModel.DisplayType = DisplayType.Reverse;
                    CauseModelChanged();
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        private Visibility _isGlobalVisibility;
        /// <summary>
        /// Set only by InitGlobalText, which runs after each change of the device combo's
        /// selection.
        /// </summary>
        public Visibility IsGlobalVisibility
        {
            get { return _isGlobalVisibility; }
            set
            {
                if (value == _isGlobalVisibility) return;
                _isGlobalVisibility = value;
                NotifyOfPropertyChange(() => IsGlobalVisibility);
            }
        }

        private Visibility _isOemName306Visibility;

        public Visibility IsOemName306Visibility
        {
            // Computed from the OEM name on each read: Visible only for "306", otherwise
            // Collapsed.
            get
            {
                if (ProductInformation.OemName == "306") return Visibility.Visible;
                else return Visibility.Collapsed;
            }
            set
            {
                if (value == _isOemName306Visibility) return;
                _isOemName306Visibility = value;
                NotifyOfPropertyChange(() => IsOemName306Visibility);
            }
        }

        private bool _hMIBrandTorvotoType = true;
        /// <summary>
        /// Starts true, matching OnViewLoaded, which resets the brand flag to false. A true value
        /// clears the static isGlobalMatic flag and reloads the lists through ChangedSource; false
        /// only stores the field, so it is the paired property set to true that switches the
        /// catalog.
        /// </summary>
        public bool HMIBrandTorvotoType
        {
            get
            {
                return _hMIBrandTorvotoType;
            }
            set
            {
                _hMIBrandTorvotoType = value;
                if (value)
                {
                    HMIBrandTypeDAL.isGlobalMatic = false;
                    ChangedSource();
                }

                NotifyOfPropertyChange("HMIBrandTorvotoType");
            }
        }

        private bool _hMIBrandMaticType;
        /// <summary>
        /// A true value sets the static isGlobalMatic flag, which the catalog getter and the filter
        /// handlers read, and reloads the page through ChangedSource.
        /// </summary>
        public bool HMIBrandMaticType
        {
            get
            {
                return _hMIBrandMaticType;
            }
            set
            {
                _hMIBrandMaticType = value;
                if (value)
                {
                    HMIBrandTypeDAL.isGlobalMatic = true;
                    ChangedSource();
                }
                NotifyOfPropertyChange("HMIBrandMaticType");
            }
        }

        /// <summary>
        /// Runs after GetView has built the view. It saves the current brand flag into
        /// isGlobalMaticOld and resets the flag to false, selecting HMIConfigCollection.Instance,
        /// arms _isInit so the first device-combo change picks the first device, subscribes the
        /// four combo handlers, then sets Flink visibility and fills the filter dictionaries with
        /// their All keys selected.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            HMIBrandTypeDAL.isGlobalMaticOld = HMIBrandTypeDAL.isGlobalMatic;
            HMIBrandTypeDAL.isGlobalMatic = false;

            if (ProductInformation.OemName == "306")
            {
                var configs = HMIConfigCollection.Instance2;
            }
            _isInit = true;
            _view.comboBoxDeviceType.SelectionChanged += comboBoxDeviceType_SelectionChanged;
            _view.comboBoxProductSeries.SelectionChanged += comboBoxProductSeries_SelectionChanged;
            _view.comboBoxLCDSize.SelectionChanged += comboBoxLCDSize_SelectionChanged;
            _view.comboBoxDisplaySize.SelectionChanged += comboBoxDisplaySize_SelectionChanged;
            // The flag was just reset to false, so for OEM name "306" this yields a visible Flink
            // option.
            InitFlinkVisi();
            UpdataSeriesName();
        }

        /// <summary>
        /// Creates and binds the view only once and caches it in _view; later calls return the same
        /// instance, which the handlers and the HmiConfigCollection getter rely on.
        /// </summary>
        public override object GetView(object context = null)
        {
            if (_view == null)
            {
                _view = new DeviceTypeSettingView();
                ViewModelBinder.Bind(this, _view, null);
            }
            return _view;
        }
        /// <summary>
        /// True from OnViewLoaded until the first device-combo change that finds nothing selected
        /// in a non-empty list.
        /// </summary>
        bool _isInit;
        /// <summary>
        /// During that first change, it selects the first device and assigns it to DataModel, then
        /// clears _isInit so this happens only once. Every call ends by refreshing
        /// IsGlobalVisibility for the current model.
        /// </summary>
        private void comboBoxDeviceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isInit && HmiConfigCollection.Count > 0 && _view.comboBoxDeviceType.SelectedIndex == -1)
            {
                _view.comboBoxDeviceType.SelectedIndex = 0;
                DataModel = HmiConfigCollection[0];
                _isInit = false;
            }
            InitGlobalText();
        }

        /// <summary>
        /// Rebuilds the LCD-size and display-size combo items to match the chosen series, then
        /// refills the device combo from the filtered HmiConfigCollection. With an empty series
        /// key, neither size combo is touched.
        /// </summary>
        private void comboBoxProductSeries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var configs = HMIBrandTypeDAL.isGlobalMatic ? HMIConfigCollection.Instance2 : HMIConfigCollection.Instance;
            if (!string.IsNullOrEmpty(SelectedProductSeriesKey) && SelectedProductSeriesKey != "${res:FenviDor.HMIWizard.AllSeries}".Parse())
            {
                var seriesName = _productSeriesDict[SelectedProductSeriesKey];
                var lcdSizeDictTemp = new Dictionary<string, double>();
                var displaySizeDictTemp = new Dictionary<string, DisplaySize>();
                // Each distinct LCD size in the series is added once under its ToString text, so
                // configs with sizes 7, 7 and 10 give the keys "7" and "10"; series names are
                // matched ignoring case.
                foreach (var config in configs)
                {
                    if (config.SeriesName.Equals(seriesName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!lcdSizeDictTemp.ContainsKey(config.LCDSize.ToString()))
                        {
                            lcdSizeDictTemp.Add(config.LCDSize.ToString(), config.LCDSize);
                        }
                    }
                }
                // The All entry, valued 0, is added only when the series has at least one size,
                // and sorting by value then puts it first, so SelectedIndex 0 selects All.
                if (lcdSizeDictTemp.Count > 0 && !lcdSizeDictTemp.ContainsKey("${res:FenviDor.HMIWizard.AllLCDSize}".Parse()))
                {
                    lcdSizeDictTemp.Add("${res:FenviDor.HMIWizard.AllLCDSize}".Parse(), 0);
                }

                lcdSizeDictTemp = lcdSizeDictTemp.OrderBy(o => o.Value).ToDictionary(o => o.Key, p => p.Value);
                _view.comboBoxLCDSize.ItemsSource = lcdSizeDictTemp;
                _view.comboBoxLCDSize.SelectedIndex = 0;

                displaySizeDictTemp = new Dictionary<string, DisplaySize>();
                // With a specific LCD size selected, only that size's display sizes are kept;
                // otherwise every display size whose LCD size is in the new list is kept. Names
                // are the keys, so each display size appears once.
                if (!string.IsNullOrEmpty(SelectedLCDSizeKey) && SelectedLCDSizeKey != "${res:FenviDor.HMIWizard.AllLCDSize}".Parse())
                {
                    var lcdSize = _lcdSizeDict[SelectedLCDSizeKey];
                    foreach (var config in configs)
                    {
                        if (config.SeriesName.Equals(seriesName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (config.LCDSize.Equals(lcdSize) && !displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                            {
                                displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var config in configs)
                    {
                        if (config.SeriesName.Equals(seriesName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (lcdSizeDictTemp.ContainsValue(config.LCDSize) && !displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                            {
                                displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                            }
                        }
                    }
                }


                // As with LCD sizes, the All display entry has X of 0, and sorting by X places it
                // ahead of any entry with a positive X.
                if (displaySizeDictTemp.Count > 0 && !displaySizeDictTemp.ContainsKey("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse()))
                {
                    displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                }
                displaySizeDictTemp = displaySizeDictTemp.OrderBy(o => o.Value.X).ToDictionary(o => o.Key, p => p.Value);

                _view.comboBoxDisplaySize.ItemsSource = displaySizeDictTemp;
                _view.comboBoxDisplaySize.SelectedIndex = 0;
            }
            else
            {
                // For the All series, both lists start with their All entries and gather every
                // distinct LCD size and display size in the active catalog.
                if (SelectedProductSeriesKey == "${res:FenviDor.HMIWizard.AllSeries}".Parse())
                {

                    var lcdSizeDictTemp = new Dictionary<string, double>
                    {
                        {
                            "${res:FenviDor.HMIWizard.AllLCDSize}".Parse(), 0
                        }
                    };
                    var displaySizeDictTemp = new Dictionary<string, DisplaySize>
                    {
                        {
                            "${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(),new DisplaySize{X = 0,Y=0}
                        }
                    };

                    foreach (var config in configs)
                    {
                        if (!lcdSizeDictTemp.ContainsKey(config.LCDSize.ToString()))
                        {
                            lcdSizeDictTemp.Add(config.LCDSize.ToString(), config.LCDSize);
                        }
                        if (!displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                        {
                            displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                        }
                    }

                    lcdSizeDictTemp = lcdSizeDictTemp.OrderBy(o => o.Value).ToDictionary(o => o.Key, p => p.Value);
                    _view.comboBoxLCDSize.ItemsSource = lcdSizeDictTemp;
                    _view.comboBoxLCDSize.SelectedIndex = 0;
                    displaySizeDictTemp = displaySizeDictTemp.OrderBy(o => o.Value.X).ToDictionary(o => o.Key, p => p.Value);
                    _view.comboBoxDisplaySize.ItemsSource = displaySizeDictTemp;
                    _view.comboBoxDisplaySize.SelectedIndex = 0;
                }
            }

            // The device combo is refilled and set to its first item only when the filtered list
            // is not empty; each read of HmiConfigCollection recomputes the filter, and an empty
            // result has already cleared DataModel.
            if (HmiConfigCollection.Count > 0)
            {
                _view.comboBoxDeviceType.ItemsSource = HmiConfigCollection;
                _view.comboBoxDeviceType.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Rebuilds only the display-size combo for the current series and LCD size, in four cases:
        /// a specific series with a specific size, a specific series with All sizes, and the same
        /// two without a series filter. An empty LCD key rebuilds nothing, and each case ends with
        /// the All entry first and index 0 selected.
        /// </summary>
        private void comboBoxLCDSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var displaySizeDictTemp = new Dictionary<string, DisplaySize>();
            var configs = HMIBrandTypeDAL.isGlobalMatic ? HMIConfigCollection.Instance2 : HMIConfigCollection.Instance;
            if (!string.IsNullOrEmpty(SelectedProductSeriesKey) && SelectedProductSeriesKey != "${res:FenviDor.HMIWizard.AllSeries}".Parse())
            {
                var seriesName = _productSeriesDict[SelectedProductSeriesKey];
                if (!string.IsNullOrEmpty(SelectedLCDSizeKey) && SelectedLCDSizeKey != "${res:FenviDor.HMIWizard.AllLCDSize}".Parse())
                {
                    var lcdSize = _lcdSizeDict[SelectedLCDSizeKey];
                    foreach (var config in configs)
                    {
                        if (config.SeriesName.Equals(seriesName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (config.LCDSize.Equals(lcdSize) && !displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                            {
                                displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                            }
                        }
                    }
                    if (displaySizeDictTemp.Count > 0 && !displaySizeDictTemp.ContainsKey("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse()))
                    {
                        displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                    }
                    displaySizeDictTemp = displaySizeDictTemp.OrderBy(o => o.Value.X).ToDictionary(o => o.Key, p => p.Value);

                    _view.comboBoxDisplaySize.ItemsSource = displaySizeDictTemp;
                    _view.comboBoxDisplaySize.SelectedIndex = 0;
                }
                else
                {
                    // Here the All entry is added before the loop, so the later ContainsKey check
                    // finds it and does not add it a second time.
                    if (SelectedLCDSizeKey == "${res:FenviDor.HMIWizard.AllLCDSize}".Parse())
                    {
                        displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                        foreach (var config in configs)
                        {
                            if (config.SeriesName.Equals(seriesName, StringComparison.OrdinalIgnoreCase))
                            {
                                if (!displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                                {
                                    displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                                }
                            }
                        }
                        if (displaySizeDictTemp.Count > 0 && !displaySizeDictTemp.ContainsKey("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse()))
                        {
                            displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                        }

                        displaySizeDictTemp = displaySizeDictTemp.OrderBy(o => o.Value.X).ToDictionary(o => o.Key, p => p.Value);

                        _view.comboBoxDisplaySize.ItemsSource = displaySizeDictTemp;
                        _view.comboBoxDisplaySize.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                // With no series filter, display sizes are gathered across the whole active
                // catalog, restricted only by the LCD size.
                if (!string.IsNullOrEmpty(SelectedLCDSizeKey) && SelectedLCDSizeKey != "${res:FenviDor.HMIWizard.AllLCDSize}".Parse())
                {
                    var lcdSize = _lcdSizeDict[SelectedLCDSizeKey];
                    foreach (var config in configs)
                    {
                        if (config.LCDSize.Equals(lcdSize) && !displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                        {
                            displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                        }
                    }
                    if (displaySizeDictTemp.Count > 0 && !displaySizeDictTemp.ContainsKey("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse()))
                    {
                        displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                    }
                    displaySizeDictTemp = displaySizeDictTemp.OrderBy(o => o.Value.X).ToDictionary(o => o.Key, p => p.Value);

                    _view.comboBoxDisplaySize.ItemsSource = displaySizeDictTemp;
                    _view.comboBoxDisplaySize.SelectedIndex = 0;
                }
                else
                {
                    if (SelectedLCDSizeKey == "${res:FenviDor.HMIWizard.AllLCDSize}".Parse())
                    {
                        displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                        foreach (var config in configs)
                        {
                            if (!displaySizeDictTemp.ContainsKey(config.DisplaySize.Name))
                            {
                                displaySizeDictTemp.Add(config.DisplaySize.Name, config.DisplaySize);
                            }
                        }
                        if (displaySizeDictTemp.Count > 0 && !displaySizeDictTemp.ContainsKey("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse()))
                        {
                            displaySizeDictTemp.Add("${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 });
                        }
                        displaySizeDictTemp = displaySizeDictTemp.OrderBy(o => o.Value.X).ToDictionary(o => o.Key, p => p.Value);

                        _view.comboBoxDisplaySize.ItemsSource = displaySizeDictTemp;
                        _view.comboBoxDisplaySize.SelectedIndex = 0;
                    }

                }
            }

            if (HmiConfigCollection.Count > 0)
            {
                _view.comboBoxDeviceType.ItemsSource = HmiConfigCollection;
                _view.comboBoxDeviceType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The display size narrows only the device list, so this handler just refills the device
        /// combo from the filtered collection.
        /// </summary>
        private void comboBoxDisplaySize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (HmiConfigCollection.Count > 0)
            {
                _view.comboBoxDeviceType.ItemsSource = HmiConfigCollection;
                _view.comboBoxDeviceType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Joins the names of the port's communication types with a backslash and replaces
        /// underscores with hyphens; e.g. types named X and Y_Z give "X\Y-Z". A port with no types
        /// gives an empty string.
        /// </summary>
        private string GetPortString(PortConfig port)
        {
            var portString = string.Empty;
            if (port.CommunicationTypes.Count > 0)
            {
                foreach (var type in port.CommunicationTypes)
                {
                    portString += Enum.GetName(typeof(CommunicationType), type);
                    portString += "\\";
                }
                // Drops the backslash left after the last name.
                portString = portString.Substring(0, portString.Length - 1);
                portString = portString.Replace("_", "-");
            }
            return portString;
        }

        #region DataModelChanged

        /// <summary>
        /// Private backing event, exposed through the explicit add and remove accessors of
        /// DataModelChanged.
        /// </summary>
        private event DataModelChnagedEventHandler _modelChnaged;

        public event DataModelChnagedEventHandler DataModelChanged
        {
            add { _modelChnaged += value; }
            remove { _modelChnaged -= value; }
        }

        /// <summary>
        /// Raises DataModelChanged with this instance as sender and null arguments, and the null
        /// check skips the call when there are no subscribers. It is called after a device change
        /// and after an orientation change.
        /// </summary>
        private void CauseModelChanged(object sender = null)
        {
            if (_modelChnaged != null)
            {
                _modelChnaged(this, null);
            }

        }
        #endregion

        public string ModelValidMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Fails when no device is chosen or the device's Name is empty, and stores a localized
        /// message in ModelValidMessage; a passing check leaves any earlier message in place.
        /// </summary>
        public bool ValidDataModel()
        {
            if (_dataModel == null || string.IsNullOrEmpty(_dataModel.Name))
            {
                ModelValidMessage = "${res:FenviDor.HMIWizard.DeviceCanNotBeNull}".Parse();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clearing first means a repeated call does not make Add throw on keys that already exist.
        /// </summary>
        private void InitTpTypeBindingData()
        {
            _tpTypeStringDict.Clear();
            _tpTypeStringDict.Add(TPType.Res, "${res:FenviDor.HMIWizard.Res}".Parse());
            _tpTypeStringDict.Add(TPType.Cap, "${res:FenviDor.HMIWizard.Cap}".Parse());
            _tpTypeStringDict.Add(TPType.NA, "${res:FenviDor.HMIWizard.NA}".Parse());
        }

        public void ActionChangedEventInvoked(object currentObject, ActionType actionType)
        {

        }

        /// <summary>
        /// Must be the HMIWizardViewModel before DataModel, FLink or IsGprs is assigned, since
        /// those setters cast it with as and then use its DataModel.
        /// </summary>
        public IConfigViewModel ParentViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Reloads the page after the brand flag changes. It loads the full catalog, rebuilds the
        /// filter dictionaries with All selected, selects the first series and the first device and
        /// assigns the first config, then sets Flink visibility before refreshing FLinkCollection,
        /// whose fetch takes FLinkVisibility, and finally resets FLink to 0 in the parent. Indexing
        /// item 0 needs a non-empty catalog.
        /// </summary>
        private void ChangedSource()
        {
            GetListConfig();
            UpdataSeriesName();
            _view.comboBoxProductSeries.SelectedIndex = 0;
            _view.comboBoxDeviceType.SelectedIndex = 0;
            DataModel = HmiConfigCollection[0];
            UpdataFlinkVisi();
            NotifyOfPropertyChange(() => FLinkCollection);
            FLink = 0;
        }

        /// <summary>
        /// Takes the active catalog unfiltered; an empty catalog clears the device and the combo
        /// selection before the list is assigned and announced.
        /// </summary>
        public void GetListConfig()
        {
            List<HMIConfig> filterResult;
            HMIConfigCollection hmiConfigs;
            if (HMIBrandTypeDAL.isGlobalMatic)
            {
                hmiConfigs = HMIConfigCollection.Instance2;
            }
            else
            {
                hmiConfigs = HMIConfigCollection.Instance;
            }
            filterResult = hmiConfigs.ToList();


            if (filterResult.Count == 0)
            {
                DataModel = null;
                _view.comboBoxDeviceType.SelectedIndex = -1;
            }
            HmiConfigCollection = filterResult;
        }
        /// <summary>
        /// Flink is shown for the default catalog and hidden while isGlobalMatic is set; unlike
        /// InitFlinkVisi, this ignores the OEM name.
        /// </summary>
        public void UpdataFlinkVisi()
        {
            if (HMIBrandTypeDAL.isGlobalMatic)
            {
                FLinkVisibility = false;
            }
            else
            {
                FLinkVisibility = true;
            }
        }
        /// <summary>
        /// Hidden for OEM name "305", hidden for "306" while isGlobalMatic is set, and visible
        /// otherwise.
        /// </summary>
        public void InitFlinkVisi()
        {
            if (ProductInformation.OemName == "305")
            {
                FLinkVisibility = false;
            }
            else if (ProductInformation.OemName == "306" && HMIBrandTypeDAL.isGlobalMatic)
            {
                FLinkVisibility = false;
            }
            else
            {
                FLinkVisibility = true;
            }

        }

        /// <summary>
        /// Visible only when a device is chosen, that device supports Flink and the OEM name is
        /// "306"; every other case collapses it.
        /// </summary>
        public void InitGlobalText()
        {
            if (DataModel != null && DataModel.IsSupportFlink)
            {
                if (ProductInformation.OemName == "306")
                {
                    IsGlobalVisibility = Visibility.Visible;
                }
                else
                {
                    IsGlobalVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                IsGlobalVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Builds fresh series, LCD-size and display-size dictionaries, each starting with its
        /// localized All entry, from lists held on HMIConfigCollection.Instance: the lists ending
        /// in 2 when isGlobalMatic is set, the plain ones otherwise. Add throws on a repeated key,
        /// so each list must hold distinct values that also differ from the All texts.
        /// </summary>
        public void UpdataSeriesName()
        {
            var seriesDict = new Dictionary<string, string> { { "${res:FenviDor.HMIWizard.AllSeries}".Parse(), "All" } };
            var sizeDict = new Dictionary<string, double> { { "${res:FenviDor.HMIWizard.AllLCDSize}".Parse(), 0 } };
            var displaySizeDict = new Dictionary<string, DisplaySize> { { "${res:FenviDor.HMIWizard.AllDislplaySize}".Parse(), new DisplaySize { X = 0, Y = 0 } } };
            if (HMIBrandTypeDAL.isGlobalMatic)
            {
                foreach (var seriesName in HMIConfigCollection.Instance.SeriesNames2)
                {
                    seriesDict.Add(seriesName, seriesName);
                }
                foreach (var lcdSize in HMIConfigCollection.Instance.LCDSizes2)
                {
                    sizeDict.Add(lcdSize.ToString(), lcdSize);
                }
                foreach (var displaySize in HMIConfigCollection.Instance.DisplaySizes2)
                {
                    displaySizeDict.Add(displaySize.Name, displaySize);
                }
            }
            else
            {
                foreach (var seriesName in HMIConfigCollection.Instance.SeriesNames)
                {
                    seriesDict.Add(seriesName, seriesName);
                }
                foreach (var lcdSize in HMIConfigCollection.Instance.LCDSizes)
                {
                    sizeDict.Add(lcdSize.ToString(), lcdSize);
                }
                foreach (var displaySize in HMIConfigCollection.Instance.DisplaySizes)
                {
                    displaySizeDict.Add(displaySize.Name, displaySize);
                }
            }
            // Each dictionary is assigned before its selected key, and every key is reset to All;
            // setting the two size keys announces HmiConfigCollection, so a re-read of the device
            // list already sees the new dictionaries.
            ProductSeriesDict = seriesDict;
            SelectedProductSeriesKey = "${res:FenviDor.HMIWizard.AllSeries}".Parse();
            LCDSizeDict = sizeDict;
            SelectedLCDSizeKey = "${res:FenviDor.HMIWizard.AllLCDSize}".Parse();
            DisplaySizeDict = displaySizeDict;
            SelectedDisplaySizeKey = "${res:FenviDor.HMIWizard.AllDislplaySize}".Parse();
        }
    }
}
