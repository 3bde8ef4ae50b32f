/*
 * Backs the PLC control property dialog by wrapping a PLCControlInfo model and exposing the panel
 * visibilities, radio-button flags and lookup lists that the view binds to. The constructor fills
 * those lists from project-wide collections (window names, printers, USB count, HMI configs) and
 * picks a fallback printer. While the view is open, handlers on the model, its children and its
 * four trigger-condition objects do several things: they reset conditions, retype the trigger
 * address, recompute ShowTriggerAddress and refresh CanOK. OnViewOpened and OnViewClosed attach
 * and detach these handlers as one set. Locate routes a locating request into the condition dialog
 * for one trigger condition entry, and two command methods each create a basic window and select
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using Csla.Core;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.HMIWizard.Configurations;
using System.Windows;
using FenviDor.HMI.Window;
using FenviDor.HMI.DataSource;
using FenviDor.Hmi.Window;
using ICSharpCode.Core;
using HMIWindowNameCollection = FenviDor.Components.DataSource.HMIWindowsNameCollection;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI
{
    /// <summary>
    /// Dialog screen whose Model is the PLCControlInfo being edited. Almost every property reads or
    /// writes through Model, so Model must be set, as the constructor does first, before any
    /// binding reads them.
    /// </summary>
    public class PLCControlPropertyViewModel : DialogScreenBase<PLCControlInfo>
    {
        #region Field

        private PLCControlPropertyView _view;

        #endregion

        #region Properties

        /// <summary>
        /// Each Show* property maps one enum value to a panel: Visible when the model matches,
        /// Hidden otherwise, so hidden panels still keep their layout space. They are computed on
        /// every read and raise no change events themselves; their setters' callers must notify
        /// them.
        /// </summary>
        public Visibility ShowSwitchBasicWindow
        {
            get
            {
                if (Model.ControlType == PLCControlType.SwitchBasicWindow)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }
        
        public Visibility ShowReportCurWindowID
        {
            get
            {
                if (Model.ControlType == PLCControlType.ReportCurWindowID)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }
        
        public Visibility ShowBGLightControl
        {
            get
            {
                if (Model.ControlType == PLCControlType.BGLightControl)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        public Visibility ShowProcessMacro
        {
            get
            {
                if (Model.ControlType == PLCControlType.ProcessMacro)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        public Visibility ShowSoundControl
        {
            get
            {
                if (Model.ControlType == PLCControlType.SoundControl)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        public Visibility ShowPrintScreen
        {
            get
            {
                if (Model.ControlType == PLCControlType.PrintScreen)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }
        
        /// <summary>
        /// Stored rather than computed visibility of the trigger address input. It must be
        /// recomputed through GetTriggerAddressVisibility and notified whenever the control type or
        /// a trigger condition changes.
        /// </summary>
        public Visibility ShowTriggerAddress { get; set; }

        /// <summary>
        /// The Is* booleans back groups of radio buttons. A setter writes the model only when given
        /// true, so the false sent to the previously checked button is ignored. For example,
        /// checking Off sets BGLightDisplay.Off, and the unchecking of On does nothing.
        /// </summary>
        public bool IsBgLightOn
        {
            get { return Model.BGLightDisplayType == BGLightDisplay.On; }
            set
            {
                if (value)
                    Model.BGLightDisplayType = BGLightDisplay.On;
            }
        }

        public bool IsBgLightOff
        {
            get { return Model.BGLightDisplayType == BGLightDisplay.Off; }
            set
            {
                if (value)
                    Model.BGLightDisplayType = BGLightDisplay.Off;
            }
        }

        public bool IsBgLightMinBrightness
        {
            get { return Model.BGLightDisplayType == BGLightDisplay.MinBrightness; }
            set
            {
                if (value)
                    Model.BGLightDisplayType = BGLightDisplay.MinBrightness;
            }
        }

        public bool IsUseBuzzer
        {
            get { return Model.SelectedAudioType == AudioType.Buzzer; }
            set
            {
                if (value)
                    Model.SelectedAudioType = AudioType.Buzzer;
            }
        }

        public bool IsUseSelectAudio
        {
            get { return Model.SelectedAudioType == AudioType.SelectAudio; }
            set
            {
                if (value)
                    Model.SelectedAudioType = AudioType.SelectAudio;
            }
        }

        public bool IsPrintCurrentPage
        {
            get { return Model.SelectedPrintPageType == PrintPageType.CurrentPage; }
            set
            {
                if (value)
                    Model.SelectedPrintPageType = PrintPageType.CurrentPage;
            }
        }

        public bool IsPrintChangePage
        {
            get { return Model.SelectedPrintPageType == PrintPageType.ChangePage; }
            set
            {
               if (value)
                    Model.SelectedPrintPageType = PrintPageType.ChangePage;
            }
        }

        public bool IsPrintHorizontal
        {
            get { return Model.SelectedPrintDirection == PrintDirection.Horizontal; }
            set
            {
                if (value)
                    Model.SelectedPrintDirection = PrintDirection.Horizontal;
            }
        }

        public bool IsPrintVertical
        {
            get { return Model.SelectedPrintDirection == PrintDirection.Vertical; }
            set
            {
                if (value)
                    Model.SelectedPrintDirection = PrintDirection.Vertical;
            }
        }

        /// <summary>
        /// Bound selector for the control type. After writing the model it re-notifies all six
        /// panel visibilities, since none of them raise change events on their own.
        /// </summary>
        public PLCControlType CurrentControlType
        {
            get { return Model.ControlType; }
            set
            {
                Model.ControlType = value;
                NotifyOfPropertyChange(() => ShowSwitchBasicWindow);
                NotifyOfPropertyChange(() => ShowReportCurWindowID);
                NotifyOfPropertyChange(() => ShowBGLightControl);
                NotifyOfPropertyChange(() => ShowProcessMacro);
                NotifyOfPropertyChange(() => ShowSoundControl);
                NotifyOfPropertyChange(() => ShowPrintScreen);
            }
        }

        /// <summary>
        /// Name/value pairs for every PLCControlType, fetched once in the constructor.
        /// </summary>
        public IEnumerable<NameValueListBase<PLCControlType, string>.NameValuePair> PLCControlTypeList { get; private set; }

        private IList<KeyValuePair<float, string>> _zoomOutTimesList;
        /// <summary>
        /// Lazily built list of 50 zoom factors from 0.1 to 5.0 in steps of 0.1. For example, i =
        /// 15 gives the key 15 * 0.1f and the label "1.5". Keys are float products, so the F1 label
        /// is the rounded display form of each key.
        /// </summary>
        public IList<KeyValuePair<float, string>> ZoomOutTimesList
        {
            get
            {
                if (_zoomOutTimesList == null)
                {
                    _zoomOutTimesList = new List<KeyValuePair<float, string>>();

                    for (int i = 1; i <= 50; i++)
                    {
                        float times = i * 0.1f;
                        _zoomOutTimesList.Add(new KeyValuePair<float, string>(times, times.ToString("F1")));
                    }
                }
                return _zoomOutTimesList;
            }
        }

        public EnumNameValueList<PrintWindowSource> PrintWindowSourceList { get; private set; }

        /// <summary>
        /// Writes the print window source and re-notifies the two panels whose visibility depends
        /// on it.
        /// </summary>
        public PrintWindowSource CurrentPrintWindowSource
        {
            get { return Model.SelectedPrintWindowSource; }
            set
            {
                Model.SelectedPrintWindowSource = value;
                NotifyOfPropertyChange(() => ShowAppointWindow);
                NotifyOfPropertyChange(() => ShowControlByRegister);
            }
        }

        public Visibility ShowAppointWindow
        {
            get
            {
                if (Model.SelectedPrintWindowSource == PrintWindowSource.AppointWindow)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        public Visibility ShowControlByRegister
        {
            get
            {
                if (Model.SelectedPrintWindowSource == PrintWindowSource.ControlByRegister)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Basic window names offered for EffectiveWindowsId. CreateBasicWindow replaces the whole
        /// collection rather than editing it, which is why it notifies on the property itself.
        /// </summary>
        public HMIWindowNameCollection BasicWins { get; set; }

        /// <summary>
        /// Printer ID to name map, built from PrinterConfigCollection in the constructor.
        /// </summary>
        public Dictionary<int, string> Printers { get; private set; }

        /// <summary>
        /// Enables OK from the model's validation state. It has no change event of its own, so the
        /// model and child handlers below notify it after edits.
        /// </summary>
        public bool CanOK
        {
            get { return Model.IsValid; }
        }

        #region WindowCapture
        private ObservableDictionary<SwitchExtendedMemoryType, string> _extendedMemoryTypeCollection;
        public ObservableDictionary<SwitchExtendedMemoryType, string> ExtendedMemoryTypeCollection
        {
            get
            {
                return _extendedMemoryTypeCollection;
            }
            set
            {
                // Reference equality guard: assigning the same instance raises no notification.
                if (value == _extendedMemoryTypeCollection)
                    return;

                _extendedMemoryTypeCollection = value;
                NotifyOfPropertyChange(() => ExtendedMemoryTypeCollection);
            }
        }
        
        private ObservableDictionary<TriggerMode, string> _triggerModeCollection;
        public ObservableDictionary<TriggerMode, string> TriggerModeCollection
        {
            get
            {
                return _triggerModeCollection;
            }
            set
            {
                if (value == _triggerModeCollection)
                    return;

                _triggerModeCollection = value;
                NotifyOfPropertyChange(() => TriggerModeCollection);
            }
        }
        /// <summary>
        /// Basic windows by number for the capture screen settings; refetched by
        /// CaptureScreenCreateBasicWindow.
        /// </summary>
        public WindowsNumberCollection WindowsCollection { get; set; }
        #endregion
        #endregion

        #region Ctor

        /// <summary>
        /// Fills every lookup list before the view binds. Model is assigned first because both the
        /// printer fallback and the initial ShowTriggerAddress read it.
        /// </summary>
        public PLCControlPropertyViewModel(PLCControlInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.PLCControlPropertyTitle}");
            Model = info;

            PLCControlTypeList = EnumNameValueList<PLCControlType>.Fetch();

            BasicWins = HMIWindowNameCollection.Fetch();
            // The Guid.Empty entry is taken out of the fetched list. CreateBasicWindow repeats
            // this after each refetch, so the list has the same shape either way.
            BasicWins.RemoveItem(Guid.Empty);

            PrintWindowSourceList = EnumNameValueList<PrintWindowSource>.Fetch();

            PrinterConfigCollection items = PrinterConfigCollection.Instance;
            // ToDictionary throws if two printers share an ID, so the printer configs must have
            // unique IDs.
            Dictionary<int, string> printers = items.ToDictionary(printer => printer.ID, printer => printer.Name);
            Printers = printers;

            // A stored printer ID not in the current map falls back to the first configured
            // printer. For example, a stored ID 7 with printers {1, 2} becomes 1.
            if (!printers.ContainsKey(Model.PrinterID))
            {
                Model.PrinterID = items[0].ID;
            }

            // Initial value only; later updates come from the model and trigger condition handlers
            // once the view is open.
            ShowTriggerAddress = GetTriggerAddressVisibility();

            InitSwitchExtendedMemoryTypeCollection();
            WindowsCollection = WindowsNumberCollection.Fetch(WindowType.Basic);
            InitTriggerModeCollection();
        }

        /// <summary>
        /// Adds the three trigger modes with fixed display labels. It is called once from the
        /// constructor, so the collection ends up holding exactly these three entries.
        /// </summary>
        private void InitTriggerModeCollection()
        {
            if (TriggerModeCollection == null)
            {
                TriggerModeCollection = new ObservableDictionary<TriggerMode, string>();
            }

            TriggerModeCollection.Add(TriggerMode.OnToOff, "ON -> OFF");
            TriggerModeCollection.Add(TriggerMode.OffToOn, "OFF -> ON");
            TriggerModeCollection.Add(TriggerMode.OnOff, "ON <-> OFF");
        }

        /// <summary>
        /// Offers extended memory targets from the hardware. A USB count of 1 adds USB1, a count of
        /// 2 adds USB1 and USB2, and any other count adds no USB entry.
        /// </summary>
        private void InitSwitchExtendedMemoryTypeCollection()
        {
            int usbCount = VideoSource.USBCount;

            if (ExtendedMemoryTypeCollection == null)
            {
                ExtendedMemoryTypeCollection = new ObservableDictionary<SwitchExtendedMemoryType, string>();
            }

            switch (usbCount)
            {
                case 1:
                    ExtendedMemoryTypeCollection.Add(SwitchExtendedMemoryType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}"));
                    break;
                case 2:
                    ExtendedMemoryTypeCollection.Add(SwitchExtendedMemoryType.USB1, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}"));
                    ExtendedMemoryTypeCollection.Add(SwitchExtendedMemoryType.USB2, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}"));
                    break;
            }

            // SD is added for an HMI config whose ID equals the current project's HMI ID and that
            // reports an SD card. FsProjectService.CurrentProject is read for every config, so it
            // must be set here.
            foreach (HMIConfig config in HMIConfigCollection.Instance)
            {
                if (config.ID == FsProjectService.CurrentProject.HMIInfo.ID && config.HasSDCard)
                {
                    ExtendedMemoryTypeCollection.Add(SwitchExtendedMemoryType.SD, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}"));
                }
            }
        }

        #endregion

        #region Overrides of ScreenBase

        /// <summary>
        /// Handlers are attached only while the view is open and are removed as the same set in
        /// OnViewClosed. As a result, the model does not reference this view model after the dialog
        /// closes. All four trigger conditions share one handler.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += PLCControlPropertyViewModel_PropertyChanged;
            Model.ChildChanged += Model_ChildChanged;
            Model.BGLightControlTriggerCondition.PropertyChanged += TriggerCondition_PropertyChanged;
            Model.PrintScreenTriggerCondition.PropertyChanged += TriggerCondition_PropertyChanged;
            Model.ProcessMacroTriggerCondition.PropertyChanged += TriggerCondition_PropertyChanged;
            Model.SoundControlTriggerCondition.PropertyChanged += TriggerCondition_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= PLCControlPropertyViewModel_PropertyChanged;
            Model.ChildChanged -= Model_ChildChanged;
            Model.BGLightControlTriggerCondition.PropertyChanged -= TriggerCondition_PropertyChanged;
            Model.PrintScreenTriggerCondition.PropertyChanged -= TriggerCondition_PropertyChanged;
            Model.ProcessMacroTriggerCondition.PropertyChanged -= TriggerCondition_PropertyChanged;
            Model.SoundControlTriggerCondition.PropertyChanged -= TriggerCondition_PropertyChanged;
        }

        /// <summary>
        /// On a control type change, the BGLight, ProcessMacro and SoundControl conditions are
        /// reset to Indifferent and the trigger address is retyped for the new type. The
        /// PrintScreen condition is left as it is. Any model property change then recomputes
        /// ShowTriggerAddress and refreshes CanOK.
        /// </summary>
        void PLCControlPropertyViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PLCControlInfo.ControlTypeProperty.Name)
            {
                Model.BGLightControlTriggerCondition.Condition = PLCTriggerConditionType.Indifferent;
                Model.ProcessMacroTriggerCondition.Condition = PLCTriggerConditionType.Indifferent;
                Model.SoundControlTriggerCondition.Condition = PLCTriggerConditionType.Indifferent;
                SetTriggerAddressDataType();
            }

            //解决窗口信息为空的问题；
            if (e.PropertyName == PLCControlInfo.IsValidOnOpenWindowProperty.Name)
            {
                // When the window validity option is on and EffectiveWindowsId is not among
                // BasicWins, the first listed window is selected. With an empty list the id is
                // left unchanged.
                if (this.Model.IsValidOnOpenWindow && BasicWins.Count > 0 && BasicWins.ContainsKey(Model.EffectiveWindowsId)==false)
                    Model.EffectiveWindowsId = BasicWins[0].Key;
            }

            ShowTriggerAddress = GetTriggerAddressVisibility();
            NotifyOfPropertyChange(() => ShowTriggerAddress);
            NotifyOfPropertyChange(()=>CanOK);
        }

        /// <summary>
        /// Edits inside child objects rerun the model's rules, so CanOK reflects them.
        /// </summary>
        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            Model.CheckRules();
            NotifyOfPropertyChange(()=>CanOK);
        }

        /// <summary>
        /// Only a change to the Condition property retypes the trigger address. Visibility is
        /// recomputed on any condition property change, but it is notified only when the value
        /// actually differs.
        /// </summary>
        private void TriggerCondition_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == PLCTriggerConditionInfo.ConditionProperty.Name)
                SetTriggerAddressDataType();

            var oldVisibility = ShowTriggerAddress;
            ShowTriggerAddress = GetTriggerAddressVisibility();
            if (oldVisibility != ShowTriggerAddress)
                NotifyOfPropertyChange(() => ShowTriggerAddress);
        }

        /// <summary>
        /// Decides whether the trigger address input is shown. For the four types that have a
        /// trigger condition, it depends on that condition. CaptureScreen hides it, while
        /// ReportCurWindowID, SwitchBasicWindow, DateTimeCorrection and any other type show it. For
        /// example, SoundControl whose condition is Condition gives Hidden.
        /// </summary>
        private Visibility GetTriggerAddressVisibility()
        {
            switch (Model.ControlType)
            {
                case PLCControlType.BGLightControl:
                    return getAddressTypeByTriggerCondition(Model.BGLightControlTriggerCondition);
                case PLCControlType.PrintScreen:
                    return getAddressTypeByTriggerCondition(Model.PrintScreenTriggerCondition);
                case PLCControlType.ProcessMacro:
                    return getAddressTypeByTriggerCondition(Model.ProcessMacroTriggerCondition);
                case PLCControlType.ReportCurWindowID:
                    return Visibility.Visible;
                case PLCControlType.SoundControl:
                    return getAddressTypeByTriggerCondition(Model.SoundControlTriggerCondition);
                case PLCControlType.SwitchBasicWindow:
                    return Visibility.Visible;
                case PLCControlType.DateTimeCorrection:
                    return Visibility.Visible;
                case PLCControlType.CaptureScreen:
                    return Visibility.Hidden;
                default:
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Hidden only for PLCTriggerConditionType.Condition; Indifferent or any other value shows
        /// the address.
        /// </summary>
        private Visibility getAddressTypeByTriggerCondition(PLCTriggerConditionInfo conditionInfo)
        {
            if (conditionInfo.Condition == PLCTriggerConditionType.Condition)
                return Visibility.Hidden;

            return Visibility.Visible;
        }

        /// <summary>
        /// Resets the trigger address to a plain, non-label bit address first, so a previous Word
        /// type or label setting never carries over. BGLightControl, ProcessMacro and SoundControl
        /// become Word when their condition is Indifferent, and DateTimeCorrection is always Word.
        /// Every other case stays Bit; for example, ProcessMacro gives Word with Indifferent and
        /// Bit with Condition.
        /// </summary>
        private void SetTriggerAddressDataType()
        {
            Model.TriggerAddress.AddressType = AddressType.Bit;
            Model.TriggerAddress.IsLabelAddress = false;
            switch (Model.ControlType)
            {
                case PLCControlType.BGLightControl:
                    if (Model.BGLightControlTriggerCondition.Condition == PLCTriggerConditionType.Indifferent)
                        Model.TriggerAddress.AddressType = AddressType.Word;
                    break;
                case PLCControlType.PrintScreen:
                    if (Model.PrintScreenTriggerCondition.Condition == PLCTriggerConditionType.Indifferent)
                        Model.TriggerAddress.AddressType = AddressType.Bit;
                    break;
                case PLCControlType.ProcessMacro:
                    if (Model.ProcessMacroTriggerCondition.Condition == PLCTriggerConditionType.Indifferent)
                        Model.TriggerAddress.AddressType = AddressType.Word;
                    break;
                case PLCControlType.SoundControl:
                    if (Model.SoundControlTriggerCondition.Condition == PLCTriggerConditionType.Indifferent)
                        Model.TriggerAddress.AddressType = AddressType.Word;
                    break;
                case PLCControlType.DateTimeCorrection:
                    Model.TriggerAddress.AddressType = AddressType.Word;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns _view when it holds a view, otherwise a new PLCControlPropertyView.
        /// </summary>
        protected override object CreateView()
        {
            return _view ?? new PLCControlPropertyView();
        }

        /// <summary>
        /// The view's Parent must be a Window, because the cast result is used directly to make the
        /// dialog fixed-size and keep it out of the taskbar.
        /// </summary>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            var window = (view as PLCControlPropertyView).Parent as System.Windows.Window;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        /// <summary>
        /// Resolves a locating request that points into one trigger condition list. The first
        /// Dequeue removes the peeked identity frame and a second identity frame follows; then an
        /// index frame selects the entry in ConditionControls, which must be in range. A condition
        /// dialog for that entry is shown asynchronously on the message loop, and the remaining
        /// frames are passed to its Locate. Any other frame, including one for the PrintScreen
        /// condition, goes to the base class.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var temp = locatingContext.Peek<IdentityLocationFrame>();
            if (temp == PLCControlConfigLocationTable.BGLightControlTriggerCondition)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                locatingContext.Dequeue<IdentityLocationFrame>();
                var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                var condition = Model.BGLightControlTriggerCondition.ConditionControls[index];
                var viewModel = new GraphicsConditionSettingViewModel(condition);
                MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(viewModel));
                return viewModel.Locate(locatingContext, token, errorCallback);
            }
            else if (temp == PLCControlConfigLocationTable.ProcessMacroTriggerCondition)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                locatingContext.Dequeue<IdentityLocationFrame>();
                var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                var condition = Model.ProcessMacroTriggerCondition.ConditionControls[index];
                var viewModel = new GraphicsConditionSettingViewModel(condition);
                MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(viewModel));
                return viewModel.Locate(locatingContext, token, errorCallback);
            }
            else if (temp == PLCControlConfigLocationTable.SoundControlTriggerCondition)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                locatingContext.Dequeue<IdentityLocationFrame>();
                var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                var condition = Model.SoundControlTriggerCondition.ConditionControls[index];
                var viewModel = new GraphicsConditionSettingViewModel(condition);
                MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(viewModel));
                return viewModel.Locate(locatingContext, token, errorCallback);
            }
            return base.Locate(locatingContext, token, errorCallback);
        }
        #region 创建基本窗体
        //创建基本窗体
        public void CreateBasicWindow()
        {
            // Creates a basic window through the current project's window service. With no current
            // project, the null-conditional chain yields Guid.Empty and nothing changes. On
            // success, the name list is refetched, the Guid.Empty entry is dropped as in the
            // constructor, and the new window is selected as EffectiveWindowsId.
            Guid newwin = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow()??Guid.Empty;
            if (newwin != Guid.Empty)
            {
                BasicWins = HMIWindowNameCollection.Fetch();
                BasicWins.RemoveItem(Guid.Empty);
                this.NotifyOfPropertyChange(() => this.BasicWins);
                Model.EffectiveWindowsId = newwin;
                NotifyOfPropertyChange(() => this.Model.EffectiveWindowsId);
            }
        }

        //创建基本窗体
        public void CaptureScreenCreateBasicWindow()
        {
            // Same creation path as CreateBasicWindow, but it refreshes WindowsCollection and
            // selects the new window as Model.WindowId for screen capture.
            Guid newwin = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow()??Guid.Empty;
            if (newwin != Guid.Empty)
            {
                WindowsCollection = WindowsNumberCollection.Fetch(WindowType.Basic);
                this.NotifyOfPropertyChange(() => this.WindowsCollection);
                Model.WindowId = newwin;
                NotifyOfPropertyChange(() => this.Model.WindowId);
            }
        }
        #endregion




        #endregion
    }
}
