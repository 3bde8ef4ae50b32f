/*
 * Backs the settings dialog of a single-selector part. It keeps two lists in step:
 * Model.SingleSelectorStateInfos holds the stored states with their per-language texts and fonts,
 * and StateInfos holds the display rows behind SingleSelectorDropListCollectionForShowView.
 * StateInfosSet builds both lists according to the model's data source type, and most builders add
 * a trailing fallback row, so Model.ItemCount is held at the row count minus one. SaveModel and
 * GetModel keep a collection per data source type in _tempmModel, so a source picked again gets
 * its earlier states back. Model_PropertyChanged is attached only while the view is open, and the
 * public action methods write edited text, values and fonts back into the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Caliburn.Micro;
using ContinuousLinq;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using Torvoto;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.Models.HMI;
using Torvoto.Presentation.Services;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Project;
using FenviDor.View;
using MessageService = Torvoto.Presentation.Services.MessageService;
using BindingLanguageInfo = FenviDor.Components.Parts.SwitchChangePart.BindingLanguageInfo;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// Model is the SingleSelectorSettingInfo passed to the constructor. Every property and method
    /// here reads its current data source, selection box type, language and state collection.
    /// </summary>
    public class SingleSelectorSettingViewModel : ScreenBase<SingleSelectorSettingInfo>
    {
        #region 字段

        /// <summary>
        /// Maps each data source type to the state collection last stored for it. The constructor's
        /// SaveModel fills it before any GetModel reads it, and OnViewClosed sets it to null.
        /// </summary>
        private Dictionary<DataSourceRootType, SingleSelectorStateInfoCollection> _tempmModel;
        /// <summary>
        /// Set to false while the data source handler rebuilds rows. StateInfosSet assigns
        /// SelectionBoxType, and that assignment would otherwise run the selection box branch of
        /// Model_PropertyChanged and rebuild the rows a second time.
        /// </summary>
        private bool _isChanged = true;
        /// <summary>
        /// Set by CreateView. Model_PropertyChanged reads it to change the content column header
        /// when the text source changes.
        /// </summary>
        private SingleSelectorSettingView _view;
        /// <summary>
        /// Set in OnViewLoaded and null before that, so the data source handler checks it before it
        /// touches grid column 3.
        /// </summary>
        private SingleSelectorSettingView _settingview;
        private DataType _addressDataType;
        private bool _isUseItemCount;
        private bool _isUseSelectedBox;
        private bool _isReadOnly;
        private int _itemMaxCount;
        private int _itemMinCount;
        /// <summary>
        /// Resource text wrapped in parentheses. It is appended to the fallback row's Index, so
        /// with six normal states the fallback Index is "6" followed by this text.
        /// </summary>
        private readonly string _error = "(" + "${res:错误}".Parse() + ")";
        /// <summary>
        /// Used as the CorrespondingValue of every fallback row that the builders add.
        /// </summary>
        private readonly string _errorStr = "${res:其它}".Parse();
        /// <summary>
        /// Cached index. Its getter recomputes it from Model.TextLibId whenever the text library
        /// list can be read.
        /// </summary>
        private int _selectedTextItemIndex;
        /// <summary>
        /// Resolved lazily on first read and kept after that, until the setter or OpenTextLib
        /// replaces it.
        /// </summary>
        private TextItemInfo _selectedTextItemInfo;
        private SingleSelectorStateInfoForShow _selectedStateInfo;
        private int _selectedStateInfoIndex;
        private FontInfo _fontInfo;

        /// <summary>
        /// Gives the display name of each project language for the LanguageInfos list.
        /// </summary>
        private readonly LanguageColumnHelper _languageColumnHelper = new LanguageColumnHelper();

        /// <summary>
        /// Display rows bound to the grid. The rows and Model.SingleSelectorStateInfos are matched
        /// by Id, not by position.
        /// </summary>
        public ObservableCollection<SingleSelectorStateInfoForShow> StateInfos = new ObservableCollection<SingleSelectorStateInfoForShow>();

        #endregion
        #region 属性

        /// <summary>
        /// The order of these steps matters: the language is clamped before AdjustToLanguage aligns
        /// the per-language entries, the rows are built next, and only then do SaveModel, the text
        /// refresh and the font rebinding read them.
        /// </summary>
        public SingleSelectorSettingViewModel(SingleSelectorSettingInfo info, DataType addressDataType)
        {
            DisplayName = "${res:FenviDor.Components.Parts.SingleSelectorSetting}".Parse();
            PropertyChanged += SingleSelectorSettingViewModel_PropertyChanged;
            // Taken from the caller and only stored and notified here.
            AddressDataType = addressDataType;
            // Assigns the field's own default value, false, and raises the change notification.
            IsUseItemCount = _isUseItemCount;
            Model = info;
            // Model.Language is used as a 1-based position among the project languages. With three
            // languages, a value of 0 or 4 is reset to 1.
            if (Model.Language < 1 || Model.Language > LanguageInfos.Count)
            {
                Model.Language = 1;
            }
            // Adds missing language entries to each state and drops entries for languages the
            // project no longer has, before any row reads text by language.
            AdjustToLanguage();
            // Model_PropertyChanged is not attached yet, so the SelectionBoxType assignments made
            // here do not run the model handlers.
            StateInfosSet();
            // The count excludes the trailing fallback row. Six normal states plus the fallback
            // give 7 rows and an ItemCount of 6.
            Model.ItemCount = StateInfos.Count - 1;
            NotifyOfPropertyChange(() => IsReadOnly);
            // Stores the initial collection under the current source type, so the first source
            // switch in GetModel finds it.
            SaveModel();
            NotifyOfPropertyChange(() => LanguageInfos);
            
            ResetCurrentText();
            RebindFontInfo();
            // Any exception thrown while the addresses are being set up is caught and dropped, so
            // the constructor still finishes and the dialog opens.
            try
            {
            // A character address with no device is replaced by a fresh child built from
            // CharAddressInfoDto.Default(), and its address-reference option is hidden.
            if (Model.CharAddressInfo.AddressInfo?.DeviceId == Guid.Empty)
                {
                    Model.CharAddressInfo = CharAddressInfo.FetchAsChild(CharAddressInfoDto.Default());
                    Model.CharAddressInfo.AddressInfo.UseAddressReferenceIsVisible = false;
                    var devices = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices;
                }
                else if (HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.FirstOrDefault(x => x.Id == Model.CharAddressInfo.AddressInfo.DeviceId) == null)
                {
                    Model.CharAddressInfo.AddressInfo.DeviceId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices
                        .FirstOrDefault(x=>x.DeviceType==DeviceType.PLC).Id;
                }

                // A refresh address with no device is replaced by a new child AddressInfo.
                if (Model.RefreshAddress.DeviceId == Guid.Empty)
                {
                    Model.RefreshAddress = AddressInfo.CreateAsChild();
                }
            }
            catch(Exception)
            { 
            }
        }

        private bool _isDropList = true;

        public bool IsDropList
        {
            get { return _isDropList; }
            set
            {
                _isDropList = value;
                NotifyOfPropertyChange(() => IsDropList);
            }
        }

        private bool _isCheckList = true;

        public bool IsCheckList
        {
            get { return _isCheckList; }
            set
            {
                _isCheckList = value;
                NotifyOfPropertyChange(() => IsCheckList);
            }
        }

        public DataType AddressDataType
        {
            get { return _addressDataType; }
            set
            {
                _addressDataType = value;
                NotifyOfPropertyChange(() => AddressDataType);
            }
        }

        public bool IsUseItemCount
        {
            get { return _isUseItemCount; }
            set
            {
                _isUseItemCount = value;
                NotifyOfPropertyChange(() => IsUseItemCount);
            }
        }

        public bool IsUseSelectedBox
        {
            get { return _isUseSelectedBox; }
            set
            {
                _isUseSelectedBox = value;
                NotifyOfPropertyChange(() => IsUseSelectedBox);
            }
        }

        /// <summary>
        /// Derived from the model on each read. VariableAddress with single selection, or
        /// LanguageSetting, gives false. VariableAddress with multi selection, or UserPurview,
        /// gives true. Every other combination returns the last computed value, which starts as
        /// false. There is no setter, so callers raise the notification after they change the
        /// model.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if ((Model.CurrentDataSourceRootType == DataSourceRootType.VariableAddress
                    && Model.SelectionBoxType == SelectionBoxType.SingleSelection)
                    || Model.CurrentDataSourceRootType == DataSourceRootType.LanguageSetting)
                {
                    _isReadOnly = false;
                }

                if ((Model.CurrentDataSourceRootType == DataSourceRootType.VariableAddress
                    && Model.SelectionBoxType == SelectionBoxType.MultiSelection)
                    || Model.CurrentDataSourceRootType == DataSourceRootType.UserPurview)
                {
                    _isReadOnly = true;
                }
                return _isReadOnly;
            }

        }

        /// <summary>
        /// The getter recomputes the limit from the model on every read: 32 for VariableAddress
        /// with multi selection, which matches the clamp in MultiSet, and 255 in all other cases. A
        /// value given to the setter is replaced on the next read.
        /// </summary>
        public int ItemMaxCount
        {
            get
            {
                if (Model.CurrentDataSourceRootType == DataSourceRootType.VariableAddress)
                {
                    _itemMaxCount = Model.SelectionBoxType == SelectionBoxType.MultiSelection ? 32 : 255;
                }
                else
                {
                    _itemMaxCount = 255;
                }
                return _itemMaxCount;
            }
            set
            {
                _itemMaxCount = value;
                NotifyOfPropertyChange(() => ItemMaxCount);
            }
        }

        /// <summary>
        /// Recomputed on every read: 1 for the VariableAddress source and 0 for all others. A value
        /// given to the setter is replaced on the next read.
        /// </summary>
        public int ItemMinCount
        {
            get
            {
                _itemMinCount = Model.CurrentDataSourceRootType == DataSourceRootType.VariableAddress ? 1 : 0;
                return _itemMinCount;
            }
            set
            {
                _itemMinCount = value;
                NotifyOfPropertyChange(() => ItemMinCount);
            }
        }

        public bool IsTagUseTypeNone
        {
            get { return true; }
        }

        /// <summary>
        /// Builds a new list from the project's language configuration on every read. Loops that
        /// call it once per state rebuild it each time.
        /// </summary>
        public List<BindingLanguageInfo> LanguageInfos
        {
            get
            {
                var languageInfos = new List<BindingLanguageInfo>();

                foreach (var languageInfo in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
                {
                    languageInfos.Add(new BindingLanguageInfo { Name = _languageColumnHelper.GetLanguageName(languageInfo), LanguageInfo = languageInfo });
                }
                return languageInfos;
            }
        }

        /// <summary>
        /// Fetched from AppService under the key "HMI.GetTextItemInfos" on every read. Callers
        /// check the result for null before they use it.
        /// </summary>
        public TextItemInfoCollection TextItemInfos
        {
            get
            {
                return AppService.Invoke<TextItemInfoCollection>("HMI.GetTextItemInfos");
            }
        }

        /// <summary>
        /// The getter finds the library entry whose Id equals Model.TextLibId and returns its
        /// position, or 0 if there is none. For example, a match on the third entry gives 2. If the
        /// library list is null, the last cached value is returned, which can be the -1 that
        /// OpenTextLib stores.
        /// </summary>
        public int SelectedTextItemIndex
        {
            get
            {
                if (TextItemInfos != null)
                {
                    var info = (from c in TextItemInfos where c.Id == Model.TextLibId select c).FirstOrDefault();
                    _selectedTextItemIndex = info != null ? TextItemInfos.IndexOf(info) : 0;
                }
                return _selectedTextItemIndex;
            }

            set
            {
                _selectedTextItemIndex = value;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
        }

        /// <summary>
        /// On first read, picks the entry matching Model.TextLibId, or else the first entry. The
        /// setter writes a non-null entry's Id back to Model.TextLibId and then refreshes the row
        /// texts from it.
        /// </summary>
        public TextItemInfo SelectedTextItemInfo
        {
            get
            {
                if (_selectedTextItemInfo == null && TextItemInfos != null)
                {
                    var info = (from c in TextItemInfos where c.Id == Model.TextLibId select c).FirstOrDefault();
                    _selectedTextItemInfo = info ?? (from c in TextItemInfos select c).FirstOrDefault();
                }
                return _selectedTextItemInfo;
            }

            set
            {
                _selectedTextItemInfo = value;
                if (_selectedTextItemInfo != null)
                {
                    Model.TextLibId = _selectedTextItemInfo.Id;
                }
                ResetCurrentText();
                NotifyOfPropertyChange(() => SelectedTextItemInfo);
            }
        }

        /// <summary>
        /// Each read with rows present and a non-negative index returns the row at
        /// SelectedStateInfoIndex. The index therefore drives the selection, and a value given to
        /// the setter holds only while there are no rows.
        /// </summary>
        public SingleSelectorStateInfoForShow SelectedStateInfo
        {
            get
            {
                if (StateInfos != null && StateInfos.Count > 0 && SelectedStateInfoIndex >= 0)
                {
                    _selectedStateInfo = StateInfos[SelectedStateInfoIndex];
                }
                return _selectedStateInfo;
            }

            set
            {
                _selectedStateInfo = value;
                NotifyOfPropertyChange(() => SelectedStateInfo);
            }
        }

        /// <summary>
        /// Bound from the view. Model_PropertyChanged turns -1 into 0, so that a row stays selected
        /// after the rows are rebuilt.
        /// </summary>
        public int SelectedStateInfoIndex
        {
            get { return _selectedStateInfoIndex; }
            set
            {
                _selectedStateInfoIndex = value;
                NotifyOfPropertyChange(() => SelectedStateInfoIndex);
            }
        }

        /// <summary>
        /// Has no change notification of its own. ResetCurrentText raises it after assigning.
        /// </summary>
        public string CurrentText { get; set; }

        /// <summary>
        /// Created on first read if nothing has been assigned. The setter raises the
        /// "CurrentFontInfo" notification, which SingleSelectorSettingViewModel_PropertyChanged
        /// uses to attach or detach the copy-to-all handler.
        /// </summary>
        public FontInfo CurrentFontInfo
        {
            get { return _fontInfo ?? (_fontInfo = FontInfo.CreateAsChild()); }
            set
            {
                _fontInfo = value;
                NotifyOfPropertyChange(() => CurrentFontInfo);
            }
        }

        /// <summary>
        /// False only when the source is ProjectAddress and IsAscii is off. Every other combination
        /// enables the font name.
        /// </summary>
        public bool FontNameEnable
        {
            get
            {
                return Model.CurrentDataSourceRootType != DataSourceRootType.ProjectAddress || Model.IsAscii;
            }
        }

        #endregion

        #region 生命周期

        /// <summary>
        /// For the UserName source, each new CurrentFontInfo object is subscribed, so any edit to
        /// it is copied to every state and language. For other sources the handler is detached from
        /// the newly assigned font object.
        /// </summary>
        private void SingleSelectorSettingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentFontInfo")
            {
                if (Model.CurrentDataSourceRootType == DataSourceRootType.UserName)
                {
                    CurrentFontInfo.PropertyChanged += CurrentFontInfo_PropertyChanged;
                }
                else
                {
                    CurrentFontInfo.PropertyChanged -= CurrentFontInfo_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Copies the current font to all states and languages whenever a property of the
        /// subscribed font object changes.
        /// </summary>
        private void CurrentFontInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CopyFontToAll();
        }

        /// <summary>
        /// Sets the content column header to match the text source in use. Any other text source
        /// leaves the view's default header.
        /// </summary>
        protected override object CreateView()
        {
            _view = new SingleSelectorSettingView();
            if (Model.TextSourceUsingType == SingleSelectorTextSourceType.TextLib)
            {
                _view.ContentColumn.Header = "${res:FenviDor.HMI.SingleSelectorSetting.LibContent}".Parse();
            }
            else if (SingleSelectorTextSourceType.Tag == Model.TextSourceUsingType)
            {
                _view.ContentColumn.Header = "${res:FenviDor.HMI.SingleSelectorSetting.TagContent}".Parse();
            }
            return _view;
        }

        /// <summary>
        /// Attached in OnViewOpened and removed in OnViewClosed. It keeps the rows, the cached
        /// collections, the derived properties and the enable-address size in step with model
        /// edits. Several branches write model properties of their own, and each such write passes
        /// through this handler again.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A switch of text source is reverted to Tag, with a message, when the project has no
            // languages, or when TextLib is chosen but the text library is empty.
            if (e.PropertyName == "TextSourceUsingType")
            {
                if (LanguageInfos == null || LanguageInfos.Count() == 0)
                {
                    Model.TextSourceUsingType=  SingleSelectorTextSourceType.Tag;
                    MessageService.Show("${res:FenviDor.Components.Parts.TagPropertyView.LanguageDataIsNull}".Parse(), "${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}".Parse());
                }
                else if (Model.TextSourceUsingType == SingleSelectorTextSourceType.TextLib)
                {
                    if (TextItemInfos == null || TextItemInfos.Count() == 0)
                    {
                        Model.TextSourceUsingType = SingleSelectorTextSourceType.Tag;
                        MessageService.Show("${res:FenviDor.Components.Parts.TagPropertyView.TextLibDataIsNull}".Parse(), "${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}".Parse());
                        return;
                    }
                    // Uses the view stored by CreateView to relabel the content column for library
                    // text.
                    _view.ContentColumn.Header = "${res:FenviDor.HMI.SingleSelectorSetting.LibContent}".Parse();
                }
                else if (SingleSelectorTextSourceType.Tag == Model.TextSourceUsingType)
                {
                    _view.ContentColumn.Header = "${res:FenviDor.HMI.SingleSelectorSetting.TagContent}".Parse();
                }
                // Both derived properties depend on the model, so the view is told to read them
                // again before the row texts are refreshed.
                NotifyOfPropertyChange(() => IsTagUseTypeNone);
                NotifyOfPropertyChange(() => IsReadOnly);
                ResetCurrentText();
                // When the library has entries but no item is linked, the first entry is selected.
                if (TextItemInfos != null && TextItemInfos.Count > 0 && SelectedTextItemIndex == -1 && Model.TextLibId == Guid.Empty)
                {
                    SelectedTextItemIndex = 0;
                    NotifyOfPropertyChange(() => SelectedTextItemIndex);
                }
            }

            // On a data source switch, GetModel loads the collection cached for the new source, or
            // an empty one. StateInfosSet then builds the rows while _isChanged suppresses the
            // selection box branch. Grid column 3 is shown for every source except
            // VariableAddress.
            if (e.PropertyName == SingleSelectorSettingInfo.CurrentDataSourceRootTypeProperty.Name)
            {
                GetModel();
                _isChanged = false;
                StateInfosSet();
                if (_settingview != null)
                {
                    _settingview.dg.Columns[3].Visibility = Model.CurrentDataSourceRootType != DataSourceRootType.VariableAddress ? Visibility.Visible : Visibility.Collapsed;
                }
                _isChanged = true;
                NotifyOfPropertyChange(() => ItemMaxCount);
                NotifyOfPropertyChange(() => ItemMinCount);
                NotifyOfPropertyChange(() => IsReadOnly);
                NotifyOfPropertyChange(()=>FontNameEnable);
                NotifyOfPropertyChange(() => IsNotifyAddressVisiblity);
                NotifyOfPropertyChange(() => IsShowErrorVisibility);
                RebindFontInfo();
                // For the UserName source, the error notice is turned off and the text source is
                // forced to Tag.
                if (Model.CurrentDataSourceRootType == DataSourceRootType.UserName)
                {
                    Model.IsErrorNotice = false;
                    Model.TextSourceUsingType = SingleSelectorTextSourceType.Tag;
                }
            }

            // Runs only when a user edits the selection box type, not during a source switch. It
            // loads the cached states, reshapes the rows for single or multi selection, and stores
            // the result again.
            if (e.PropertyName == SingleSelectorSettingInfo.SelectionBoxTypeProperty.Name && _isChanged)
            {
                GetModel();
                if (Model.SelectionBoxType == SelectionBoxType.SingleSelection)
                {
                    SingleSet();
                }
                if (Model.SelectionBoxType == SelectionBoxType.MultiSelection)
                {
                    MultiSet();
                }
                SaveModel();
                NotifyOfPropertyChange(() => ItemMaxCount);
                NotifyOfPropertyChange(() => ItemMinCount);
                NotifyOfPropertyChange(() => IsReadOnly);
            }

            // For the VariableAddress source, a new ItemCount grows or shrinks the stored states.
            // When the enable-control address is used, its word count is resized as well.
            if (e.PropertyName == SingleSelectorSettingInfo.ItemCountProperty.Name)
            {
                if (Model.CurrentDataSourceRootType == DataSourceRootType.VariableAddress)
                {
                    ReBindComponentSet();
                }
                if (Model.IsUseEnableControlAddress)
                {
                    UpdateEnableAddressWordCount();
                }
            }
            // On a language switch, the rows take the new language's text, and the font and
            // current text are rebound.
            if (e.PropertyName == SingleSelectorSettingInfo.LanguageProperty.Name)
            {
                UpdateStateInfos();
                RebindFontInfo();
                ResetCurrentText();
            }
            if (e.PropertyName == SingleSelectorSettingInfo.IsAsciiProperty.Name)
            {
                NotifyOfPropertyChange(() => FontNameEnable);
            }

            // A cleared selection (-1) is moved back to the first row.
            if (-1 == _selectedStateInfoIndex)
            {
                _selectedStateInfoIndex = 0;
                NotifyOfPropertyChange(() => SelectedStateInfoIndex);
            }
            
            // After any model property change except IsValid, ItemCount is synced to the row count
            // minus one. This is the same rule the constructor and StateInfosSet follow.
            if (e.PropertyName != "IsValid")
            {
                Model.ItemCount = StateInfos.Count - 1;
            }
        }

        /// <summary>
        /// Stores the loaded view for the handlers. Column 3 is hidden only for the VariableAddress
        /// source, as in the data source handler.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            _settingview = (SingleSelectorSettingView)view;
            if (Model.CurrentDataSourceRootType != DataSourceRootType.VariableAddress)
            {
                _settingview.dg.Columns[3].Visibility = Visibility.Visible;
            }
            else
            {
                _settingview.dg.Columns[3].Visibility = Visibility.Collapsed;
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Model edits made in the constructor happen before this subscription and do not reach
            // Model_PropertyChanged.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        /// <summary>
        /// Drops the per-source cache, detaches both handlers and clears the display rows.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            _tempmModel = null;
            Model.PropertyChanged -= Model_PropertyChanged;
            PropertyChanged -= SingleSelectorSettingViewModel_PropertyChanged;
            StateInfos.Clear();
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// Each data source type has its own builder. VariableAddress and LanguageSetting force
        /// single selection and UserPurview forces multi selection; the other types keep their
        /// selection box type. Any source type not named in the switch leaves the rows as they are.
        /// </summary>
        private void StateInfosSet()
        {
            switch (Model.CurrentDataSourceRootType)
            {
                case DataSourceRootType.VariableAddress:
                    ComponentSet();
                    Model.SelectionBoxType = SelectionBoxType.SingleSelection;
                    break;
                case DataSourceRootType.UserName:
                    UserNameSet();
                    break;
                case DataSourceRootType.UserPurview:
                    UserRightSet();
                    Model.SelectionBoxType = SelectionBoxType.MultiSelection;
                    break;
                case DataSourceRootType.LanguageSetting:
                    LanguageSet();
                    Model.SelectionBoxType = SelectionBoxType.SingleSelection;
                    break;
                case DataSourceRootType.ProjectAddress:
                    ProjectAddressSet();
                    break;
                case DataSourceRootType.PageSelect:
                case DataSourceRootType.PickUpWindow:
                    SingleSet();
                    break;
            }
            Model.ItemCount = StateInfos.Count - 1;
        }

        /// <summary>
        /// If the model has no states, the fallback state with Id 6 is added to both lists.
        /// Otherwise only the fallback row is appended to the rows that already exist, and the
        /// model is not changed.
        /// </summary>
        private void ProjectAddressSet()
        {
            if (Model.SingleSelectorStateInfos == null || Model.SingleSelectorStateInfos.Count == 0)
            {
                AddStateInfoToModel(6, "6" + _error, _errorStr, "", "");
                AddStateInfoToList(6, "6" + _error, _errorStr, "", "");
            }
            else
            {
                AddStateInfoToList(6, "6" + _error, _errorStr, "", "");
            }
        }

        /// <summary>
        /// Rebuilds every row from the stored states. The text is read by position at
        /// Model.Language - 1, so Language 2 reads the second language entry, not the entry whose
        /// LanguageSN is 2. Copy is left blank.
        /// </summary>
        private void SingleSet()
        {
            StateInfos.Clear();
            foreach (var item in Model.SingleSelectorStateInfos)
            {
                var textInfo = item.LanguageTextInfos.Count > 0 && item.LanguageTextInfos != null ? item.LanguageTextInfos[Model.Language - 1].LanguageText : string.Empty;
                AddStateInfoToList(item.Id, item.Index, item.CorrespondingValue, textInfo, "");
            }
            SingleSelectorDropListCollectionForShowView.Refresh();
        }

        /// <summary>
        /// With more than 33 rows (32 items plus the fallback), only ItemCount is clamped to 32.
        /// Otherwise each display row's value becomes "BIT" followed by its Id, so Id 5 gives
        /// "BIT5", and this includes the fallback row. The model's values are not changed here.
        /// </summary>
        private void MultiSet()
        {
            if (StateInfos.Count > 0)
            {
                if (StateInfos.Count > 33)
                {
                    Model.ItemCount = 32;
                }
                else
                {
                    foreach (var item in StateInfos)
                    {
                        item.CorrespondingValue = "BIT" + item.Id;
                    }
                }
            }
            SingleSelectorDropListCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Acts only when there are no rows. With no stored states it creates Ids 0 to 5, each
        /// using its number as index, value and text, plus fallback 6; otherwise it builds rows
        /// from the stored states. In every case the collection is cached.
        /// </summary>
        private void ComponentSet()
        {
            if (StateInfos.Count == 0)
            {
                if (Model.SingleSelectorStateInfos == null || Model.SingleSelectorStateInfos.Count == 0)
                {
                    for (var i = 0; i < 6; i++)
                    {
                        AddStateInfoToModel(i, i.ToString(), i.ToString(), i.ToString(), "");
                        AddStateInfoToList(i, i.ToString(), i.ToString(), i.ToString(), "");
                    }
                    AddStateInfoToModel(6, "6" + _error, _errorStr, "", "");
                    AddStateInfoToList(6, "6" + _error, _errorStr, "", "");
                }
                else
                {
                    foreach (var item in Model.SingleSelectorStateInfos)
                    {
                        var textInfo = item.LanguageTextInfos.Count > 0 && item.LanguageTextInfos != null ? item.LanguageTextInfos[Model.Language - 1].LanguageText : string.Empty;
                        AddStateInfoToList(item.Id, item.Index, item.CorrespondingValue, textInfo, "");
                    }
                }
                SingleSelectorDropListCollectionForShowView.Refresh();
            }
            SaveModel();
        }

        /// <summary>
        /// Generates one state per configured user. Id is the user's position, Index and value are
        /// the user's SN, and both text and Copy hold the name. With three users, Ids 0 to 2 are
        /// followed by a fallback with Id 3 and Index "3" plus _error. With no users nothing is
        /// rebuilt, but the collection is still cached.
        /// </summary>
        private void UserNameSet()
        {
            if (FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos.Count > 0 && FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos != null)
            {
                var userNames = FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos;
                if (Model.SingleSelectorStateInfos == null || Model.SingleSelectorStateInfos.Count < 1)
                {
                    for (var i = 0; i < userNames.Count; i++)
                    {
                        AddStateInfoToModel(i, userNames[i].SN.ToString(), userNames[i].SN.ToString(), userNames[i].Name, userNames[i].Name);
                        AddStateInfoToList(i, userNames[i].SN.ToString(), userNames[i].SN.ToString(), userNames[i].Name, userNames[i].Name);
                    }
                    AddStateInfoToModel(userNames.Count, userNames.Count + _error, _errorStr, "", "");
                    AddStateInfoToList(userNames.Count, userNames.Count + _error, _errorStr, "", "");
                }
                else if (userNames.Count != Model.SingleSelectorStateInfos.Count - 1)
                {
                    StateInfos.Clear();
                    Model.SingleSelectorStateInfos.Clear();
                    for (var i = 0; i < userNames.Count; i++)
                    {
                        AddStateInfoToModel(i, userNames[i].SN.ToString(), userNames[i].SN.ToString(), userNames[i].Name, userNames[i].Name);
                        AddStateInfoToList(i, userNames[i].SN.ToString(), userNames[i].SN.ToString(), userNames[i].Name, userNames[i].Name);
                    }
                    AddStateInfoToModel(userNames.Count, userNames.Count + _error, _errorStr, "", "");
                    AddStateInfoToList(userNames.Count, userNames.Count + _error, _errorStr, "", "");
                }
                else
                {
                    // With the same number of users, the stored entries are updated in place by
                    // Id, so the existing fallback state is kept. Only the display rows are
                    // rebuilt, with a new fallback row.
                    StateInfos.Clear();
                    for (var i = 0; i < userNames.Count; i++)
                    {
                        EditStateInfoToModel(i, userNames[i].SN.ToString(), userNames[i].SN.ToString(), userNames[i].Name, userNames[i].Name);
                        AddStateInfoToList(i, userNames[i].SN.ToString(), userNames[i].SN.ToString(), userNames[i].Name, userNames[i].Name);

                    }
                    AddStateInfoToList(userNames.Count, userNames.Count + _error, _errorStr, "", "");
                }
                SingleSelectorDropListCollectionForShowView.Refresh();
            }
            SaveModel();
        }

        /// <summary>
        /// Gathers the permission descriptions of all users, ordered by SN, and keeps one per SN.
        /// Only descriptions with text become states: Id is SN - 1 and value is "BIT" plus SN. The
        /// fallback Id counts every distinct SN, including blank ones. For example, SNs 1, 2 and 3
        /// with SN 2 blank give Id 0 "BIT1", Id 2 "BIT3" and fallback Id 3.
        /// </summary>
        private void UserRightSet()
        {
            if (FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos.Count > 0 && FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos != null)
            {
                var rights = new List<UserPermissionDescriptionInfo>();
                var permissionDescriptions = from userPermissionInfo in FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos
                                             from permissionDescription in userPermissionInfo.PermissionDescriptions
                                             orderby permissionDescription.SN
                                             select permissionDescription;
                foreach (var description in permissionDescriptions)
                {
                    // LINQ's OrderBy is stable, so among descriptions with the same SN the one met
                    // first in user order is kept.
                    if (rights.All(t => t.SN != description.SN))
                    {
                        rights.Add(description);
                    }
                }
                // Counts only the described rights, which are the ones that become states. This is
                // the number that is compared with the stored count below.
                var rightsCount = rights.Count(r => r.Description != string.Empty);
                if (Model.SingleSelectorStateInfos == null || Model.SingleSelectorStateInfos.Count < 1)
                {
                    foreach (var r in rights)
                    {
                        if (r.Description != string.Empty)
                        {
                            AddStateInfoToModel(r.SN - 1, (r.SN - 1).ToString(), "BIT" + r.SN, r.Description, r.Description);
                            AddStateInfoToList(r.SN - 1, (r.SN - 1).ToString(), "BIT" + r.SN, r.Description, r.Description);
                        }
                    }
                    AddStateInfoToModel(rights.Count, rights.Count + _error, _errorStr, "", "");
                    AddStateInfoToList(rights.Count, rights.Count + _error, _errorStr, "", "");
                }
                else
                {
                    // This check compares the number of rights with the stored count, leaving out
                    // the fallback entry.
                    if (rightsCount != Model.SingleSelectorStateInfos.Count - 1)
                    {
                        StateInfos.Clear();
                        Model.SingleSelectorStateInfos.Clear();
                        foreach (var r in rights)
                        {
                            if (r.Description != string.Empty)
                            {
                                AddStateInfoToModel(r.SN - 1, (r.SN - 1).ToString(), "BIT" + r.SN, r.Description, r.Description);
                                AddStateInfoToList(r.SN - 1, (r.SN - 1).ToString(), "BIT" + r.SN, r.Description, r.Description);
                            }
                        }
                        AddStateInfoToModel(rights.Count, rights.Count + _error, _errorStr, "", "");
                        AddStateInfoToList(rights.Count, rights.Count + _error, _errorStr, "", "");
                    }
                    else
                    {
                        // The count matches, so the rows are rebuilt from the stored states. This
                        // keeps their edited texts and Copy values instead of regenerating them
                        // from the descriptions.
                        StateInfos.Clear();
                        foreach (var item in Model.SingleSelectorStateInfos)
                        {
                            var textInfo = item.LanguageTextInfos.Count > 0 && item.LanguageTextInfos != null ? item.LanguageTextInfos[Model.Language - 1].LanguageText : string.Empty;
                            AddStateInfoToList(item.Id, item.Index, item.CorrespondingValue, textInfo, item.Copy);
                        }
                    }
                }
                SingleSelectorDropListCollectionForShowView.Refresh();
            }
            SaveModel();
        }

        /// <summary>
        /// One entry per project language, with Index and value taken from the language SN and text
        /// from its name, followed by the fallback. This check compares against the stored count
        /// excluding the fallback.
        /// </summary>
        private void LanguageSet()
        {
            // If the project has no languages, the current rows stay as they are, but the
            // collection is still cached.
            if (FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos.Count > 0 && FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos != null)
            {
                var languages = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
                if (Model.SingleSelectorStateInfos == null || Model.SingleSelectorStateInfos.Count < 1)
                {
                    for (var i = 0; i < languages.Count; i++)
                    {
                        AddStateInfoToModel(i, languages[i].SN.ToString(), languages[i].SN.ToString(), languages[i].Name, languages[i].Name);
                        AddStateInfoToList(i, languages[i].SN.ToString(), languages[i].SN.ToString(), languages[i].Name, languages[i].Name);
                    }
                    AddStateInfoToModel(languages.Count, languages.Count + _error, _errorStr, "", "");
                    AddStateInfoToList(languages.Count, languages.Count + _error, _errorStr, "", "");
                }
                else if (languages.Count != Model.SingleSelectorStateInfos.Count - 1)
                {
                    StateInfos.Clear();
                    Model.SingleSelectorStateInfos.Clear();
                    for (var i = 0; i < languages.Count; i++)
                    {
                        AddStateInfoToModel(i, languages[i].SN.ToString(), languages[i].SN.ToString(), languages[i].Name, languages[i].Name);
                        AddStateInfoToList(i, languages[i].SN.ToString(), languages[i].SN.ToString(), languages[i].Name, languages[i].Name);
                    }
                    AddStateInfoToModel(languages.Count, languages.Count + _error, _errorStr, "", "");
                    AddStateInfoToList(languages.Count, languages.Count + _error, _errorStr, "", "");
                }
                else
                {
                    // The count matches, so the stored states are kept and only the rows are
                    // rebuilt. Per-language text edits survive, and Copy comes from the stored
                    // state.
                    StateInfos.Clear();
                    foreach (var item in Model.SingleSelectorStateInfos)
                    {
                        var textInfo = item.LanguageTextInfos.Count > 0 && item.LanguageTextInfos != null ? item.LanguageTextInfos[Model.Language - 1].LanguageText : string.Empty;
                        AddStateInfoToList(item.Id, item.Index, item.CorrespondingValue, textInfo, item.Copy);
                    }
                }
                SingleSelectorDropListCollectionForShowView.Refresh();
            }
            SaveModel();
        }

        /// <summary>
        /// Sizes the enable-control address from the item count. Byte addresses use ceil(n/16)
        /// words, so 20 items need 2. Word addresses use ceil(n/32)*2, so 40 items give 4 and
        /// 64 give 4. A count of 0 gives 1
        /// for byte and 2 for word. WordCountIsEnabled is raised only around these writes.
        /// </summary>
        private void UpdateEnableAddressWordCount()
        {
            Model.EnableControlAddress.WordCountIsEnabled = true;
            // Without register information the word count is left unchanged. Address widths other
            // than Byte and Word are also left unchanged.
            if (Model.EnableControlAddress.RegInfo != null)
            {
                if (Model.ItemCount == 0)
                {
                    if (Model.EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.Byte)
                    {
                        Model.EnableControlAddress.WordCount = 1;
                    }
                    if (Model.EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.Word)
                    {
                        Model.EnableControlAddress.WordCount = 2;
                    }
                }
                else
                {
                    if (Model.EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.Byte)
                    {
                        Model.EnableControlAddress.WordCount = Model.ItemCount % 16 == 0 ? Model.ItemCount / 16 : Model.ItemCount / 16 + 1;
                    }
                    if (Model.EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.Word)
                    {
                        Model.EnableControlAddress.WordCount = Model.ItemCount % 32 == 0 ? Model.ItemCount / 32 * 2 : (Model.ItemCount / 32 + 1) * 2;
                    }
                }
            }
            Model.EnableControlAddress.WordCountIsEnabled = false;
        }

        /// <summary>
        /// Applies a new ItemCount for the VariableAddress source. UpdateModelInfo resizes the
        /// stored states. ComponentSet then only caches the collection, because rows already exist.
        /// SingleSet rebuilds the rows from the resized model, while MultiSet works on the rows as
        /// they stand. The last row, which is the fallback, ends up selected.
        /// </summary>
        private void ReBindComponentSet()
        {
            UpdateModelInfo();
            ComponentSet();
            if (Model.SelectionBoxType == SelectionBoxType.SingleSelection)
            {
                SingleSet();
            }
            if (Model.SelectionBoxType == SelectionBoxType.MultiSelection)
            {
                MultiSet();
            }
            SelectedStateInfo = StateInfos[StateInfos.Count - 1];
        }

        /// <summary>
        /// Brings the number of stored states to ItemCount plus the fallback, then renumbers the
        /// last state, the fallback. For example, ItemCount 8 with seven stored states inserts Ids
        /// 6 and 7 before the fallback, and the fallback becomes Id 8, with Index "8" plus _error
        /// and value and ItemData "8".
        /// </summary>
        private void UpdateModelInfo()
        {
            AddStateInfoWhileStatesCountLessThanItemCount();
            RemoveStateInfoWhileStatesCountMoreThanItemCount();
            var newEnableState = Model.SingleSelectorStateInfos.LastOrDefault();
            if (newEnableState == null)
            {
                return;
            }
            // The last entry always sits at position Count - 1, so its Id follows directly after
            // the normal states.
            var count = Model.SingleSelectorStateInfos.Count - 1;
            newEnableState.Id = count;
            newEnableState.Index = count + _error;
            newEnableState.CorrespondingValue = count.ToString();
            newEnableState.ItemData = count.ToString();
        }

        /// <summary>
        /// Removes normal states from the end, leaving the fallback in place. With ItemCount 3 and
        /// seven stored states, positions 5, 4 and 3 are removed, which leaves Ids 0 to 2 plus the
        /// fallback.
        /// </summary>
        private void RemoveStateInfoWhileStatesCountMoreThanItemCount()
        {
            if (Model.ItemCount < Model.SingleSelectorStateInfos.Count - 1)
            {
                for (var i = Model.SingleSelectorStateInfos.Count - 2; i >= Model.ItemCount; i--)
                {
                    Model.SingleSelectorStateInfos.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Each pass inserts a state just before the fallback. Its Id is the current number of
        /// normal states, and that number is also its text in every language, with each language's
        /// font copied.
        /// </summary>
        private void AddStateInfoWhileStatesCountLessThanItemCount()
        {
            while (Model.ItemCount > Model.SingleSelectorStateInfos.Count - 1)
            {
                var id = Model.SingleSelectorStateInfos.Count - 1;
                var text = id.ToString();
                var labguageTextInfos = SingleSelectorLanguageTextInfoCollection.CreateAsChild();
                if (LanguageInfos != null)
                {
                    foreach (var languageInfo in LanguageInfos)
                    {
                        labguageTextInfos.AddNewItem(languageInfo.LanguageInfo.SN, FontInfo.CreateAsChild(languageInfo.LanguageInfo.FontInfo), text);
                    }
                }
                var singleSelectorStateInfo = SingleSelectorStateInfo.ChildCreate(id, text, text, text, string.Empty, labguageTextInfos);
                Model.SingleSelectorStateInfos.Insert(id, singleSelectorStateInfo);
            }
        }

        /// <summary>
        /// Display rows get a new default font, not the model's font. Font edits go through
        /// CurrentFontInfo and RebindFontInfo instead.
        /// </summary>
        private void AddStateInfoToList(int id, string index, string value, string itemdata, string copy)
        {
            var singleSelectorStateInfoForShow = new SingleSelectorStateInfoForShow
            {
                Id = id,
                Index = index,
                CorrespondingValue = value,
                ItemData = itemdata,
                Copy = copy,
                FontInfo = FontInfo.CreateAsChild()
            };
            StateInfos.Add(singleSelectorStateInfoForShow);
        }

        /// <summary>
        /// Adds a stored state with one text entry per project language. Each entry holds itemdata
        /// as its text and a clone of that language's font. The builders call this together with
        /// AddStateInfoToList, so the two lists share the same Ids.
        /// </summary>
        private void AddStateInfoToModel(int id, string index, string value, string itemdata, string copy)
        {
            var singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
            singleSelectorStateInfo.Id = id;
            singleSelectorStateInfo.Index = index;
            singleSelectorStateInfo.CorrespondingValue = value;
            singleSelectorStateInfo.ItemData = itemdata;
            singleSelectorStateInfo.Copy = copy;
            if (LanguageInfos != null)
            {
                foreach (var languageInfo in LanguageInfos)
                {
                    var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                    newEnableLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                    newEnableLanguageTextInfo.LanguageText = itemdata;
                    newEnableLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                }
            }
        }

        /// <summary>
        /// Updates every stored state whose Id matches, without stopping at the first match, and
        /// sets itemdata as the text in all of its languages. Fonts are left as they are, and
        /// nothing is added when no Id matches.
        /// </summary>
        private void EditStateInfoToModel(int id, string index, string value, string itemdata, string copy)
        {
            for (var i = 0; i < Model.SingleSelectorStateInfos.Count; i++)
            {
                if (Model.SingleSelectorStateInfos[i].Id == id)
                {
                    var singleSelectorStateInfo = Model.SingleSelectorStateInfos[i];
                    singleSelectorStateInfo.Index = index;
                    singleSelectorStateInfo.CorrespondingValue = value;
                    singleSelectorStateInfo.ItemData = itemdata;
                    singleSelectorStateInfo.Copy = copy;
                    for (var j = 0; j < singleSelectorStateInfo.LanguageTextInfos.Count; j++)
                    {
                        singleSelectorStateInfo.LanguageTextInfos[j].LanguageText = itemdata;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the model's current collection object under the current source type, replacing
        /// any earlier entry. Later edits to that same object are therefore visible in the cache.
        /// </summary>
        private void SaveModel()
        {
            if (_tempmModel == null)
            {
                _tempmModel = new Dictionary<DataSourceRootType, SingleSelectorStateInfoCollection>();
            }
            if (_tempmModel.Count > 0 && _tempmModel != null)
            {
                var temp = _tempmModel.FirstOrDefault(c => c.Key == Model.CurrentDataSourceRootType);
                if (temp.Value != null)
                {
                    _tempmModel.Remove(temp.Key);
                }
            }
            _tempmModel.Add(Model.CurrentDataSourceRootType, Model.SingleSelectorStateInfos);
        }

        /// <summary>
        /// The model's collection is first replaced by a Csla clone and only that clone is cleared,
        /// so the object already cached for the previous source keeps its states. The cached
        /// collection for the current source is then loaded, or the model is left empty with no
        /// rows. Rows rebuilt here take their text from ItemData and get no font.
        /// </summary>
        private void GetModel()
        {
            Model.SingleSelectorStateInfos = Model.SingleSelectorStateInfos.Clone();
            StateInfos.Clear();
            Model.SingleSelectorStateInfos.Clear();
            var value = _tempmModel.FirstOrDefault(c => c.Key == Model.CurrentDataSourceRootType).Value;
            if (value == null)
            {
                return;
            }
            Model.SingleSelectorStateInfos = value;
            foreach (var item in Model.SingleSelectorStateInfos)
            {
                var singleSelectorStateInfoForShow = new SingleSelectorStateInfoForShow
                {
                    Id = item.Id,
                    Index = item.Index,
                    CorrespondingValue = item.CorrespondingValue,
                    ItemData = item.ItemData,
                    Copy = item.Copy
                };
                StateInfos.Add(singleSelectorStateInfoForShow);
            }
            SingleSelectorDropListCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Points CurrentFontInfo at the font of the selected state in the current language. A
        /// missing language entry or missing state is created with that language's default font.
        /// With no selection, the model's font is used. In this method Model.Language is matched
        /// against LanguageSN.
        /// </summary>
        private void RebindFontInfo()
        {
            if (Model.Language > 0)
            {
                if (SelectedStateInfo != null)
                {
                    var item = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                    if (item != null)
                    {
                        var itemT = item.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                        if (itemT != null)
                        {
                            CurrentFontInfo = itemT.FontInfo;
                        }
                        else
                        {
                            var newSwitchLanguageTextInfo = item.LanguageTextInfos.AddNew();
                            newSwitchLanguageTextInfo.LanguageSN = Model.Language;
                            var languageInfo = LanguageInfos.First(t => t.LanguageInfo.SN == newSwitchLanguageTextInfo.LanguageSN);
                            newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                            CurrentFontInfo = newSwitchLanguageTextInfo.FontInfo;
                        }
                    }
                    else
                    {
                        var singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                        singleSelectorStateInfo.Id = SelectedStateInfo.Id;
                        var newSwitchLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                        newSwitchLanguageTextInfo.LanguageSN = Model.Language;
                        var languageInfo = LanguageInfos.First(t => t.LanguageInfo.SN == newSwitchLanguageTextInfo.LanguageSN);
                        newSwitchLanguageTextInfo.FontInfo = languageInfo.LanguageInfo.FontInfo.Clone();
                        CurrentFontInfo = newSwitchLanguageTextInfo.FontInfo;
                    }
                }
                else
                {
                    CurrentFontInfo = Model.FontInfo;
                }
                NotifyOfPropertyChange(() => CurrentFontInfo);
            }
            // Runs even when Language is not positive, so the model font always ends up as
            // whatever font is current.
            Model.FontInfo = CurrentFontInfo;
            SaveModel();
        }

        /// <summary>
        /// Blanks every row's text and fills it again from the text source. For TextLib, a row's Id
        /// is matched to the library status SN, and then the current language is matched. For Tag,
        /// the row's Id is matched to the stored state. Rows with no match stay blank, and the
        /// selected row's text becomes CurrentText.
        /// </summary>
        private void ResetCurrentText()
        {
            switch (Model.TextSourceUsingType)
            {
                case SingleSelectorTextSourceType.TextLib:
                    // With no library item selected, the rows keep their current texts in TextLib
                    // mode.
                    if (SelectedTextItemInfo != null)
                    {
                        ClearCurrentText();
                        foreach (var stateInfo in StateInfos)
                        {
                            var textStatusInfo = SelectedTextItemInfo.TextStatusInfos.FirstOrDefault(c => c.SN == stateInfo.Id);
                            if (textStatusInfo != null)
                            {
                                var textInfo = textStatusInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                                if (textInfo != null)
                                {
                                    stateInfo.ItemData = textInfo.LanguageText;
                                    NotifyOfPropertyChange(() => StateInfos);
                                    if (stateInfo.Id == SelectedStateInfo.Id)
                                    {
                                        CurrentText = textInfo.LanguageText;
                                    }
                                }
                            }
                        }
                        NotifyOfPropertyChange(() => CurrentText);
                    }
                    break;
                case SingleSelectorTextSourceType.Tag:
                    ClearCurrentText();
                    foreach (var stateInfo in StateInfos)
                    {
                        var item = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                        if (item != null)
                        {
                            var itemT = item.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                            if (itemT != null)
                            {
                                stateInfo.ItemData = itemT.LanguageText;
                                NotifyOfPropertyChange(() => StateInfos);
                                if (stateInfo.Id == SelectedStateInfo.Id)
                                {
                                    CurrentText = itemT.LanguageText;
                                    NotifyOfPropertyChange(() => CurrentText);
                                }
                            }
                        }
                    }
                    break;
            }
            SingleSelectorDropListCollectionForShowView.Refresh();
            SaveModel();
        }

        /// <summary>
        /// Empties the current text and every row's text before ResetCurrentText fills them again.
        /// </summary>
        private void ClearCurrentText()
        {
            CurrentText = string.Empty;
            foreach (var stateInfo in StateInfos)
            {
                stateInfo.ItemData = string.Empty;
            }
        }

        /// <summary>
        /// Copies the new language's text and the Copy value from each stored state into its row. A
        /// row whose state has no entry for that language gets an empty text.
        /// </summary>
        private void UpdateStateInfos()
        {
            foreach (var state in StateInfos)
            {
                var itemT = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == state.Id);
                if (itemT != null)
                {
                    var textInfo = itemT.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    state.ItemData = textInfo != null ? textInfo.LanguageText : string.Empty;
                    state.Copy = itemT.Copy;
                }
            }
        }

        /// <summary>
        /// The first pass gives every stored state an entry for each project language, with empty
        /// text and a cloned language font. The second pass removes entries for languages the
        /// project no longer has. For example, with languages 1 and 2, a state holding entries 1
        /// and 3 ends with 1 and 2.
        /// </summary>
        private void AdjustToLanguage()
        {
            NotifyOfPropertyChange(() => LanguageInfos);

            foreach (var info in LanguageInfos)
            {
                if (Model.SingleSelectorStateInfos != null
                    && Model.SingleSelectorStateInfos.Count > 0)
                {
                    foreach (var item in Model.SingleSelectorStateInfos)
                    {
                        if (item.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == info.LanguageInfo.SN) ==
                            null)
                        {
                            var newEnableLanguageTextInfo = item.LanguageTextInfos.AddNew();
                            newEnableLanguageTextInfo.LanguageSN = info.LanguageInfo.SN;
                            newEnableLanguageTextInfo.LanguageText = string.Empty;
                            newEnableLanguageTextInfo.FontInfo = info.LanguageInfo.FontInfo.Clone();
                        }
                    }
                }
            }

            foreach (var info in Model.SingleSelectorStateInfos)
            {
                for (var i = 0; i < info.LanguageTextInfos.Count; i++)
                {
                    if (LanguageInfos.FirstOrDefault(
                        c => c.LanguageInfo.SN == info.LanguageTextInfos[i].LanguageSN)
                        == null)
                    {
                        info.LanguageTextInfos.RemoveAt(i);
                        // Steps back after a removal, so that the entry moved into this position
                        // is checked too.
                        i--;
                    }
                }
            }
        }

        #endregion

        #region 外部交互

        /// <summary>
        /// The default collection view of StateInfos. Builders call Refresh on it after they change
        /// row fields, so the grid shows the new values.
        /// </summary>
        public ICollectionView SingleSelectorDropListCollectionForShowView
        {
            get
            {
                return CollectionViewSource.GetDefaultView(StateInfos);
            }
        }
        /// <summary>
        /// Syncs SelectedStateInfo to the index, then rebinds the font and text for that row.
        /// </summary>
        public void SelectionChanged()
        {
            if (SelectedStateInfoIndex >= 0 && StateInfos != null && StateInfos.Count > 0)
            {
                SelectedStateInfo = StateInfos[SelectedStateInfoIndex];
                RebindFontInfo();
                ResetCurrentText();
            }
        }

        /// <summary>
        /// Copies each row's edited value into the stored state with the same Id. In multi
        /// selection the copy is skipped when the selected row's value looks like a bit label:
        /// "BIT4", "BIT" and "ABC" are skipped, while "12" and "ABCD" are copied. The collection is
        /// cached in every case.
        /// </summary>
        public void ValueChanged()
        {
            if (Model.SelectionBoxType == SelectionBoxType.SingleSelection
                || (StateInfos[SelectedStateInfoIndex].CorrespondingValue.Length > 3
                && StateInfos[SelectedStateInfoIndex].CorrespondingValue.Substring(0, 3) != "BIT")
                || StateInfos[SelectedStateInfoIndex].CorrespondingValue.Length < 3)
            {
                foreach (var state in StateInfos)
                {
                    var item = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == state.Id);
                    if (item != null)
                    {
                        item.CorrespondingValue = state.CorrespondingValue;
                    }
                }
            }
            SaveModel();
        }

        /// <summary>
        /// Works only for the Tag source with a positive language. It writes CurrentText into the
        /// selected state's entry for the current language, creating the entry without a font if
        /// needed, and mirrors the text into the row.
        /// </summary>
        public void TextChanged()
        {
            var text = CurrentText;
            if (Model.Language > 0 && SingleSelectorTextSourceType.Tag == Model.TextSourceUsingType)
            {
                var item = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (item != null)
                {
                    var itemT = item.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (itemT != null)
                    {
                        itemT.LanguageText = text;
                    }
                    else
                    {
                        var newEnableLanguageTextInfo = item.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = Model.Language;
                        newEnableLanguageTextInfo.LanguageText = text;
                    }
                }
                else
                {
                    // A state missing from the model is added with Id equal to the current number
                    // of stored states, for example 7 when seven exist, and with that number as
                    // its value.
                    int abc = Model.SingleSelectorStateInfos.Count;
                    var singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                    singleSelectorStateInfo.Id = abc;
                    singleSelectorStateInfo.CorrespondingValue = abc.ToString();
                    var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                    newEnableLanguageTextInfo.LanguageSN = Model.Language;
                    newEnableLanguageTextInfo.LanguageText = text;
                }
                SelectedStateInfo.ItemData = text;
            }
            SaveModel();
            SingleSelectorDropListCollectionForShowView.Refresh();
        }

        /// <summary>
        /// Opens the text library with the linked item preselected when TextLib is in use.
        /// Afterwards the languages are realigned, and the selection is restored to the returned
        /// item or to the previous valid index.
        /// </summary>
        public void OpenTextLib()
        {
            // Read from the backing field, not from the getter, so that the index stored before
            // the dialog opened is the one kept.
            var oldSelectIndex = _selectedTextItemIndex;
            var oldTextIteminfo = Model.TextSourceUsingType == SingleSelectorTextSourceType.TextLib
                                  && !Model.TextLibId.IsEmpty() ?
                TextLibService.OpenTextLibAndReturnUserSelected(TextLibService.GetTextItemInfoById(Model.TextLibId)) :
                TextLibService.OpenTextLibAndReturnUserSelected(null);
            if (Model.Language < 1)
            {
                Model.Language = 1;
            }
            AdjustToLanguage();
            if (Model.TextSourceUsingType == SingleSelectorTextSourceType.TextLib)
            {
                ResetCurrentText();
            }
            NotifyOfPropertyChange(() => LanguageInfos);
            NotifyOfPropertyChange(() => TextItemInfos);
            if (TextItemInfos != null && TextItemInfos.Count > 0)
            {
                if (oldTextIteminfo == null)
                {
                    if (TextItemInfos != null && oldSelectIndex >= 0 && TextItemInfos.Count > oldSelectIndex)
                    {
                        SelectedTextItemIndex = oldSelectIndex;
                        SelectedTextItemInfo = TextItemInfos[SelectedTextItemIndex];
                    }
                    else
                    {
                        SelectedTextItemIndex = 0;
                        SelectedTextItemInfo = TextItemInfos.FirstOrDefault();
                    }
                }
                else
                {
                    for (var i = 0; i < TextItemInfos.Count(); i++)
                    {
                        if (oldTextIteminfo.Id == TextItemInfos[i].Id)
                        {
                            SelectedTextItemIndex = i;
                            SelectedTextItemInfo = TextItemInfos[i];
                            Model.TextLibId = oldTextIteminfo.Id;
                            break;
                        }
                    }
                }
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
            else
            {
                // The library is empty, so the link is cleared and the index is set to -1. The
                // getter keeps returning -1 while the library list is null.
                Model.TextLibId = Guid.Empty;
                _selectedTextItemIndex = -1;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
        }

        /// <summary>
        /// Writes CurrentText into the current language of every row's stored state, creating
        /// states or entries that are missing. The rows are then refreshed from the text source, so
        /// under TextLib they still show library text.
        /// </summary>
        public void CopyTextToAllStatus()
        {
            if (Model.Language > 0)
            {
                foreach (var stateInfo in StateInfos)
                {
                    var singleSelectorStateInfo = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    if (singleSelectorStateInfo == null)
                    {
                        singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                        singleSelectorStateInfo.Id = stateInfo.Id;
                    }
                    var itemT = singleSelectorStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (itemT != null)
                    {
                        itemT.LanguageText = CurrentText;
                    }
                    else
                    {
                        var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = Model.Language;
                        newEnableLanguageTextInfo.LanguageText = CurrentText;
                    }
                }
            }
            ResetCurrentText();
        }

        /// <summary>
        /// Writes CurrentText into every language of the selected state only. The rows are not
        /// refreshed here.
        /// </summary>
        public void CopyTextToAllLanguage()
        {
            if (Model.Language > 0 && SelectedStateInfo != null)
            {
                var singleSelectorStateInfo = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (singleSelectorStateInfo == null)
                {
                    singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                    singleSelectorStateInfo.Id = SelectedStateInfo.Id;
                }
                foreach (var languageInfo in LanguageInfos)
                {
                    var itemT = singleSelectorStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (itemT != null)
                    {
                        itemT.LanguageText = CurrentText;
                    }
                    else
                    {
                        var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newEnableLanguageTextInfo.LanguageText = CurrentText;
                    }
                }
            }
        }

        /// <summary>
        /// Writes CurrentText into every language of every row's state. Unlike the other text
        /// copies it has no language check, and it refreshes the rows at the end.
        /// </summary>
        public void CopyTextToAll()
        {
            foreach (var stateInfo in StateInfos)
            {
                var singleSelectorStateInfo = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                if (singleSelectorStateInfo == null)
                {
                    singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                    singleSelectorStateInfo.Id = stateInfo.Id;
                }
                foreach (var languageInfo in LanguageInfos)
                {
                    var itemT = singleSelectorStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (itemT != null)
                    {
                        itemT.LanguageText = CurrentText;
                    }
                    else
                    {
                        var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newEnableLanguageTextInfo.LanguageText = CurrentText;
                    }
                }
            }
            ResetCurrentText();
        }

        /// <summary>
        /// Each entry receives its own clone of the current font, so a later edit to one entry does
        /// not change the others.
        /// </summary>
        public void CopyFontToAllStatus()
        {
            if (Model.Language > 0)
            {
                foreach (var stateInfo in StateInfos)
                {
                    var singleSelectorStateInfo = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    if (singleSelectorStateInfo == null)
                    {
                        singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                        singleSelectorStateInfo.Id = stateInfo.Id;
                    }
                    var itemT = singleSelectorStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == Model.Language);
                    if (itemT != null)
                    {
                        itemT.FontInfo = CurrentFontInfo.Clone();
                    }
                    else
                    {
                        var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = Model.Language;
                        newEnableLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Gives every language of the selected state its own clone of the current font.
        /// </summary>
        public void CopyFontToAllLanguage()
        {
            if (Model.Language > 0 && SelectedStateInfo != null)
            {
                var singleSelectorStateInfo = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == SelectedStateInfo.Id);
                if (singleSelectorStateInfo == null)
                {
                    singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                    singleSelectorStateInfo.Id = SelectedStateInfo.Id;
                }
                foreach (var languageInfo in LanguageInfos)
                {
                    var itemT = singleSelectorStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                    if (itemT != null)
                    {
                        itemT.FontInfo = CurrentFontInfo.Clone();
                    }
                    else
                    {
                        var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                        newEnableLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// For the 绑定字符文本表Text source, only CurrentFontInfo is reset to the model font. Every other
        /// source clones the current font into every language of every row's state, creating
        /// missing states and entries.
        /// </summary>
        public void CopyFontToAll()
        {
            if (Model.CurrentDataSourceRootType == DataSourceRootType.绑定字符文本表Text)
            {
                CurrentFontInfo = Model.FontInfo;
            }
            else
            {
                foreach (var stateInfo in StateInfos)
                {
                    var singleSelectorStateInfo = Model.SingleSelectorStateInfos.FirstOrDefault(c => c.Id == stateInfo.Id);
                    if (singleSelectorStateInfo == null)
                    {
                        singleSelectorStateInfo = Model.SingleSelectorStateInfos.AddNew();
                        singleSelectorStateInfo.Id = stateInfo.Id;
                    }
                    foreach (var languageInfo in LanguageInfos)
                    {
                        var itemT = singleSelectorStateInfo.LanguageTextInfos.FirstOrDefault(c => c.LanguageSN == languageInfo.LanguageInfo.SN);
                        if (itemT != null)
                        {
                            itemT.FontInfo = CurrentFontInfo.Clone();
                        }
                        else
                        {
                            var newEnableLanguageTextInfo = singleSelectorStateInfo.LanguageTextInfos.AddNew();
                            newEnableLanguageTextInfo.LanguageSN = languageInfo.LanguageInfo.SN;
                            newEnableLanguageTextInfo.FontInfo = CurrentFontInfo.Clone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new library item with a fresh Guid. It has one status per stored state, ordered
        /// by Id, with SN equal to the state Id, which is the key ResetCurrentText matches on. Only
        /// non-empty texts are copied, without fonts. The item is shown in the save dialog, and a
        /// confirmed save refreshes the library list.
        /// </summary>
        public void SaveTagContentToTextLib()
        {
            var textItemInfo = TextItemInfo.CreateAsChild();
            textItemInfo.Id = Guid.NewGuid();
            foreach (var item in Model.SingleSelectorStateInfos.OrderBy(t => t.Id))
            {
                var newSwitchTextStatusInfo = textItemInfo.TextStatusInfos.AddNew();
                newSwitchTextStatusInfo.SN = item.Id;
                foreach (var lanugageitem in item.LanguageTextInfos)
                {
                    if (!string.IsNullOrEmpty(lanugageitem.LanguageText))
                    {
                        var newEnableLanguageTextInfo = newSwitchTextStatusInfo.LanguageTextInfos.AddNew();
                        newEnableLanguageTextInfo.LanguageSN = lanugageitem.LanguageSN;
                        newEnableLanguageTextInfo.LanguageText = lanugageitem.LanguageText;
                    }
                }
            }

            var windowManager = IoC.Get<IWindowManager>();
            var viewModel = new TitleSettingSaveToTextLibViewModel(TitleSettingSaveToTextLibInfo.CreateAsChild());
            viewModel.TextItemInfo = textItemInfo;
            if (windowManager.ShowDialog(viewModel) == true)
            {
                MessageService.Show("${res:FenviDor.Components.Parts.SingleSelectorSetting. SaveSuccess}".Parse(), "${res:FenviDor.Components.Parts.TagPropertyView.SystemInfo}".Parse());
                NotifyOfPropertyChange(() => TextItemInfos);
                // The cached index is reset, but the getter recomputes it from Model.TextLibId on
                // the next read while the library list is available.
                _selectedTextItemIndex = 0;
                NotifyOfPropertyChange(() => SelectedTextItemIndex);
            }
        }

        #endregion

        public Visibility ArrowAndRollWidthVisibility
        {
            get { return _arrowAndRollWidthVisibility; }
            set
            {
                _arrowAndRollWidthVisibility = value;
                NotifyOfPropertyChange(() => ArrowAndRollWidthVisibility);
            }
        }

        private Visibility _arrowAndRollWidthVisibility;

        public string HelpContextKey
        {
            get
            {
                return "SingleSelectSettings";
            }
        }

        /// <summary>
        /// Derived from the model: hidden for the PageSelect and PickUpWindow sources. The data
        /// source handler raises the change notification.
        /// </summary>
        public bool IsNotifyAddressVisiblity
        {
            get { return !(Model.CurrentDataSourceRootType == DataSourceRootType.PageSelect
                || Model.CurrentDataSourceRootType == DataSourceRootType.PickUpWindow); }
            set
            {
                if (value == _isNotifyAddressVisiblity) return;
                _isNotifyAddressVisiblity = value;
                NotifyOfPropertyChange(() => IsNotifyAddressVisiblity);
            }
        }
        /// <summary>
        /// Shown for every source except PageSelect, UserName and PickUpWindow. UserName also
        /// switches the error notice off in the data source handler.
        /// </summary>
        public bool IsShowErrorVisibility
        {
            get
            {
                return (Model.CurrentDataSourceRootType != DataSourceRootType.PageSelect 
                        && Model.CurrentDataSourceRootType != DataSourceRootType.UserName
                        && Model.CurrentDataSourceRootType != DataSourceRootType.PickUpWindow);
            }
            set
            {
                if (value == _isShowErrorVisibility) return;
                _isShowErrorVisibility = value;
                NotifyOfPropertyChange(() => IsShowErrorVisibility);
            }
        }
        private bool _isNotifyAddressVisiblity;
        private bool _isShowErrorVisibility;
    }
}
