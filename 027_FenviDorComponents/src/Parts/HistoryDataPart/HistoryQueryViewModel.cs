/*
 * Drives the history data search screen and keeps the search address sizes in step with the query
 * model. The constructor computes visibility flags and an initial word count, then subscribes to
 * the model's PropertyChanged and ChildChanged events; OnViewClosed removes those handlers. The
 * handlers call UpdateSearchRegisterAddressWordCount, which picks a width factor and multiple from
 * the register's data type and address width. SetSearchRegisterAddressWordCount turns these into a
 * word count using the search type, and for Register and Keyword searches it may take a larger
 * count from the data source's channels via SetSearchChannelAddress. CreateView keeps the view so
 * CheckedNull can reselect a radio button when none is checked.
 */
using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Core;
using FenviDor.HMI;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using ICSharpCode.Core;
using Attribute = FenviDor.Hmi.Device.Configuration.AddressWidthType;
using DataType = FenviDor.Hmi.DataType;
using QueryInfo = FenviDor.Components.Parts.HistoryDataPart.HistoryDataQueryInfo;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    public class HistoryQueryViewModel : ScreenBase<QueryInfo>
    {
        public string HelpContextKey
        {
            get { return "HistoryDataQuery"; }
        }

        /// <summary>
        /// isSearchVisible sets both the search and the PDF export visibility; isCalcuteVaild is
        /// stored unchanged.
        /// </summary>
        public HistoryQueryViewModel(QueryInfo info, bool isSearchVisible = true, bool isCalcuteVaild = false)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.TextLib.Search}");
            Model = info;
            // This needs Model, so it must follow the assignment above. It runs here once because
            // the change handlers attached below only react to later changes.
            UpdateSearchRegisterAddressWordCount();
            IsSearchVisible = isSearchVisible ? Visibility.Visible : Visibility.Collapsed;
            IsExportPDFVisible = isSearchVisible ? Visibility.Visible : Visibility.Collapsed;
            // True only for the Register and Keyword modes; Model_PropertyChanged recomputes it
            // when SearchType changes.
            IsKeywordVisibility = Model.SearchType == Hmi.Components.Parts.HistoryDataPart.SearchType.Register || Model.SearchType == Hmi.Components.Parts.HistoryDataPart.SearchType.Keyword;
            IsCalcuteVaild = isCalcuteVaild;
            // Both handlers are detached in OnViewClosed.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ChildChanged += Model_ChildChanged;

        }

        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Events that carry neither a child nor property-change arguments are ignored.
            if (e.ChildObject == null && e.PropertyChangedArgs == null)
            {
                return;
            }
            // Five properties of the channel address trigger a recount and a UI refresh of
            // SearchChannelAddress. The three listed for the register address below trigger only a
            // recount.
            if (e.ChildObject == Model.SearchChannelAddress)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.SubAddressProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.DataTypeProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.UseByteReferenceProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.AddressTypeProperty.Name)
                {
                    UpdateSearchRegisterAddressWordCount();
                    NotifyOfPropertyChange(() => Model.SearchChannelAddress);
                }
            }
            else if (e.ChildObject == Model.SearchRegisterAddress)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.DataTypeProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.RegisterIdProperty.Name)
                {
                    UpdateSearchRegisterAddressWordCount();
                }
            }
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchType")
            {
                // The increment and decrement leave StationNO at its starting value after two
                // writes through the property.
                Model.SearchRegisterAddress.StationNO++;
                Model.SearchRegisterAddress.StationNO--;
                NotifyOfPropertyChange(() => Model.SearchRegisterAddress);
                // The word count base depends on SearchType, so it must be recomputed after each
                // change of mode.
                UpdateSearchRegisterAddressWordCount();
                IsKeywordVisibility = Model.SearchType == Hmi.Components.Parts.HistoryDataPart.SearchType.Register ||
                                      Model.SearchType == Hmi.Components.Parts.HistoryDataPart.SearchType.Keyword;
                NotifyOfPropertyChange(() => Model.RegisterAddressFirstLabel);
            }
            else if (e.PropertyName == QueryInfo.EnableSearchProperty.Name)
            {
                // Only turning search on ensures a radio button is checked; turning it off does
                // nothing here.
                if (Model.EnableSearch)
                {
                    CheckedNull();
                }
            }
        }

        /// <summary>
        /// Backing fields for the bindable properties below. _view is set only in CreateView, and
        /// the SD card and USB fields hold the last value read from the HMI configuration or set by
        /// a caller.
        /// </summary>
        private Visibility _isSearchVisible, _isExportPDFVisible;
        private bool _isKeywordVisibility;
        private bool _isCalcuteVaild;
        private HistoryQueryView _view;
        private bool _isSdCard;
        private int usbs;
        private bool _isSdCardPDF;
        private int usbsPDF;

        /// <summary>
        /// This setter and the three below raise a change notification only when the value actually
        /// differs.
        /// </summary>
        public Visibility IsSearchVisible
        {
            get { return _isSearchVisible; }
            set
            {
                if (value == _isSearchVisible)
                {
                    return;
                }
                _isSearchVisible = value;
                NotifyOfPropertyChange(() => IsSearchVisible);
            }
        }

        public Visibility IsExportPDFVisible
        {
            get { return _isExportPDFVisible; }
            set
            {
                if (value == _isExportPDFVisible)
                {
                    return;
                }
                _isExportPDFVisible = value;
                NotifyOfPropertyChange(() => IsExportPDFVisible);
            }
        }

        public bool IsKeywordVisibility
        {
            get { return _isKeywordVisibility; }
            set
            {
                if (value == _isKeywordVisibility)
                {
                    return;
                }
                _isKeywordVisibility = value;
                NotifyOfPropertyChange(() => IsKeywordVisibility);
            }
        }
        public bool IsCalcuteVaild
        {
            get { return _isCalcuteVaild; }
            set
            {
                if (value == _isCalcuteVaild)
                {
                    return;
                }
                _isCalcuteVaild = value;
                NotifyOfPropertyChange(() => IsCalcuteVaild);
            }
        }

        /// <summary>
        /// Chooses the word width from the data type and the register's address width. No change is
        /// made when RegInfo is null. For 16-bit-or-smaller types, an address width outside Word,
        /// Auto and DWord also leaves the count unchanged.
        /// </summary>
        private void UpdateSearchRegisterAddressWordCount()
        {
            if (Model.SearchRegisterAddress.RegInfo != null)
            {
                // Types in this group use a single width for Word and Auto addresses and a double
                // width for DWord. For example, Int16 with a DWord address in Date mode gives 3 *
                // 2 * 1 = 6 words.
                if (Model.SearchRegisterAddress.DataType == DataType.Int16 ||
                    Model.SearchRegisterAddress.DataType == DataType.BCD16 ||
                    Model.SearchRegisterAddress.DataType == DataType.Bool ||
                    Model.SearchRegisterAddress.DataType == DataType.SByte)
                {
                    if (Model.SearchRegisterAddress.RegInfo.AddressWidth == Attribute.Word ||
                        Model.SearchRegisterAddress.RegInfo.AddressWidth == Attribute.Auto)
                    {
                        SetSearchRegisterAddressWordCount(false);
                    }
                    else if (Model.SearchRegisterAddress.RegInfo.AddressWidth == Attribute.DWord)
                    {
                        SetSearchRegisterAddressWordCount(true);
                    }
                }
                else if (Model.SearchRegisterAddress.DataType == DataType.Single ||
                         Model.SearchRegisterAddress.DataType == DataType.BCD32)
                {
                    if (Model.SearchRegisterAddress.RegInfo.AddressWidth == Attribute.Word ||
                        Model.SearchRegisterAddress.RegInfo.AddressWidth == Attribute.Auto)
                    {
                        // Single and BCD32 take two words per value whatever the address width.
                        // With Time this gives 12 * 2 * 2 = 48 words.
                        SetSearchRegisterAddressWordCount(true, 2);
                    }
                    else if (Model.SearchRegisterAddress.RegInfo.AddressWidth == Attribute.DWord)
                    {
                        SetSearchRegisterAddressWordCount(true, 2);
                    }
                }
                else
                {
                    // Every other data type always uses the double width with multiple 1, so Time
                    // mode gives 12 * 2 * 1 = 24 words.
                    SetSearchRegisterAddressWordCount(true);
                }
            }
        }

        /// <summary>
        /// Word count is base * index * multiple. The base is 12 for Time and the keyword
        /// modes, 3 for Date, and 1 for any other mode. For example, Date with
        /// needDouble gives 3 * 2 * 1 = 6.
        /// </summary>
        private void SetSearchRegisterAddressWordCount(bool needDouble = false, int multiple = 1)
        {
            // index is 2 for a double width and 1 otherwise; every branch below multiplies it by
            // the multiple.
            var index = needDouble ? 2 : 1;
            int count = 0;
            switch (Model.SearchType)
            {
                case Hmi.Components.Parts.HistoryDataPart.SearchType.Time:
                    Model.SearchRegisterAddress.SetWordCount(12 * index * multiple);
                    break;
                case Hmi.Components.Parts.HistoryDataPart.SearchType.Date:
                    Model.SearchRegisterAddress.SetWordCount(3 * index * multiple);
                    break;
                case Hmi.Components.Parts.HistoryDataPart.SearchType.Register:
                case Hmi.Components.Parts.HistoryDataPart.SearchType.Keyword:
                    // The channel-derived count is fetched only when IsKeywordEffective is true.
                    // Otherwise count stays 0 and the base of 12 is used.
                    if (Model.IsKeywordEffective)
                    {
                        // Model.Parent must be a HistoryDataInfo, or this cast throws.
                        var dataSourceId = ((HistoryDataInfo)Model.Parent).HistoryDataNormalInfo.DataSourceId;
                        count = SetSearchChannelAddress(dataSourceId, index);
                    }
                    // The larger of the channel count and the base wins. For example, a Keyword
                    // search with index 2 and multiple 1 has a base of 24, so a channel count of
                    // 30 gives 30 words and a count of 10 gives 24.
                    if (count > 12 * index * multiple)
                    {
                        Model.SearchRegisterAddress.SetWordCount(count);
                    }
                    else
                    {
                        Model.SearchRegisterAddress.SetWordCount(12 * index * multiple);
                    }
                    break;
                // Order and any other mode fall here. For example, Order with a Single value gives
                // 1 * 2 * 2 = 4 words.
                default:
                    Model.SearchRegisterAddress.SetWordCount(1 * index * multiple);
                    break;
            }
        }

        /// <summary>
        /// Looks up the data sample for dataSourceId and returns its word count, or 0 when no
        /// sample is found. As a side effect it sizes SearchChannelAddress, creating it as a bit
        /// address child if it is null.
        /// </summary>
        private int SetSearchChannelAddress(Guid dataSourceId, int shift)
        {
            var dataSample = AppService.Invoke<DataSampleInfo>("FenviDor.HMI.GetDataSampleInfoById", dataSourceId);
            if (dataSample != null)
            {
                if (Model.SearchChannelAddress == null)
                {
                    Model.SearchChannelAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
                }
                if (dataSample.PropertyInfo.UseSerialAddress)
                {
                    Model.SearchChannelAddress.CombinedBitsCount = dataSample.ChannelConfigInfo.ChannelInfos.Count;
                    // With byte reference, BitCount is the channel count plus SubAddress, rounded
                    // up to blocks of 16 * shift and then multiplied by shift. For example, 20
                    // channels at SubAddress 3 with shift 1 gives (20 + 15 + 3) / 16 * 1 = 2; with
                    // shift 2 and SubAddress 0 it gives (20 + 31) / 32 * 2 = 2. Without byte
                    // reference it is the plain channel count.
                    Model.SearchChannelAddress.BitCount = Model.SearchChannelAddress.UseByteReference ? (dataSample.ChannelConfigInfo.ChannelInfos.Count + 16 * shift - 1 + (int)Model.SearchChannelAddress.SubAddress) / (16 * shift) * shift : dataSample.ChannelConfigInfo.ChannelInfos.Count;
                    // Serial addressing reports the word count of the starting address.
                    return dataSample.PropertyInfo.StartingAddress.WordCount;
                }
                else
                {
                    Model.SearchChannelAddress.CombinedBitsCount = dataSample.NonSerialInfo.ChannelInfos.Count;
                    Model.SearchChannelAddress.BitCount = Model.SearchChannelAddress.UseByteReference ? (dataSample.NonSerialInfo.ChannelInfos.Count + 16 * shift - 1 + (int)Model.SearchChannelAddress.SubAddress) / (16 * shift) * shift : dataSample.NonSerialInfo.ChannelInfos.Count;
                    // Non-serial addressing adds up each channel's occupied words, so an empty
                    // channel list gives 0.
                    return dataSample.NonSerialInfo.ChannelInfos.Sum(channelInfo => channelInfo.OccupiedWordCount);
                }
            }
            return 0;
        }

        #region USB

        /// <summary> 是否有SD卡 </summary>
        public bool IsSDCard
        {
            // Reads HasSDCard from the HMI configuration whose ID matches the current project's
            // HMI. If none matches, the last stored value is returned, which is false until set. A
            // value set through the setter is overwritten by the next read whenever a match
            // exists.
            get
            {
                foreach (var item in HMIConfigCollection.Instance)
                {
                    if (item.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        _isSdCard = item.HasSDCard;
                        break;
                    }
                }
                return _isSdCard;
            }
            set
            {
                _isSdCard = value;
                NotifyOfPropertyChange(() => IsSDCard);
            }
        }

        /// <summary> 获取USB数目 </summary>
        public int USBs
        {
            // Same lookup as IsSDCard, returning USBHostCount. It is 0 when no configuration has
            // matched and nothing has been set.
            get
            {
                foreach (var item in HMIConfigCollection.Instance)
                {
                    if (item.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        usbs = item.USBHostCount;
                        break;
                    }
                }
                return usbs;
            }
            set
            {
                usbs = value;
                NotifyOfPropertyChange(() => USBs);
            }
        }

        /// <summary> 是否有SD卡 </summary>
        public bool IsSDCardPDF
        {
            // Same lookup and caching as IsSDCard, but with its own backing field.
            get
            {
                foreach (var item in HMIConfigCollection.Instance)
                {
                    if (item.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        _isSdCardPDF = item.HasSDCard;
                        break;
                    }
                }
                return _isSdCardPDF;
            }
            set
            {
                _isSdCardPDF = value;
                NotifyOfPropertyChange(() => IsSDCardPDF);
            }
        }

        /// <summary> 获取USB数目 </summary>
        public int USBsPDF
        {
            // Same lookup and caching as USBs, but with its own backing field.
            get
            {
                foreach (var item in HMIConfigCollection.Instance)
                {
                    if (item.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                    {
                        usbsPDF = item.USBHostCount;
                        break;
                    }
                }
                return usbsPDF;
            }
            set
            {
                usbsPDF = value;
                NotifyOfPropertyChange(() => USBsPDF);
            }
        }
        #endregion
        /// <summary>
        ///  判断是否没有按钮选中
        /// </summary>
        public void RadioButtonGotFocus()
        {
            CheckedNull();
        }

        /// <summary>
        /// Acts only when all five radio buttons are unchecked, then checks the one matching
        /// Model.SearchType. A SearchType outside these five cases leaves all of them unchecked. It
        /// reads _view, so it must run after CreateView.
        /// </summary>
        private void CheckedNull()
        {
            if (_view.dateRbtn.IsChecked == false && _view.orderRbtn.IsChecked == false && _view.registerRbtn.IsChecked == false && _view.timeRbtn.IsChecked == false && _view.keywordRbtn.IsChecked == false)
            {
                switch (Model.SearchType)
                {
                    case Hmi.Components.Parts.HistoryDataPart.SearchType.Date:
                        _view.dateRbtn.IsChecked = true;
                        break;
                    case Hmi.Components.Parts.HistoryDataPart.SearchType.Order:
                        _view.orderRbtn.IsChecked = true;
                        break;
                    case Hmi.Components.Parts.HistoryDataPart.SearchType.Register:
                        _view.registerRbtn.IsChecked = true;
                        break;
                    case Hmi.Components.Parts.HistoryDataPart.SearchType.Keyword:
                        _view.keywordRbtn.IsChecked = true;
                        break;
                    case Hmi.Components.Parts.HistoryDataPart.SearchType.Time:
                        _view.timeRbtn.IsChecked = true;
                        break;
                }
            }
        }

        protected override object CreateView()
        {
            // The view is kept so CheckedNull can reach its radio buttons.
            _view = new HistoryQueryView();
            return _view;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Detaching the handlers stops later model changes from calling into this screen after
            // its view has closed.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ChildChanged -= Model_ChildChanged;
        }

        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // Peek leaves the frame in the queue. The as cast yields null for frames that are not
            // IdentityLocationFrame, so those never match ExportCSV.
            var frame = locatingContext.Peek();
            var identityFrame = frame as IdentityLocationFrame;
            if (identityFrame == HistoryDataLocationTable.ExportCSV)
            {
                // An ExportCSV frame is removed before the base locating runs. Any other frame is
                // passed on with the queue unchanged.
                locatingContext.Dequeue<IdentityLocationFrame>();
                return base.Locate(locatingContext, token, errorCallback);
            }
            return base.Locate(locatingContext, token, errorCallback);
        }
    }
}
