/*
 * Backs a dialog that edits one FormulaDataInfo entry: its data type, digit counts, address,
 * encoding and a minimum and maximum limit, each of which can be a constant or a variable.
 * OnInitialize builds two VariableViewModel editors from Model.MinLimit and Model.MaxLimit and an
 * EncodingViewModel from Model.Encoding, and hooks their change events; Model's own change event
 * is hooked only while the view is open. Edits to data type, digit counts or limit constants flow
 * into InputMinValueChanged and InputMaxValueChanged. These seed empty constants from the type's
 * range, check that a constant maximum is not below a constant minimum, and write the formatted
 * text into Model.InputMinValue and Model.InputMaxValue. A failed check sets ShowMessage to
 * Visible and OKButtonCanUse to false; OK closes with a true result and Cancel with false.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Encoding;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using VariableInfo = FenviDor.Hmi.Components.Common.Variable.VariableInfo;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// Model is the very FormulaDataInfo passed in and is edited in place, so the caller sees every
    /// change made while the dialog is open.
    /// </summary>
    public class ReciptFunctionDataSetViewModel : DialogScreenBase<FormulaDataInfo>
    {
        /// <summary>
        /// isRecipe and disContinNumber are stored as given; ismodification goes straight into the
        /// IsModifice backing field, so no change notification is raised during construction.
        /// </summary>
        public ReciptFunctionDataSetViewModel([NotNull] FormulaDataInfo newdata, bool isRecipe, int disContinNumber,
            bool ismodification)
        {
            // These flags are set on the caller's object itself, because Model refers to the same
            // instance.
            newdata.MaxLimit.IsConstant = false;
            newdata.MinLimit.IsConstant = false;

            Model = newdata;
            Model.Address.ShowRecipeDevice = false;
            // The title is resolved from a resource key by StringParser at construction, so it
            // uses the language active at that moment.
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.DataSet}");


            // The list of selectable data types is fetched once for each dialog instance.
            DataTypes = DataTypeInfoCollection.Fetch();

            IsRecipe = isRecipe;
            DisContinNumber = disContinNumber;
            _isModifice = ismodification;
            // The dialog starts with no error shown and OK enabled; the limit checks below always
            // change these two together.
            ShowMessage = Visibility.Collapsed.ToString();
            OKButtonCanUse = true;
        }

        private bool _oKButtonCanUse;

        /// <summary>
        /// Set to false together with ShowMessage = Visible whenever a constant maximum is found
        /// below a constant minimum. It is separate from OKCommand, whose enabled state comes from
        /// Model.IsValid alone.
        /// </summary>
        public bool OKButtonCanUse
        {
            get { return _oKButtonCanUse; }
            set
            {
                if (_oKButtonCanUse == value)
                {
                    return;
                }
                _oKButtonCanUse = value;
                NotifyOfPropertyChange(() => OKButtonCanUse);
            }
        }

        private string _showMessage;

        /// <summary>
        /// Holds the name of a Visibility value rather than the enum itself; the code here only
        /// ever assigns the names Visible and Collapsed.
        /// </summary>
        public string ShowMessage
        {
            get { return _showMessage; }
            set
            {
                if (_showMessage == value)
                {
                    return;
                }
                _showMessage = value;
                NotifyOfPropertyChange(() => ShowMessage);
            }
        }

        private bool _isModifice;

        public bool IsModifice
        {
            get { return _isModifice; }
            set
            {
                if (_isModifice == value)
                {
                    return;
                }
                _isModifice = value;
                NotifyOfPropertyChange(() => IsModifice);
            }
        }

        public bool ismodification { get; set; }
        public bool IsRecipe { get; set; }
        public int DisContinNumber { get; set; }

        public DataTypeInfoCollection DataTypes { get; set; }

        #region Commands

        public ICommand OKCommand
        {
            // Created on first read and reused after that; it can execute only while Model.IsValid
            // is true.
            get { return okCommand ?? (okCommand = new DelegateCommand(OKExecute, OKCanExecute)); }
        }

        private ICommand okCommand;

        public ICommand CancelCommand
        {
            // Closes with a false result; nothing in this class reverts edits already written into
            // Model.
            get { return cancelCommand ?? (cancelCommand = new DelegateCommand(() => TryClose(false))); }
        }

        private ICommand cancelCommand;

        private EncodingViewModel _encodingView;

        /// <summary>
        /// Assigned in OnInitialize from an EncodingInfo loaded from Model.Encoding.
        /// </summary>
        public EncodingViewModel EncodingView
        {
            get { return _encodingView; }
            set
            {
                if (ReferenceEquals(_encodingView, value))
                {
                    return;
                }
                _encodingView = value;
                NotifyOfPropertyChange(() => EncodingView);
            }
        }

        #endregion

        #region init

        /// <summary>
        /// Reacts to edits on Model itself. It is attached in OnViewOpened and detached in
        /// OnViewClosed, so it is active only while the view is open.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new data type resets the digit counts to 4 integer and 0 decimal places. It then
            // resets both limit constants to the ends of the new range, and re-validates and
            // reformats both limits.
            if (e.PropertyName == FormulaDataInfo.DataTypeProperty.Name)
            {
                if (Model.DataType != DataType.String)
                {
                    // Non-string types take their word count as the length; a string type turns
                    // off the data-group flag and starts at length 1.
                    Model.StringLength = Model.DataType.GetWordCount();
                }
                else
                {
                    Model.IsDataGroup = false;
                    Model.StringLength = 1;
                }
                Model.IntergerPlace = 4;
                Model.DecimalPlace = 0;
                UpperLowerUpdata();

                InputMinValueChanged();
                InputMaxValueChanged();
                return;
            }

            // Entering an address builds a new child address on the local device, if one exists.
            // It replaces the sender's address only when that address has no device yet, meaning
            // its DeviceId is Guid.Empty.
            if (e.PropertyName == "IsEnterAddress")
            {
                if (Model.IsEnterAddress)
                {
                    AddressInfo address = AddressInfo.CreateAsChild();
                    address.ShowRecipeDevice = false;
                    AddressDeviceInfo localdevice = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    if (localdevice != null)
                    {
                        address.DeviceId = localdevice.DeviceId;
                    }
                    if (sender is FormulaDataInfo)
                    {
                        FormulaDataInfo formulaDataInfo = sender as FormulaDataInfo;
                        if (formulaDataInfo.Address.DeviceId == Guid.Empty)
                        {
                            formulaDataInfo.Address.ShowRecipeDevice = false;
                            // When the sender's own flag is off, a blank child address with its
                            // data type locked is used instead of the local-device one.
                            if (!formulaDataInfo.IsEnterAddress)
                            {
                                formulaDataInfo.Address = AddressInfo.CreateAsChild();
                                formulaDataInfo.Address.DataTypeIsEnabled = false;
                            }
                            else
                            {
                                formulaDataInfo.Address = address;
                            }
                        }
                    }
                }
            }
            else if (e.PropertyName == "IntergerPlace" ||
                     e.PropertyName == "DecimalPlace")
            {
                // Digit-count changes reset and re-check both limits, but only when the minimum is
                // a constant; with a variable minimum nothing is recomputed, even if the maximum
                // is a constant.
                if (Model.MinLimit.VariableType == VariableType.Constant)
                {
                    UpperLowerUpdata();
                    InputMinValueChanged();
                    InputMaxValueChanged();
                }
            }
            else if (e.PropertyName == "IsNumericalLimit")
            {
                // Turning the numerical limit off clears any error. Turning it on flags an error
                // when both limits are constants and the maximum is below the minimum, for example
                // max 10 and min 20.
                if (Model.IsNumericalLimit == false)
                {
                    ShowMessage = Visibility.Collapsed.ToString();
                    OKButtonCanUse = true;
                }
                else
                {
                    if (Model.MaxLimit != null && Model.MinLimit != null &&
                        Model.MaxLimit.VariableType == VariableType.Constant &&
                        Model.MinLimit.VariableType == VariableType.Constant)
                    {
                        if (Convert.ToDecimal(Model.MaxLimit.Constant) <
                            Convert.ToDecimal(Model.MinLimit.Constant))
                        {
                            ShowMessage = Visibility.Visible.ToString();
                            OKButtonCanUse = false;
                        }
                    }
                }
            }
            else if (e.PropertyName == "IsDataGroup")
            {
                // Switching to a data group clears the error; leaving group mode repeats the same
                // max-below-min test used for IsNumericalLimit.
                if (Model.IsDataGroup)
                {
                    ShowMessage = Visibility.Collapsed.ToString();
                    OKButtonCanUse = true;
                }
                else
                {
                    if (Model.MaxLimit != null && Model.MinLimit != null &&
                        Model.MaxLimit.VariableType == VariableType.Constant &&
                        Model.MinLimit.VariableType == VariableType.Constant)
                    {
                        if (Convert.ToDecimal(Model.MaxLimit.Constant) <
                            Convert.ToDecimal(Model.MinLimit.Constant))
                        {
                            ShowMessage = Visibility.Visible.ToString();
                            OKButtonCanUse = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes the allowed range from the digit counts and data type. It passes the range top
        /// as the maximum editor's constant and the range bottom as the minimum editor's, replacing
        /// any constants entered before.
        /// </summary>
        private void UpperLowerUpdata()
        {
            object minvalue;
            object maxvalue;
            DataTypeHelper.GetMinMaxValue(out minvalue, out maxvalue, Model.IntergerPlace, Model.DecimalPlace, Model.DataType);
            MaxVariableView.Model.Init(maxvalue, minvalue, Model.DataType, maxvalue, Model.DecimalPlace); //最大值
            MinVariableView.Model.Init(maxvalue, minvalue, Model.DataType, minvalue, Model.DecimalPlace); //最小值
        }

        /// <summary>
        /// Converts constant to dataType and then to decimal; max, min and decimalValue take no
        /// part in the result.
        /// </summary>
        private decimal Init(object max, object min, DataType dataType, object constant, int decimalValue)
        {
            object value = DataTypeHelper.ConvertDataType(constant, dataType);
            return Convert.ToDecimal(value);
        }

        private void InputMinValueChanged()
        {
            // The error is cleared first so each call starts fresh. InputMaxValueChanged does the
            // same and runs an equivalent test, so when both are called the later call decides the
            // final state.
            ShowMessage = Visibility.Collapsed.ToString();
            OKButtonCanUse = true;
            if (Model.MinLimit.VariableType == VariableType.Constant)
            {
                // The value shown comes from the child editor. When it has none yet, the editor's
                // model is rebuilt from Model.MinLimit and seeded with the bottom of the range for
                // the current type and digit counts.
                object decimalValue = MinVariableView.Model.Constant;
                if (MinVariableView.Model.Constant == null)
                {

                    IDeviceService deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                    IAddressLabelService labelsService =
                        HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
                    MinVariableView.Model = IoC.Resolve<VariableInfo>()
                        .Load(Model.MinLimit, Model.DataType, deviceService, labelsService, null);
                    object min;
                    object max;
                    DataTypeHelper.GetMinMaxValue(out min, out max, Model.IntergerPlace, Model.DecimalPlace, Model.DataType);
                    MinVariableView.Model.Init(max, min, Model.DataType, min, Model.DecimalPlace);
                    decimalValue = MinVariableView.Model.Constant;
                }
                // The comparison reads the constants stored on Model's limits, not the editor's
                // value. It applies only when numerical limits are on and the maximum is also a
                // constant. On failure, InputMinValue keeps its previous text.
                if (Model.IsNumericalLimit && Model.MaxLimit != null &&
                    Model.MaxLimit.VariableType == VariableType.Constant &&
                    Convert.ToDecimal(Model.MaxLimit.Constant) <
                    Convert.ToDecimal(Model.MinLimit.Constant))
                {
                    ShowMessage = Visibility.Visible.ToString();
                    OKButtonCanUse = false;
                }
                else
                {
                    string limit = SetDecimalBit(decimalValue);
                    Model.InputMinValue = limit;
                }

            }
            else
            {
                // A variable minimum has no fixed value to show, so the literal text N/A is
                // stored.
                Model.InputMinValue = "N/A";
            }
        }

        /// <summary>
        /// Mirrors InputMinValueChanged for the maximum. An empty editor constant is seeded with
        /// the range top, and the same max-below-min test chooses between flagging an error and
        /// writing InputMaxValue.
        /// </summary>
        private void InputMaxValueChanged()
        {
            ShowMessage = Visibility.Collapsed.ToString();
            OKButtonCanUse = true;
            if (Model.MaxLimit.VariableType == VariableType.Constant)
            {
                object decimalValue = MaxVariableView.Model.Constant;
                if (MaxVariableView.Model.Constant == null)
                {

                    IDeviceService deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                    IAddressLabelService labelsService =
                        HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
                    MaxVariableView.Model = IoC.Resolve<VariableInfo>()
                        .Load(Model.MaxLimit, Model.DataType, deviceService, labelsService, null);
                    object min;
                    object max;
                    DataTypeHelper.GetMinMaxValue(out min, out max, Model.IntergerPlace, Model.DecimalPlace, Model.DataType);
                    MaxVariableView.Model.Init(max, min, Model.DataType, max, Model.DecimalPlace);
                    decimalValue = MaxVariableView.Model.Constant;
                }
                if (Model.IsNumericalLimit && Model.MinLimit != null &&
                    Model.MinLimit.VariableType == VariableType.Constant &&
                    Convert.ToDecimal(Model.MaxLimit.Constant) <
                    Convert.ToDecimal(Model.MinLimit.Constant))
                {
                    ShowMessage = Visibility.Visible.ToString();
                    OKButtonCanUse = false;
                }
                else
                {
                    string limit = SetDecimalBit(decimalValue);
                    Model.InputMaxValue = limit;
                }
            }
            else
            {
                Model.InputMaxValue = "N/A";
            }
        }

        /// <summary>
        /// Formats a limit with DecimalPlace digits after the point. Float and Double are rounded
        /// with an F format, so 3.14159 with 2 places gives 3.14. Other types hold scaled integers,
        /// so a point is inserted DecimalPlace digits from the right: 12345 with 2 places gives
        /// 123.45. When DecimalPlace is 0 or less, the decimal's plain text is returned.
        /// </summary>
        private string SetDecimalBit(object limitValue)
        {
            string strMax = Convert.ToDecimal(limitValue).ToString();
            Decimal decValue;
            if (Model.DecimalPlace > 0)
            {
                if (Model.DataType == DataType.Float || Model.DataType == DataType.Double)
                {
                    decValue = Convert.ToDecimal(limitValue);
                    return decValue.ToString("F" + Model.DecimalPlace);
                }
                else
                {
                    // The sign is removed before padding and inserting so it does not count as a
                    // digit, then put back in front: -123 with 2 places gives 1.23 and then -1.23.
                    if (strMax.Contains("-"))
                    {
                        strMax = strMax.Replace("-", "");
                        if (strMax.Length <= Model.DecimalPlace)
                        {
                            // Padding to DecimalPlace + 1 digits guarantees a digit before the
                            // point; for example, 7 with 3 places becomes 0007 and then 0.007.
                            strMax = strMax.PadLeft(Model.DecimalPlace + 1, '0');
                        }
                        strMax = "-" + strMax.Insert(strMax.Length - Model.DecimalPlace, ".");
                    }
                    else
                    {
                        if (strMax.Length <= Model.DecimalPlace)
                        {
                            strMax = strMax.PadLeft(Model.DecimalPlace + 1, '0');
                        }
                        strMax = strMax.Insert(strMax.Length - Model.DecimalPlace, ".");
                    }
                }
            }
            return strMax;
        }

        /// <summary>
        /// Per-type raw bounds, ignoring digit counts. String and Bool give empty strings,
        /// and so does any type not listed.
        /// </summary>
        private void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            min = string.Empty;
            max = string.Empty;
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Hex16:
                case DataType.Binary16:
                    {
                        min = (UInt16)0;
                        max = (UInt16)65535;
                        break;
                    }
                case DataType.Int16:
                    {
                        min = (Int16)(-32768);
                        max = (Int16)(32767);
                        break;
                    }
                case DataType.UInt32:
                case DataType.Hex32:
                case DataType.Binary32:
                    {
                        min = (UInt32)0;
                        max = 4294967295;
                        break;
                    }
                case DataType.Int32:
                    {
                        min = -2147483648;
                        max = 2147483647;
                        break;
                    }
                case DataType.BCD16:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(9999);
                    break;
                case DataType.BCD32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(99999999);
                    break;
                case DataType.Single:
                    min = Convert.ToSingle(Int32.MinValue);
                    max = Convert.ToSingle(Int32.MaxValue);
                    break;
                case DataType.String:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                case DataType.Double:
                    min = Convert.ToDouble(10000000000000000000);
                    max = Convert.ToDouble(10000000000000000000);
                    break;
                case DataType.UInt64:
                    min = (UInt64)0;
                    max = 18446744073709551615;
                    break;
                case DataType.Int64:
                    min = -9223372036854775808;
                    max = 9223372036854775807;
                    break;
                case DataType.Bool:
                    min = string.Empty;
                    max = string.Empty;
                    break;
            }
        }

        #endregion
        private VariableViewModel _minVariableView;
        [NotNull]
        public VariableViewModel MinVariableView
        {
            get { return _minVariableView; }
            private set
            {
                if (ReferenceEquals(_minVariableView, value))
                {
                    return;
                }
                _minVariableView = value;
                NotifyOfPropertyChange(() => MinVariableView);
            }
        }
        private VariableViewModel _maxVariableView;
       
        [NotNull]
        public VariableViewModel MaxVariableView
        {
            get { return _maxVariableView; }
            private set
            {
                if (ReferenceEquals(_maxVariableView, value))
                {
                    return;
                }
                _maxVariableView = value;
                NotifyOfPropertyChange(() => MaxVariableView);
            }
        }

        protected override object CreateView()
        {
            return new ReciptFunctionDataSetView();
        }

        /// <summary>
        /// Attaches Model's handler, which is detached again in OnViewClosed.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            // Detaches Model's handler and the two limit handlers attached in OnInitialize; the
            // handlers on the editors' own Model objects stay attached.
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.MinLimit.PropertyChanged -= MinLimit_PropertyChanged;
            Model.MaxLimit.PropertyChanged -= MaxLimit_PropertyChanged;
        }
        /// <summary>
        /// Order matters here: both editors must exist before InputMinValueChanged and
        /// InputMaxValueChanged run, because those methods read MinVariableView and
        /// MaxVariableView.
        /// </summary>
        protected override void OnInitialize()
        {
            IDeviceService deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            IAddressLabelService labelsService =
                HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
            base.OnInitialize();

            MinVariableView = IoC.Resolve<VariableViewModel>();
            MinVariableView.Model = IoC.Resolve<VariableInfo>()
                .Load(Model.MinLimit, Model.DataType, deviceService, labelsService, null);
            MinVariableView.ActivateWith(this);
            // Removing the handler before adding it keeps a single subscription if OnInitialize
            // runs again on the same limit objects.
            Model.MinLimit.PropertyChanged -= MinLimit_PropertyChanged;
            Model.MinLimit.PropertyChanged += MinLimit_PropertyChanged;

            MaxVariableView = IoC.Resolve<VariableViewModel>();
            MaxVariableView.Model = IoC.Resolve<VariableInfo>()
                .Load(Model.MaxLimit, Model.DataType, deviceService, labelsService, null);
            MaxVariableView.ActivateWith(this);
            Model.MaxLimit.PropertyChanged -= MaxLimit_PropertyChanged;
            Model.MaxLimit.PropertyChanged += MaxLimit_PropertyChanged;
            // The current texts are saved because the two change methods below rewrite them.
            // Restoring them afterwards means initialization validates the limits and seeds empty
            // constants but keeps the stored text, while ShowMessage and OKButtonCanUse keep their
            // computed state.
            string linitmax = Model.InputMaxValue;
            string linitmin = Model.InputMinValue;
            object min;
            object max;
            DataTypeHelper.GetMinMaxValue(out min, out max, Model.IntergerPlace, Model.DecimalPlace, Model.DataType);
            // Unlike UpperLowerUpdata, the editors start from the constants already stored on
            // Model's limits, so an existing entry keeps its values.
            MaxVariableView.Model.Init(max, min, Model.DataType, Model.MaxLimit.Constant, Model.DecimalPlace);
            MinVariableView.Model.Init(max, min, Model.DataType, Model.MinLimit.Constant, Model.DecimalPlace);
            // The minimum editor's data type is locked to Model's type here; the maximum editor
            // gets the same lock only when it switches to a variable.
            MinVariableView.Model.IsVariableDataTypeEditable = false;
            MinVariableView.Model.DataType = Model.DataType;
            InputMinValueChanged();
            InputMaxValueChanged();
            Model.InputMaxValue = linitmax;
            Model.InputMinValue = linitmin;
            EncodingView = IoC.Resolve<EncodingViewModel>();
            EncodingInfo encodingmodel = new EncodingInfo().Load(Model.Encoding);
            EncodingView.Model = encodingmodel;
            EncodingView.ActivateWith(EncodingView);
            MaxVariableView.Model.PropertyChanged += Model_PropertyChangedMaxVariable;
            MaxVariableView.Model.PropertyChanged += Model_PropertyChangedMaxVariable;
            MinVariableView.Model.PropertyChanged += Model_PropertyChangedMinVariable;
            MinVariableView.Model.PropertyChanged += Model_PropertyChangedMinVariable;
        }

        /// <summary>
        /// Handles the maximum editor switching between constant and variable. A variable shows N/A
        /// and is forced to Model's data type; switching back to a constant recomputes the text and
        /// the error state.
        /// </summary>
        private void Model_PropertyChangedMaxVariable(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VariableType")
            {
                if (MaxVariableView.Model.VariableType == VariableType.Variable)
                {
                    Model.InputMaxValue = "N/A";
                    MaxVariableView.Model.IsVariableDataTypeEditable = false;
                    MaxVariableView.Model.DataType = Model.DataType;
                    // Raises a change for MaxVariableView even though the reference is the same,
                    // so anything bound to it reads its values again.
                    NotifyOfPropertyChange(() => MaxVariableView);
                }
                else
                {
                    InputMaxValueChanged();
                }
            }
        }

        /// <summary>
        /// Same handling as for the maximum, applied to the minimum editor and Model.InputMinValue.
        /// </summary>
        private void Model_PropertyChangedMinVariable(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VariableType")
            {
                if (MinVariableView.Model.VariableType == VariableType.Variable)
                {
                    Model.InputMinValue = "N/A";
                    MinVariableView.Model.IsVariableDataTypeEditable = false;
                    MinVariableView.Model.DataType = Model.DataType;
                    NotifyOfPropertyChange(() => MinVariableView);
                }
                else
                {
                    InputMinValueChanged();
                }
            }
        }

        /// <summary>
        /// Listens on Model.MaxLimit itself rather than on the editor, and reacts only to a new
        /// Constant; the branch still depends on the limit's VariableType.
        /// </summary>
        private void MaxLimit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Constant")
            {
                if (Model.MaxLimit.VariableType == VariableType.Constant)
                {
                    InputMaxValueChanged();
                }
                else
                {
                    Model.InputMaxValue = "N/A";
                }
            }
        }
        /// <summary>
        /// Same handling as MaxLimit_PropertyChanged, applied to Model.MinLimit and InputMinValue.
        /// </summary>
        private void MinLimit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Constant")
            {
                if (Model.MinLimit.VariableType == VariableType.Constant)
                {
                    InputMinValueChanged();
                }
                else
                {
                    Model.InputMinValue = "N/A";
                }
            }
        }

        private void OKExecute()
        {
            TryClose(true);
        }

        /// <summary>
        /// Only Model's own validation decides; OKButtonCanUse and ShowMessage are not consulted.
        /// </summary>
        private bool OKCanExecute()
        {
            return Model.IsValid;
        }
    }
}
