/*
 * Hosts a WPF templated control for editing one HMI AddressInfo: its device, register, main and
 * sub address, data type, address label, device tag and variable (struct) tag. Setting Address
 * first runs OnAddressChanged, which sets the template root's DataContext, moves a weak
 * AddressType listener to the new value and rebuilds AddressLabels. OnPropertyChanged then ensures
 * the template is applied, records the local device and its "RW" register, pushes DataTypeCase,
 * loads Devices and binds the data-type combo boxes. Click, key and selection handlers on the
 * template parts write back into Address, often through modal dialogs. SelectedTag, IsArrayTag,
 * the index grid and IndexPositionList are shared state that the tag handlers, RefreshTagInfo and
 * RefreshIndexPositionList keep in step, and Locate maps locating frames onto the template parts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Csla.Core;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi;
using FenviDor.Hmi.DeviceTag;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using System.Threading;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using FenviDor.Hmi.Address;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Address;
using AddressType = FenviDor.Hmi.Address.AddressType;
using IoC = Torvoto.Infrastructure.IoC;
using System.Collections.ObjectModel;

namespace FenviDor.HMI.Controls
{
    // The template parts listed here are looked up by name in OnApplyTemplate; a part whose name
    // or type does not match is left null in its field.
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_PopupAddressLabel", Type = typeof(Button))]
    [TemplatePart(Name = "PART_PopupSysReg", Type = typeof(Button))]
    [TemplatePart(Name = "PART_DataType", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_TagDataType", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_StationReference", Type = typeof(SmartAddressSelector))]
    [TemplatePart(Name = "PART_AddressReference", Type = typeof(SmartAddressSelector))]
    [TemplatePart(Name = "PART_AddressLabel", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Device", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_FormulaRegister", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_MainAddress", Type = typeof(AddressBox))]
    [TemplatePart(Name = "PART_SubAddress", Type = typeof(AddressBox))]
    [TemplatePart(Name = "PART_TagButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_TagButton_w", Type = typeof(Button))]
    [TemplatePart(Name = "PART_StructTagButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_StructTagButton_w", Type = typeof(Button))]
    [TemplatePart(Name = "PART_SubAddressIndex", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_NewSubAddressIndex", Type = typeof(SmartAddressSelector))]
    [TemplatePart(Name = "PART_TagTextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_TagTextBox_w", Type = typeof(TextBox))]
    [TemplatePart(Name = "IndexGrid", Type = typeof(Grid))]
    public class AddressSelector : Control, IWeakEventListener, ILocator
    {
        #region Fields
        private Grid _root;
        private Button _popupAddressLabel;
        private Button _popupSysReg;
        private ComboBox _dataType;
        private ComboBox _tagDataType;
        private SmartAddressSelector _addressRef;
        private SmartAddressSelector _addressStation;
        private ComboBox _addressLabelComboBox;
        private ComboBox _deviceComboBox;
        private ComboBox _formulaRegisterComboBox;
        private AddressBox _mainAddressBox;
        private AddressBox _subAddressBox;
        private Button _tagButton;
        private Button _tagButton_w;
        private Button _variableTagButton;
        private Button _variableTagButton_w;
        private NumericUpDown _subAddressIndex;
        private SmartAddressSelector _newSubAddressIndex;
        private TextBox _tagTextBox;
        private TextBox _tagTextBox_w;
        private AutoCompleteBox _autoCompleteBox;
        private AutoCompleteBox _autoCompleteBox_w;
        private Grid _indexGrid;
        // Raised by GotFocus and cleared by the next GotMouseCapture, so only the first capture
        // after focus scrolls the tag text; later captures are marked handled.
        private bool isGotMouseCapture;
        private bool isGotMouseCapture_w;
        /// <summary>
        /// 当前窗体若有多个AutoCompleteBox时必然发生串扰
        /// </summary>
        private bool _isAutoCompleteBox_wEvent;
        // Set by PreviewKeyDown and cleared by Populating, so a drop-down population caused by
        // typing does not scroll the text, while one caused otherwise does.
        private bool _isAutoCompleteBoxEvent;
        // Output slot of GetChildObject, which returns nothing and stores its last match here; it
        // keeps its old value when no match is found.
        private DependencyObject _obj;
        // Id of the local device, taken from Address.LocalDeviceInfo or the device manager each
        // time a non-null Address is set; the system-register and address-label handlers compare
        // against it.
        private Guid _localDeviceId;
        // Id of the local device's register named "RW"; an Output address on the local device with
        // this register opens the LocalFormula label selector.
        private uint _registerId_RW;
        #endregion

        #region Members

        // Runs once per type, before any instance, so every selector shares the same default style
        // and the same ten data-type lists.
        static AddressSelector()
        {
            // Makes WPF look up the theme style keyed by AddressSelector instead of inheriting
            // Control's style, which is where the PART_ template comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AddressSelector), new FrameworkPropertyMetadata(typeof(AddressSelector)));

            // Index N of these fields matches one DataTypeCase: 0 Digital, 1 AnalogInput, 2
            // Fomula, 3 String, 4 InDegression, 5 OutDegression, 6 AnalogOutput, 7 MacroSelection,
            // 8 MacroCondition, 9 Hand; OnDataTypeCaseChanged picks from them by that mapping.
            DataTypeCollection0 = DataTypeCollection.Fetch(DataTypeCase.Digital);
            DataTypeCollection1 = DataTypeCollection.Fetch(DataTypeCase.AnalogInput);
            DataTypeCollection2 = DataTypeCollection.Fetch(DataTypeCase.Fomula);
            DataTypeCollection3 = DataTypeCollection.Fetch(DataTypeCase.String);
            DataTypeCollection4 = DataTypeCollection.Fetch(DataTypeCase.InDegression);
            DataTypeCollection5 = DataTypeCollection.Fetch(DataTypeCase.OutDegression);
            DataTypeCollection6 = DataTypeCollection.Fetch(DataTypeCase.AnalogOutput);
            DataTypeCollection7 = DataTypeCollection.Fetch(DataTypeCase.MacroSelection);
            DataTypeCollection8 = DataTypeCollection.Fetch(DataTypeCase.MacroCondition);
            DataTypeCollection9 = DataTypeCollection.Fetch(DataTypeCase.Hand);
        }

        // Speeds is filled only at run time; in the designer it stays null so no collection is
        // fetched there.
        public AddressSelector()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
                Speeds = SpeedCollection.Fetch();
        }

        #endregion

        #region Dependency Properties

        // Read-only to callers; OnApplyTemplate fills it with the Constant and Variable NumberType
        // entries for the new sub-address index selector.
        public static readonly DependencyPropertyKey NewSubAddressIndexTypesProperty =
            DependencyProperty.RegisterReadOnly(
                "NewSubAddressIndexTypes",
                typeof(ObservableDictionary<NumberType, string>),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public ObservableDictionary<NumberType, string> NewSubAddressIndexTypes
        {
            get { return (ObservableDictionary<NumberType, string>)GetValue(NewSubAddressIndexTypesProperty.DependencyProperty); }
            private set { SetValue(NewSubAddressIndexTypesProperty, value); }
        }

        // Changing this property triggers OnAddressChanged through the metadata callback and,
        // after it, the Address branch of OnPropertyChanged.
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(
                "Address",
                typeof(AddressInfo),
                typeof(AddressSelector),
                new UIPropertyMetadata(null, OnAddressChanged));

        public AddressInfo Address
        {
            get { return (AddressInfo)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        private static void OnAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AddressSelector).OnAddressChanged(e.OldValue as AddressInfo, e.NewValue as AddressInfo);
        }

        // Template and listener bookkeeping for a new Address; the heavier setup (devices, data
        // types) follows in OnPropertyChanged.
        private void OnAddressChanged(AddressInfo oldValue, AddressInfo newValue)
        {
            // Before the template is applied _root is null, so the DataContext is set later by
            // OnApplyTemplate instead; CheckRules runs only here, against a template that exists.
            if (_root != null)
            {
                _root.DataContext = newValue;
                if (newValue != null)
                    newValue.CheckRules();
            }

            // The listener watches only AddressType, so the label list is rebuilt when the type
            // changes; removing it from the old value stops stale notifications from an address no
            // longer shown.
            if (oldValue != null)
                PropertyChangedEventManager.RemoveListener(oldValue, this, AddressInfo.AddressTypeProperty.Name);

            if (newValue != null)
                PropertyChangedEventManager.AddListener(newValue, this, AddressInfo.AddressTypeProperty.Name);

            // Runs for a null new value too, which sets AddressLabels to null.
            RefreshAddressLabels();
        }

        // The default is Digital, so assigning Digital to a fresh selector raises no change
        // callback; BindDataType covers that case separately.
        public static readonly DependencyProperty DataTypeCaseProperty =
            DependencyProperty.Register(
                "DataTypeCase",
                typeof(DataTypeCase),
                typeof(AddressSelector),
                new UIPropertyMetadata(DataTypeCase.Digital, OnDataTypeCaseChanged));

        public DataTypeCase DataTypeCase
        {
            get { return (DataTypeCase)GetValue(DataTypeCaseProperty); }
            set { SetValue(DataTypeCaseProperty, value); }
        }

        // Rebinds both data-type combo boxes to the list for the new case and then forces
        // Address.DataType into a value that list allows.
        private static void OnDataTypeCaseChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AddressSelector _this = sender as AddressSelector;
            // Does nothing before the template is applied; OnPropertyChanged calls ApplyTemplate
            // before it writes DataTypeCase, so the parts exist when this runs from there.
            if (_this._root == null)
                return;

            DataTypeCase dataTypeCase = (DataTypeCase)e.NewValue;
            // Each case binds both combo boxes to the same cached list, so the address and tag
            // views always offer identical choices.
            switch (dataTypeCase)
            {
                case DataTypeCase.AnalogInput:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection1 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection1 });
                    break;
                case DataTypeCase.Fomula:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection2 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection2 });
                    break;
                case DataTypeCase.String:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection3 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection3 });
                    break;
                case DataTypeCase.InDegression:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection4 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection4 });
                    break;
                case DataTypeCase.OutDegression:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection5 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection5 });
                    break;
                case DataTypeCase.AnalogOutput:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection6 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection6 });
                    break;
                case DataTypeCase.MacroSelection:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection7 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection7 });
                    break;
                case DataTypeCase.MacroCondition:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection8 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection8 });
                    break;
                case DataTypeCase.Hand:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection9 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection9 });
                    break;
                case DataTypeCase.Digital:
                    _this._dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection0 });
                    _this._tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection0 });
                    break;
            }

            // The lists are shown by their Value text and select by Key, and the selected key is
            // bound two-way to AddressInfo.DataType through the DataContext set on _root.
            _this._dataType.DisplayMemberPath = "Value";
            _this._dataType.SelectedValuePath = "Key";
            _this._dataType.SetBinding(Selector.SelectedValueProperty, new Binding(AddressInfo.DataTypeProperty.Name) { Mode = BindingMode.TwoWay });
            _this._tagDataType.DisplayMemberPath = "Value";
            _this._tagDataType.SelectedValuePath = "Key";
            _this._tagDataType.SetBinding(Selector.SelectedValueProperty, new Binding(AddressInfo.DataTypeProperty.Name) { Mode = BindingMode.TwoWay });

            // Takes the address from the root's DataContext, which OnAddressChanged keeps equal to
            // Address.
            var addressInfo = _this._root.DataContext as AddressInfo;
            bool enabled = addressInfo.DataTypeIsEnabled;
            // DataTypeIsEnabled is raised while DataType may be rewritten below and put back to
            // its earlier value at the end.
            if (!enabled) addressInfo.DataTypeIsEnabled = true;
            // Only Digital, AnalogInput, Fomula, String, OutDegression and Hand coerce the type;
            // InDegression, AnalogOutput, MacroSelection and MacroCondition keep whatever DataType
            // the address had.
            if (dataTypeCase == DataTypeCase.Digital && addressInfo.DataType == Hmi.DataType.Macro)
            {
                addressInfo.DataType = Hmi.DataType.Bool;
            }
            else if (dataTypeCase == DataTypeCase.AnalogInput && addressInfo.DataType != Hmi.DataType.Bool
                && addressInfo.DataType != Hmi.DataType.Double && addressInfo.DataType != Hmi.DataType.Float
                && addressInfo.DataType != Hmi.DataType.Int && addressInfo.DataType != Hmi.DataType.Word)
            {
                // For AnalogInput only Bool, Double, Float, Int and Word survive; for example an
                // address holding String falls back to Bool.
                addressInfo.DataType = Hmi.DataType.Bool;
            }
            else if (dataTypeCase == DataTypeCase.Fomula && addressInfo.DataType != Hmi.DataType.Bool && addressInfo.DataType != Hmi.DataType.Double)
            {
                // Fomula allows only Bool and Double; an Int address becomes Bool.
                addressInfo.DataType = Hmi.DataType.Bool;
            }
            else if (dataTypeCase == DataTypeCase.String && addressInfo.DataType != Hmi.DataType.String && addressInfo.DataType != Hmi.DataType.Hex)
            {
                // String is the one case whose fallback is String rather than Bool, so a Bool
                // address switched to the String case becomes String, while Hex is kept.
                addressInfo.DataType = Hmi.DataType.String;
            }
            else if (dataTypeCase == DataTypeCase.OutDegression && addressInfo.DataType != Hmi.DataType.Bool
                && addressInfo.DataType != Hmi.DataType.String && addressInfo.DataType != Hmi.DataType.Double
                && addressInfo.DataType != Hmi.DataType.Hex && addressInfo.DataType != Hmi.DataType.Float
                && addressInfo.DataType != Hmi.DataType.Int && addressInfo.DataType != Hmi.DataType.Word && addressInfo.DataType != Hmi.DataType.DWord)
            {
                // OutDegression accepts Bool, String, Double, Hex, Float, Int, Word and DWord;
                // anything else, such as UInt, becomes Bool.
                addressInfo.DataType = Hmi.DataType.Bool;
            }
            else if (dataTypeCase == DataTypeCase.Hand && addressInfo.DataType != Hmi.DataType.Bool
                && addressInfo.DataType != Hmi.DataType.String && addressInfo.DataType != Hmi.DataType.Double
                && addressInfo.DataType != Hmi.DataType.Hex && addressInfo.DataType != Hmi.DataType.Float
                && addressInfo.DataType != Hmi.DataType.Int
                && addressInfo.DataType != Hmi.DataType.UInt
                && addressInfo.DataType != Hmi.DataType.UShort)
            {
                // Hand accepts Bool, String, Double, Hex, Float, Int, UInt and UShort; Word or
                // DWord become Bool here even though OutDegression keeps them.
                addressInfo.DataType = Hmi.DataType.Bool;
            }
            // Restores the enabled state captured before the coercion.
            addressInfo.DataTypeIsEnabled = enabled;
        }

        // Filled by GetDevices whenever a non-null Address is set; its first entry becomes the
        // default device for an address with an empty DeviceId.
        public static readonly DependencyPropertyKey DevicesProperty =
            DependencyProperty.RegisterReadOnly(
                "Devices",
                typeof(ObservableCollection<AddressDeviceInfo>),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public ObservableCollection<AddressDeviceInfo> Devices
        {
            get { return (ObservableCollection<AddressDeviceInfo>)GetValue(DevicesProperty.DependencyProperty); }
            private set { SetValue(DevicesProperty, value); }
        }

        public static readonly DependencyPropertyKey SpeedsProperty =
            DependencyProperty.RegisterReadOnly(
                "Speeds",
                typeof(SpeedCollection),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public SpeedCollection Speeds
        {
            get { return (SpeedCollection)GetValue(SpeedsProperty.DependencyProperty); }
            private set { SetValue(SpeedsProperty, value); }
        }

        // Set from the selected variable tag; when false the index grid is disabled and any
        // address reference is cleared.
        public static readonly DependencyPropertyKey IsArrayTagProperty =
            DependencyProperty.RegisterReadOnly(
                "IsArrayTag",
                typeof(bool),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public bool IsArrayTag
        {
            get { return (bool)GetValue(IsArrayTagProperty.DependencyProperty); }
            set { SetValue(IsArrayTagProperty, value); }
        }

        // The variable tag currently chosen through the auto-complete boxes or the tag library
        // dialog; selection handlers skip an item equal to it.
        public static readonly DependencyPropertyKey SelectedTagProperty =
            DependencyProperty.RegisterReadOnly(
                "SelectedTag",
                typeof(VariableTagItemData),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public VariableTagItemData SelectedTag
        {
            get { return (VariableTagItemData)GetValue(SelectedTagProperty.DependencyProperty); }
            set { SetValue(SelectedTagProperty, value); }
        }

        // Labels filtered by GetAddressLabels for the current Address; null while Address is null.
        public static readonly DependencyPropertyKey AddressLabelsProperty =
            DependencyProperty.RegisterReadOnly(
                "AddressLabels",
                typeof(ObservableCollection<AddressLabelInfo>),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public ObservableCollection<AddressLabelInfo> AddressLabels
        {
            get { return (ObservableCollection<AddressLabelInfo>)GetValue(AddressLabelsProperty.DependencyProperty); }
            private set { SetValue(AddressLabelsProperty, value); }
        }

        // True only when the address's device is a variable-tag PLC and IndexPositionList has at
        // least one entry.
        public static readonly DependencyPropertyKey ShowIndexPositionListProperty =
            DependencyProperty.RegisterReadOnly(
                "ShowIndexPositionList",
                typeof(bool),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public bool ShowIndexPositionList
        {
            get { return (bool)GetValue(ShowIndexPositionListProperty.DependencyProperty); }
            private set { SetValue(ShowIndexPositionListProperty, value); }
        }

        // Rebuilt by RefreshIndexPositionList from the tag name, main address and device of
        // Address.
        public static readonly DependencyPropertyKey IndexPositionListProperty =
            DependencyProperty.RegisterReadOnly(
                "IndexPositionList",
                typeof(IndexPositionCollection),
                typeof(AddressSelector),
                new FrameworkPropertyMetadata(null));

        public IndexPositionCollection IndexPositionList
        {
            get { return (IndexPositionCollection)GetValue(IndexPositionListProperty.DependencyProperty); }
            private set { SetValue(IndexPositionListProperty, value); }
        }

        // Filled once by the static constructor and shared by every instance; index meanings are
        // given there.
        private static readonly DataTypeCollection DataTypeCollection0;
        private static readonly DataTypeCollection DataTypeCollection1;
        private static readonly DataTypeCollection DataTypeCollection2;
        private static readonly DataTypeCollection DataTypeCollection3;
        private static readonly DataTypeCollection DataTypeCollection4;
        private static readonly DataTypeCollection DataTypeCollection5;
        private static readonly DataTypeCollection DataTypeCollection6;
        private static readonly DataTypeCollection DataTypeCollection7;
        private static readonly DataTypeCollection DataTypeCollection8;
        private static readonly DataTypeCollection DataTypeCollection9;

        #endregion

        #region Methods

        // Resolves the template parts, wires their events and points the root at Address; nothing
        // is resolved in the designer.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // In design mode the fields stay null, and OnPropertyChanged likewise returns early
            // there, so none of the handlers run.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Every part subscribed to below must be supplied by the template; the "as" casts
            // leave a missing or wrongly typed part null.
            _root = GetTemplateChild("PART_Root") as Grid;
            _popupAddressLabel = GetTemplateChild("PART_PopupAddressLabel") as Button;
            _popupSysReg = GetTemplateChild("PART_PopupSysReg") as Button;
            _dataType = GetTemplateChild("PART_DataType") as ComboBox;
            _tagDataType = GetTemplateChild("PART_TagDataType") as ComboBox;
            _addressRef = GetTemplateChild("PART_AddressReference") as SmartAddressSelector;
            _addressStation = GetTemplateChild("PART_StationReference") as SmartAddressSelector;
            _addressLabelComboBox = GetTemplateChild("PART_AddressLabel") as ComboBox;
            _deviceComboBox = GetTemplateChild("PART_Device") as ComboBox;
            _formulaRegisterComboBox = GetTemplateChild("PART_FormulaRegister") as ComboBox;
            _mainAddressBox = GetTemplateChild("PART_MainAddress") as AddressBox;
            _subAddressBox = GetTemplateChild("PART_SubAddress") as AddressBox;
            _tagButton = GetTemplateChild("PART_TagButton") as Button;
            _tagButton_w = GetTemplateChild("PART_TagButton_w") as Button;
            _variableTagButton = GetTemplateChild("PART_StructTagButton") as Button;
            _variableTagButton_w = GetTemplateChild("PART_StructTagButton_w") as Button;
            _subAddressIndex = GetTemplateChild("PART_SubAddressIndex") as NumericUpDown;
            _newSubAddressIndex = GetTemplateChild("PART_NewSubAddressIndex") as SmartAddressSelector;
            _tagTextBox = GetTemplateChild("PART_TagTextBox") as TextBox;
            _tagTextBox_w = GetTemplateChild("PART_TagTextBox_w") as TextBox;
            _autoCompleteBox = GetTemplateChild("AutoCompleteBox_TagName") as AutoCompleteBox;
            _autoCompleteBox_w = GetTemplateChild("AutoCompleteBox_TagName_w") as AutoCompleteBox;
            _indexGrid = GetTemplateChild("IndexGrid") as Grid;
            // Address may already be set when the template arrives; this is the path that gives
            // the root its DataContext in that case.
            _root.DataContext = Address;
            _popupAddressLabel.Click += _popupAddressLabel_Click;
            _popupSysReg.Click += _popupSysReg_Click;
            _tagButton.Click += _tagButton_Click;
            _tagButton_w.Click += _tagButton_w_Click;
            _variableTagButton.Click += _variableTagButton_Click;
            _variableTagButton_w.Click += _variableTagButton_w_Click;
            _addressLabelComboBox.KeyUp += AddressLabelComboBoxKeyUp;
            _addressLabelComboBox.LostFocus += _addressLabelComboBox_LostFocus;
            _autoCompleteBox.PreviewKeyDown += _autoCompleteBox_PreviewKeyDown;
            _autoCompleteBox.TextChanged += _autoCompleteBox_TextChanged;
            _autoCompleteBox.SelectionChanged += _autoCompleteBox_SelectionChanged;
            _autoCompleteBox.Populating += _autoCompleteBox_Populating;
            _autoCompleteBox.GotMouseCapture += _autoCompleteBox_GotMouseCapture;
            _autoCompleteBox.GotFocus += _autoCompleteBox_GotFocus;
            _autoCompleteBox.Loaded += _autoCompleteBox_Loaded;
            
            _autoCompleteBox_w.PreviewKeyDown += _autoCompleteBox_w_PreviewKeyDown;
            _autoCompleteBox_w.TextChanged += _autoCompleteBox_w_TextChanged;
            _autoCompleteBox_w.SelectionChanged += _autoCompleteBox_w_SelectionChanged;
            _autoCompleteBox_w.Populating += _autoCompleteBox_w_Populating;
            _autoCompleteBox_w.GotMouseCapture += _autoCompleteBox_w_GotMouseCapture;
            _autoCompleteBox_w.GotFocus += _autoCompleteBox_w_GotFocus;
            _deviceComboBox.SelectionChanged += _deviceComboBox_SelectionChanged;
            // With no address there is nothing to edit, so the whole root is disabled until
            // OnPropertyChanged sees a non-null Address.
            if (Address == null)
            {
                _root.IsEnabled = false;
            }
            // Built here rather than in the constructor because it needs the localized strings
            // only at run time.
            NewSubAddressIndexTypes = ConstantOrVariable(Hmi.NumberType.Constant, Hmi.NumberType.Variable);
        }

        /// <summary>The constant-or-variable choice, keyed by the members of <typeparamref name="T"/> that stand for each.</summary>
        internal static ObservableDictionary<T, string> ConstantOrVariable<T>(T constant, T variable)
        {
            // Two entries: the constant member with the localized "Constant" text and the variable
            // member with the localized "Variables" text, both resolved through StringParser
            // resource keys.
            ObservableDictionary<T, string> dictionary = new ObservableDictionary<T, string>();
            dictionary.Add(constant, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Constant}"));
            dictionary.Add(variable, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Variables}"));
            return dictionary;
        }
        // Scrolls the inner TextBox named "Text" horizontally by its MaxWidth once loaded, so the
        // end of a long tag name is in view rather than its start.
        private void _autoCompleteBox_Loaded(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as AutoCompleteBox;
            if (autoCompleteBox != null)
            {
                var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
                if (textBox != null)
                {
                    textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
                }
            }
        }
        // Arms the one-shot scroll in _autoCompleteBox_GotMouseCapture for the next mouse capture.
        private void _autoCompleteBox_GotFocus(object sender, RoutedEventArgs e)
        {
            isGotMouseCapture = true;
        }
        private void _autoCompleteBox_w_GotFocus(object sender, RoutedEventArgs e)
        {
            isGotMouseCapture_w = true;
        }
        // First capture after focus: scroll to the end of the text and disarm. Any later capture
        // is marked handled so the box does not react to it, until focus arrives again.
        private void _autoCompleteBox_GotMouseCapture(object sender, MouseEventArgs e)
        {
            if (this.isGotMouseCapture)
            {
                var autoCompleteBox = sender as AutoCompleteBox;
                if (autoCompleteBox != null)
                {
                    var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
                    if (textBox != null)
                    {
                        textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
                    }
                }
                isGotMouseCapture = false;
            }
            else
            {
                // Marking the event handled stops the capture from being processed further along
                // the route.
                e.Handled = true;
            }
        }
        private void _autoCompleteBox_w_GotMouseCapture(object sender, MouseEventArgs e)
        {
            if (this.isGotMouseCapture_w)
            {
                var autoCompleteBox = sender as AutoCompleteBox;
                if (autoCompleteBox != null)
                {
                    var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
                    if (textBox != null)
                    {
                        textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
                    }
                }
                isGotMouseCapture_w = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        // Same logic as the unsuffixed Populating handler, using the _w flag; the flag is cleared
        // on every call so only the population right after a key press is skipped.
        private void _autoCompleteBox_w_Populating(object sender, PopulatingEventArgs e)
        {
            if (!_isAutoCompleteBox_wEvent)
            {
                var autoCompleteBox = sender as AutoCompleteBox;
                if (autoCompleteBox != null)
                {
                    var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
                    if (textBox != null)
                    {
                        textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
                    }
                }
            }
            // Cleared unconditionally, so a key press suppresses the scroll for one population
            // only.
            _isAutoCompleteBox_wEvent = false;
        }

        private void _autoCompleteBox_Populating(object sender, PopulatingEventArgs e)
        {
            if (!_isAutoCompleteBoxEvent)
            {
                var autoCompleteBox = sender as AutoCompleteBox;
                if (autoCompleteBox != null)
                {
                    var textBox = autoCompleteBox.Template.FindName("Text", autoCompleteBox) as TextBox;
                    if (textBox != null)
                    {
                        textBox.ScrollToHorizontalOffset(textBox.MaxWidth);
                    }
                }
            }
            _isAutoCompleteBoxEvent = false;
        }
        // Makes the sending TextBox read-only once it loses focus; a sender of any other type is
        // ignored.
        private void OnLostFocus_Textbox(object sender, RoutedEventArgs e)
        {
            TextBox txb = sender as TextBox;
            if (txb != null)
            {
                txb.IsReadOnly = true;
            }
        }
        // When the chosen device belongs to a variable-tag PLC, the tag named in Address is looked
        // up on that device and the index controls follow whether it is an array; for other
        // devices the index grid is simply enabled.
        private void _deviceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Address == null)
            {
                return;
            }
            // Both the project and the PLC id may be null; either one sends control to the else
            // branch.
            var project = HmiServices.ProjectService.CurrentProject;


            int? pLCIdByDeviceId = project?.Services.DeviceService.GetPLCIdByDeviceId(Address.DeviceId);
            // Only devices whose PLC holds a variable tag library reach the tag lookup; the lookup
            // uses the current TagName and the new DeviceId.
            if (pLCIdByDeviceId != null && project.Services.VariableTagLibraryService.IsVariableTagDevice(pLCIdByDeviceId.Value))
            {
                SelectedTag = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.GetVariableTagByName(Address.TagName, Address.DeviceId);
                if (SelectedTag != null)
                {
                    IsArrayTag = SelectedTag.IsArray;
                    // For an array tag the address takes the tag's Start and End as its index
                    // range, so a tag declared 0 to 9 gives TagIndexStart 0 and TagIndexEnd 9.
                    if (IsArrayTag)
                    {
                        Address.TagIndexStart = SelectedTag.Start;
                        Address.TagIndexEnd = SelectedTag.End;
                        _indexGrid.IsEnabled = true;
                    }
                    else
                    {
                        // A scalar tag has no index, so the index grid is disabled and any address
                        // reference is dropped.
                        _indexGrid.IsEnabled = false;
                        Address.UseAddressReference = false;
                        Address.AddressReference = null;
                    }
                }
                RefreshIndexPositionList();
            }
            else
            {
                // Devices without variable tags keep the index grid usable.
                _indexGrid.IsEnabled = true;
            }
        }
        // Every edit, including partial typing, is copied straight into Address.TagName; a full
        // tag lookup happens only on selection or Enter.
        private void _autoCompleteBox_TextChanged(object sender, RoutedEventArgs e)
        {
            Address.TagName = _autoCompleteBox.Text;
        }
        private void _autoCompleteBox_w_TextChanged(object sender, RoutedEventArgs e)
        {
            Address.TagName = _autoCompleteBox_w.Text;
        }
        // Picking a suggestion adopts it as SelectedTag and copies its name, range and array flag
        // into Address; reselecting the current tag does nothing.
        private void _autoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VariableTagItemData selectedItem = (sender as AutoCompleteBox).SelectedItem as VariableTagItemData;
            if (selectedItem != null && selectedItem != SelectedTag)
            {
                SelectedTag = selectedItem;
                RefreshTagInfo(SelectedTag);
            }
        }
        private void _autoCompleteBox_w_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VariableTagItemData selectedItem = (sender as AutoCompleteBox).SelectedItem as VariableTagItemData;
            if (selectedItem != null && selectedItem != SelectedTag)
            {
                SelectedTag = selectedItem;
                RefreshTagInfo(SelectedTag);
            }
        }
        // Marks the next Populating as keyboard-driven, then on Enter or Return commits the
        // highlighted suggestion the same way SelectionChanged does.
        private void _autoCompleteBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isAutoCompleteBoxEvent = true;
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                VariableTagItemData selectedItem = (sender as AutoCompleteBox).SelectedItem as VariableTagItemData;
                if (selectedItem != null && selectedItem != SelectedTag)
                {
                    SelectedTag = selectedItem;
                    RefreshTagInfo(SelectedTag);
                }
            }
        }
        private void _autoCompleteBox_w_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isAutoCompleteBox_wEvent = true;
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                VariableTagItemData selectedItem = (sender as AutoCompleteBox).SelectedItem as VariableTagItemData;
                if (selectedItem != null && selectedItem != SelectedTag)
                {
                    SelectedTag = selectedItem;
                    RefreshTagInfo(SelectedTag);
                }
            }
        }

        // Copies the tag's name and index range into Address, resets MainAddress to the start
        // index, and sets IsArrayTag and the index grid from the tag; a null tag just enables the
        // grid.
        private void RefreshTagInfo(VariableTagItemData selectedTag)
        {
            if (selectedTag != null)
            {
                Address.TagName = SelectedTag.Name;
                Address.TagIndexStart = SelectedTag.Start;
                Address.TagIndexEnd = SelectedTag.End;
                // Moves the main address to the first element, for example Start 5 gives
                // MainAddress 5; array callers may then overwrite it with a chosen element.
                Address.MainAddress = (uint)SelectedTag.Start;
                IsArrayTag = SelectedTag.IsArray;
                _indexGrid.IsEnabled = IsArrayTag;
                // Non-array tags cannot carry an address reference, so it is switched off and
                // cleared, as in the device selection handler.
                if (!IsArrayTag)
                {
                    Address.UseAddressReference = false;
                    Address.AddressReference = null;
                }
                // Runs after TagName and MainAddress are updated, because the index position list
                // is fetched from those values.
                RefreshIndexPositionList();
            }
            else
            {
                _indexGrid.IsEnabled = true;
            }
        }

        // Puts back the full label list after key-driven filtering replaced ItemsSource with a
        // filtered subset.
        private void _addressLabelComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _addressLabelComboBox.ItemsSource = AddressLabels;
        }
        // Filters the address-label drop-down by the text left of the caret while keeping the
        // whole typed text and caret position; arrow keys and Enter only navigate.
        private void AddressLabelComboBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (e != null && (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Enter))
            {
                // With nothing selected, Up or Down selects the first entry so keyboard navigation
                // has a starting point; Left, Right and Enter leave the selection as it is.
                if (_addressLabelComboBox.SelectedIndex < 0)
                {
                    if (e.Key == Key.Up || e.Key == Key.Down)
                    {
                        _addressLabelComboBox.SelectedIndex = 0;
                    }
                }
                return;
            }

            // Finds the editable TextBox inside the combo box template; its result comes back
            // through _obj.
            GetChildObject<TextBox>(_addressLabelComboBox);
            string strInput = string.Empty;
            string strText = _addressLabelComboBox.Text;
            if (_obj is TextBox)
            {
                // Only the text before the caret is the filter: with text "Motor12" and the caret
                // after "Mot", strInput is "Mot".
                int InputPosition = (_obj as TextBox).SelectionStart;
                if ((_obj as TextBox).Text.Length >= InputPosition)
                {
                    strInput = (_obj as TextBox).Text.Substring(0, InputPosition);
                }
            }
            // Case-insensitive substring match under the current culture, so "mot" matches a label
            // named "Main Motor"; an empty filter matches every label.
            IEnumerable<AddressLabelInfo> selectedSource = AddressLabels.Where(
                p => p.Name.IndexOf(strInput, StringComparison.CurrentCultureIgnoreCase) >= 0);
            this._addressLabelComboBox.ItemsSource = selectedSource;
            _addressLabelComboBox.IsDropDownOpen = true;
            // The whole text is written back and the caret is moved to the end of the filter
            // text, so typing continues where it was.
            _addressLabelComboBox.Text = strText;
            GetChildObject<TextBox>(_addressLabelComboBox);
            var textbox = _obj as TextBox;
            if (textbox != null) textbox.SelectionStart = strInput.Length; //光标一直在最后
        }
        /// <summary>
        /// 寻找子控件并获取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        public void GetChildObject<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first search that writes each match into _obj and does not stop at the first
            // one, so _obj ends as the last match in visual-tree order; a match is not searched
            // below.
            if (obj is T)
            {
                _obj = obj as T;
            }
            else
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject depObj = VisualTreeHelper.GetChild(obj, i);
                    GetChildObject<T>(depObj);
                }
            }
        }

        //获取寄存器标签
        private void _tagButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the device tag dialog for the PLC behind Address.DeviceId, filtered by the
            // address type.
            int? id = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(Address.DeviceId);
            DeviceTagSettingsViewModel vm = new DeviceTagSettingsViewModel(id.Value, Address.AddressType);
            bool? flag = IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(vm, null, null);
            if (flag == true)
            {
                // Clearing first guarantees a change notification for TagName even when the same
                // tag name is chosen again.
                Address.TagName = string.Empty;
                Address.TagName = vm.TagItemName;
            }
        }

        // Same flow as _tagButton_Click, except that an address using a tag byte reference is
        // looked up as an Output address.
        private void _tagButton_w_Click(object sender, RoutedEventArgs e)
        {
            AddressType addressType = Address.AddressType;
            if (Address.UseTagByteReference)
            {
                addressType = AddressType.Output;
            }
            int? id = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(Address.DeviceId);
            DeviceTagSettingsViewModel vm = new DeviceTagSettingsViewModel(id.Value, addressType);
            bool? flag = IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(vm, null, null);
            if (flag == true)
            {
                Address.TagName = string.Empty;
                Address.TagName = vm.TagItemName;
            }
        }

        // Opens the variable tag library at the current tag and row, then adopts the chosen tag
        // and device into Address.
        private void _variableTagButton_Click(object sender, RoutedEventArgs e)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                int? rowNumber = (int?)(Address.MainAddress);
                // A range of 0 to 0 means the address has no array range, so no row is passed and
                // the dialog does not preselect a row; otherwise MainAddress is the row to open
                // at.
                if (Address.TagIndexStart == Address.TagIndexEnd && Address.TagIndexEnd == 0)
                {
                    rowNumber = null;
                }
                VariableTagLibViewModel vm = new VariableTagLibViewModel(HmiServices.ProjectService.CurrentProject, Address.DeviceId, Address.AddressType, true, Address.TagName, rowNumber, Address.DeviceIsEnable, false);
                var flag = IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(vm, null, ViewSettingsProvider.GetWindowSettings("StructTagLibrary"));
                if (flag == true)
                {
                    // Address.DeviceId 和vm.SelectedDevice.Id不匹配问题
                    if (Address.DeviceId != vm.SelectedDevice.Id)
                    {
                        // The device chosen inside the dialog can differ from the address's, so
                        // the address follows the dialog.
                        Address.DeviceId = vm.SelectedDevice.Id;
                    }
                    Address.TagName = string.Empty;

                    // Builds a fresh tag item from the dialog selection so RefreshTagInfo can copy
                    // its name, type, array flag and range.
                    SelectedTag = new VariableTagItemData()
                    {
                        Name = vm.SelectedTagItem.FullName,
                        DataType = vm.SelectedTagItem.DataType,
                        IsArray = vm.SelectedTagItem.IsArray,
                        Start = vm.SelectedTagItem.Start,
                        End = vm.SelectedTagItem.End
                    };

                    // RefreshTagInfo sets MainAddress to the tag's Start; for arrays the line
                    // below then replaces it with the element picked, for example Start 0 and
                    // picked element 4 gives MainAddress 4.
                    RefreshTagInfo(SelectedTag);
                    if (IsArrayTag)
                    {
                        Address.MainAddress = (uint)vm.SelectedTagItem.Index;
                    }
                }
            }
        }

        // Write-side counterpart of _variableTagButton_Click: byte-reference addresses are looked
        // up as Output, the dialog is opened without the device-enable and extra flags, and
        // DeviceId is always taken from the dialog.
        private void _variableTagButton_w_Click(object sender, RoutedEventArgs e)
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                int? rowNumber = (int?)(Address.MainAddress);
                if (Address.TagIndexStart == Address.TagIndexEnd && Address.TagIndexEnd == 0)
                {
                    rowNumber = null;
                }
                AddressType addressType = Address.AddressType;
                if (Address.UseTagByteReference)
                {
                    addressType = AddressType.Output;
                }
                VariableTagLibViewModel vm = new VariableTagLibViewModel(HmiServices.ProjectService.CurrentProject, Address.DeviceId, addressType, true, Address.TagName, rowNumber);
                var flag = IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(vm, null, ViewSettingsProvider.GetWindowSettings("StructTagLibrary"));
                if (flag == true)
                {
                    Address.DeviceId = vm.SelectedDevice.Id;
                    Address.TagName = string.Empty;

                    SelectedTag = new VariableTagItemData()
                    {
                        Name = vm.SelectedTagItem.FullName,
                        DataType = vm.SelectedTagItem.DataType,
                        IsArray = vm.SelectedTagItem.IsArray,
                        Start = vm.SelectedTagItem.Start,
                        End = vm.SelectedTagItem.End
                    };

                    RefreshTagInfo(SelectedTag);
                    if (IsArrayTag)
                    {
                        Address.MainAddress = (uint)vm.SelectedTagItem.Index;
                    }
                }
            }
        }

        // Completes setup for a new Address after the metadata callback: ensures the template,
        // records the local device, applies DataTypeCase, loads devices and binds the data-type
        // lists.
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs the registered change callbacks, so OnAddressChanged has already
            // run when the Address branch below executes.
            base.OnPropertyChanged(e);

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if (e.Property.Name == AddressProperty.Name)
            {
                if (e.NewValue != null)
                {
                    // Forces the template so the parts exist before DataTypeCase is written, whose
                    // callback needs _root and the combo boxes.
                    if (_root == null)
                        ApplyTemplate();

                    _root.IsEnabled = true;

                    // An address with its own local device uses it; otherwise the device manager
                    // supplies the local device.
                    AddressDeviceInfo localDeviceInfo = Address.LocalDeviceInfo ?? IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    _localDeviceId = localDeviceInfo.DeviceId;
                    // Looks up the register named "RW" on the local device;
                    // _popupAddressLabel_Click compares the address's specified register with it.
                    _registerId_RW = localDeviceInfo.Registers.FirstOrDefault(t => t.Name == "RW").Id;

                    // Writing DataTypeCase rebinds and coerces through OnDataTypeCaseChanged, but
                    // only if the value differs from the current one.
                    if (Address.DataTypeCase.HasValue)
                        DataTypeCase = Address.DataTypeCase.Value;

                    // Devices must be loaded first, because the default device below is taken from
                    // this list.
                    Devices = GetDevices();
                    // Fills in the first device only for an address with no device, a non-empty
                    // list and a writable DeviceId.
                    if (Address.DeviceId == Guid.Empty && Devices.Count > 0 && Address.CanWriteProperty(AddressInfo.DeviceIdProperty))
                        Address.DeviceId = Devices[0].DeviceId;

                    // Covers a null or Digital case, which the DataTypeCase write above may not
                    // have bound because Digital is the default.
                    BindDataType();
                }
                else
                {
                    _root.IsEnabled = false;
                }
            }
        }

        // Returns only the address's own LocalDeviceInfo when it has one; otherwise, with a
        // project open, returns the manager's devices minus the ignored ones; with neither, the
        // list is empty.
        private ObservableCollection<AddressDeviceInfo> GetDevices()
        {
            var devices = new ObservableCollection<AddressDeviceInfo>();

            // A local device on the address wins even with a project open; without a project and
            // without a local device the result is empty.
            if (FsProjectService.CurrentProject != null && Address.LocalDeviceInfo == null)
            {
                IAddressDeviceManager manager = IoC.Resolve<IAddressDeviceManager>();
                devices.Clear();
                // ShowRecipeDevice chooses between the full device list and the one without recipe
                // devices.
                devices.AddRange(Address.ShowRecipeDevice ? manager.AddressDevices : manager.AddressDevicesWithoutRecipe);


                var removeItems = new List<AddressDeviceInfo>();

                // Removing the single IgnoredDeviceId exits the loop at once, so the collection is
                // not iterated after being changed; devices after it are not checked against
                // IgnoredDeviceIdLists.
                foreach (var item in devices)
                {
                    if (item.DeviceId == Address.IgnoredDeviceId)
                    {
                        devices.Remove(item);
                        break;
                    }
                    // 增加IgnoredDeviceIdList作为排除的设备ID
                    if (Address.IgnoredDeviceIdLists != null && Address.IgnoredDeviceIdLists.Contains(item.DeviceId))
                    {
                        removeItems.Add(item);
                    }
                }

                // List-based exclusions are collected during the loop and removed here, after
                // iteration.
                devices.RemoveAll(removeItems);
            }
            else
            {
                devices.Clear();

                // Without a project the address's own local device, if any, is the only choice.
                if (Address.LocalDeviceInfo != null)
                    devices.Add(Address.LocalDeviceInfo);
            }
            return devices;
        }

        // Opens the address label selector suited to the address, then re-reads the labels and
        // stores the chosen label id; the address is written back even if the dialog throws.
        private void _popupAddressLabel_Click(object sender, RoutedEventArgs e)
        {
            AddressInfo address = Address;
            try
            {
                AddressLabelInfo selAddrLabelInfo = null;
                // Case order matters: an Output on the local device with the RW register gets
                // LocalFormula, other local Output gets LocalOutPut, local Memory gets
                // LocalMemory, and anything else is filtered by AddressType alone; each opens
                // located on the current label when one is set.
                if (address.AddressType == AddressType.Output
                    && address.LocalDeviceInfo != null
                    && address.LocalDeviceInfo.DeviceId == _localDeviceId
                    && address.SpecifiedRegisterId == _registerId_RW)
                {
                    if (address.AddressLabelId != System.Guid.Empty)
                    {
                        selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorByCaseAndLocate(AddressLabelFilterCase.LocalFormula, address.AddressLabelId);
                    }
                    else
                    {
                        selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorByCase(AddressLabelFilterCase.LocalFormula);
                    }
                }
                else if (address.AddressType == AddressType.Output
                    && address.LocalDeviceInfo != null
                    && address.LocalDeviceInfo.DeviceId == _localDeviceId)
                {
                    if (address.AddressLabelId != System.Guid.Empty)
                    {
                        selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorByCaseAndLocate(AddressLabelFilterCase.LocalOutPut, address.AddressLabelId);
                    }
                    else
                    {
                        selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorByCase(AddressLabelFilterCase.LocalOutPut);
                    }
                }
                else if (address.AddressType == AddressType.Memory
                    && address.LocalDeviceInfo != null
                    && address.LocalDeviceInfo.DeviceId == _localDeviceId)
                {
                    if (address.AddressLabelId != System.Guid.Empty)
                    {
                        selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorByCaseAndLocate(AddressLabelFilterCase.LocalMemory, address.AddressLabelId);
                    }
                    else
                    {
                        selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorByCase(AddressLabelFilterCase.LocalMemory);
                    }
                }
                else if (address.AddressLabelId != System.Guid.Empty)
                {
                    selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelectorAndLocate(address.AddressType, address.AddressLabelId);
                }
                else
                {
                    selAddrLabelInfo = AddressLabelService.OpenAddressLabelSelector(address.AddressType);
                }
                // Toggling through false forces a change notification for IsLabelAddress even when
                // it was already true.
                address.IsLabelAddress = false;
                address.IsLabelAddress = true;
                // Keeps the label id from before the dialog so it can be restored when the dialog
                // returns no selection.
                Guid addrId = address.AddressLabelId;
                RefreshAddressLabels();
                _addressLabelComboBox.ItemsSource = AddressLabels;

                // Clearing first forces a change notification even when the same label is picked
                // again; with no selection the old id is restored.
                address.AddressLabelId = System.Guid.Empty;
                address.AddressLabelId = selAddrLabelInfo == null ? addrId : selAddrLabelInfo.Id;
            }
            finally
            {
                // Writes the same address back through SetCurrentValue, which sets the value
                // without replacing a binding on Address; it runs even when the dialog throws.
                this.SetCurrentValue(AddressProperty, address);
            }
        }

        // Asks the application service for a system register and, if one comes back, points the
        // address at it on the local device with its register, main address and sub address.
        private void _popupSysReg_Click(object sender, RoutedEventArgs e)
        {
            // Byte-reference addresses are asked for as Output registers; any other result type
            // than SystemRegisterInfo leaves the address unchanged.
            SystemRegisterInfo systemRegisterInfo = AppService.Invoke("HMI.GetSystemRegister",
                    Address.UseByteReference ? AddressType.Output : Address.AddressType) as SystemRegisterInfo;
            if (systemRegisterInfo != null)
            {
                Address.IsLabelAddress = false;
                // System registers belong to the local device, so the device id is replaced with
                // the one recorded when Address was set.
                Address.DeviceId = _localDeviceId;
                Address.RegisterId = systemRegisterInfo.RegId;
                Address.MainAddress = systemRegisterInfo.MainAddress;
                Address.SubAddress = systemRegisterInfo.SubAddress;
            }
        }

        // Binds both data-type combo boxes to the Digital list when the address has no case or the
        // Digital case; other cases are bound by OnDataTypeCaseChanged.
        private void BindDataType()
        {
            // Digital is the DataTypeCase default, so writing it produces no change callback and
            // these bindings would otherwise be missing.
            if (Address.DataTypeCase == null || Address.DataTypeCase == DataTypeCase.Digital)
            {
                _dataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection0 });
                _dataType.DisplayMemberPath = "Value";
                _dataType.SelectedValuePath = "Key";
                _dataType.SetBinding(Selector.SelectedValueProperty, new Binding(AddressInfo.DataTypeProperty.Name) { Mode = BindingMode.TwoWay });
                _tagDataType.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = DataTypeCollection0 });
                _tagDataType.DisplayMemberPath = "Value";
                _tagDataType.SelectedValuePath = "Key";
                _tagDataType.SetBinding(Selector.SelectedValueProperty, new Binding(AddressInfo.DataTypeProperty.Name) { Mode = BindingMode.TwoWay });
            }
        }

        // Receives only the AddressType notifications registered in OnAddressChanged, since labels
        // are filtered by address type; other managers are reported as not handled.
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                RefreshAddressLabels();
                return true;
            }
            return false;
        }
        // A null Address gives a null label list rather than an empty one.
        private void RefreshAddressLabels()
        {
            AddressLabels = Address != null ? GetAddressLabels() : null;
        }

        // Returns the current library's labels whose address type matches Address, narrowed by the
        // address's local device and specified register; a missing library or label collection
        // gives an empty list.
        private ObservableCollection<AddressLabelInfo> GetAddressLabels()
        {
            var result = new ObservableCollection<AddressLabelInfo>();

            // The label library comes from the application service by name; none loaded means no
            // labels.
            AddressLabelLibInfo info = AppService.Invoke<AddressLabelLibInfo>("GetCurrentAddressLabelLib");
            if (info == null)
            {
                return result;
            }

            AddressLabelCollection items = info.AddressLabels;
            AddressDeviceInfo localDeviceInfo = Address.LocalDeviceInfo;
            uint? specifiedRegisterId = Address.SpecifiedRegisterId;

            if (items == null)
            {
                return result;
            }

            foreach (var item in items)
            {
                // Only labels of the same address type are ever offered.
                if (item.AddressInfo.AddressType != Address.AddressType)
                    continue;

                // No local device and no register: every label of the type is kept. Local device
                // only: labels on that device. Local device and register: labels on that device
                // and register. Register without local device: none.
                if (localDeviceInfo != null || specifiedRegisterId != null)
                {
                    if (localDeviceInfo == null || specifiedRegisterId != null || item.AddressInfo.DeviceId != localDeviceInfo.DeviceId)
                    {
                        if (localDeviceInfo == null || specifiedRegisterId == null || item.AddressInfo.DeviceId != localDeviceInfo.DeviceId)
                            continue;
                        else if (item.AddressInfo.RegisterId != specifiedRegisterId)
                            continue;
                    }
                }

                result.Add(item);
            }

            return result;
        }
        // Clicking the control's own area moves focus to it; when focus is taken the event is
        // marked handled before the base handler runs.
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (Focus())
                e.Handled = true;

            base.OnMouseDown(e);
        }

        // Lets the locating service focus a specific sub-field of the address editor, such as the
        // main address box, once the view is loaded.
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The map is built in a lambda, so the part fields are read when the helper invokes it
            // rather than now, while they may still be null.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { AddressLocationTable.StationReference , _addressStation},
                { AddressLocationTable.AddressReference , _addressRef}, 
                { AddressLocationTable.AddressLabel, _addressLabelComboBox},
                { AddressLocationTable.Device, _deviceComboBox},
                { AddressLocationTable.Register, _formulaRegisterComboBox},
                { AddressLocationTable.MainAddress, _mainAddressBox},
                { AddressLocationTable.SubAddress, _subAddressBox},
                { AddressLocationTable.DeviceTag, _tagTextBox},
                { AddressLocationTable.SubAddressIndex, _subAddressIndex},
                { AddressLocationTable.NewSubAddressIndex, _newSubAddressIndex},
            });
        }

        // Starts hidden and shows the index position list only for a variable-tag device whose
        // list is non-empty.
        private void RefreshIndexPositionVisibility()
        {
            ShowIndexPositionList = false;
            // The pattern only checks that Address is not null; the device id is read from Address
            // below.
            if (Address is { DeviceId: var deviceId })
            {
                var project = HmiServices.ProjectService.CurrentProject?.Services;
                int? pLCIdByDeviceId = project?.DeviceService.GetPLCIdByDeviceId(Address.DeviceId);
                if (pLCIdByDeviceId != null)
                {
                    // The null-conditional Count makes a null list count as not greater than zero,
                    // so it stays hidden.
                    ShowIndexPositionList = project.VariableTagLibraryService.IsVariableTagDevice(pLCIdByDeviceId.Value)
                                            && IndexPositionList?.Count > 0;
                }
            }
        }

        // Refetches index positions for the current tag, main address and device, updates
        // visibility, and re-applies IndexPosition so bindings see it again.
        private void RefreshIndexPositionList()
        {
            if (Address != null)
            {
                // Must run before RefreshIndexPositionVisibility, which reads the new list's
                // Count.
                IndexPositionList = IndexPositionCollection.Fetch(Address.TagName, Address.MainAddress, Address.DeviceId);
                RefreshIndexPositionVisibility();
                // The saved value is written back after -1 so a change is always raised: with
                // IndexPosition 2 and three entries it goes 2, -1, 2; with an empty list it ends
                // at 0.
                var ip = Address.IndexPosition;
                Address.IndexPosition = -1;
                if (IndexPositionList.Count > 0)
                {
                    Address.IndexPosition = ip;
                }
                else
                {
                    Address.IndexPosition = 0;
                }
            }
        }
        #endregion

    }
}
