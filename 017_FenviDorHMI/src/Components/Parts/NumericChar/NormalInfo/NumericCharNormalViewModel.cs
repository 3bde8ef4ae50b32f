/*
 * Drives the general settings panel of a numeric or character part: it wraps a
 * NumericCharNormalInfo model and hosts child view models for the read address, the write address,
 * the numeric limit and the numeric operator, all kept active together. OnInitialize resolves each
 * child, hands it the matching sub-object of the model and subscribes to the model's events. After
 * that, the handlers keep the data type, the filter read-only flag and the password data type in
 * step across the model and the address views. Edits to limits or operator settings recompute the
 * minimum and maximum input values shown by the limit view, scaled through the ratio or zoom
 * operator and the decimal count. Data-type and character-setting messages arrive through the
 * event aggregator, and operation-mode changes are published back out through it.
 */
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.NumericLimit;
using FenviDor.Hmi.Components.Parts.NumericChar.Message;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo
{
    /// <summary>
    /// Conductor whose children all stay active at once, so the address, limit and operator editors
    /// show side by side; it also routes locating requests to those children and listens for two
    /// message types from the event aggregator.
    /// </summary>
    public sealed class NumericCharNormalViewModel :
        ConductorWithModel<object, NumericCharNormalInfo>.Collection.AllActive, ILocator, IHandle<NumericCharDataTypeChangedMessage>, IHandle<NumericCharCharSettingChangedMessage>
    {
        /// <summary>
        /// Creates the child view models in OnInitialize and again when the write address is bound
        /// later; the constructor rejects a null resolver so these calls cannot fail on a missing
        /// container.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Recomputed on every read from the model's current validation state, so it holds no
        /// cached text.
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

        /// <summary>
        /// Filled once in the constructor from Fetch() and offered as the choices for the password
        /// data type.
        /// </summary>
        public NumericCharPasswordDataTypeCollection NumericCharPasswordDataTypeCollection { get; set; }

        private AddressViewModel _readAddressView;
        /// <summary>
        /// Editor for the read address; after OnInitialize it shares the model's ReadAddress object
        /// rather than holding a copy, so edits made through it land directly in the model.
        /// </summary>
        public AddressViewModel ReadAddressView
        {
            get => _readAddressView;

            set
            {
                // Assigning the same instance again returns early and raises no change
                // notification.
                if (ReferenceEquals(_readAddressView, value))
                    return;

                _readAddressView = value;

                NotifyOfPropertyChange(() => ReadAddressView);
            }
        }

        private AddressViewModel _writeAddressView;
        /// <summary>
        /// Editor for the separate write address; it is resolved in every OnInitialize call, but it
        /// only gets a model once BindWriteAddressView runs.
        /// </summary>
        public AddressViewModel WriteAddressView
        {
            get => _writeAddressView;

            set
            {
                if (ReferenceEquals(_writeAddressView, value))
                    return;

                _writeAddressView = value;

                NotifyOfPropertyChange(() => WriteAddressView);
            }
        }
        private DataType _dataType;
        /// <summary>
        /// This view model's own DataType, set from NumericCharDataTypeChangedMessage; it is stored
        /// apart from Model.DataType, which drives the address and operator views.
        /// </summary>
        public DataType DataType
        {
            get => _dataType;

            set
            {
                if (_dataType == value)
                    return;

                _dataType = value;

                NotifyOfPropertyChange(() => DataType);
            }
        }

        /// <summary>
        /// Fills both data-type collections up front so the view can bind to them before
        /// OnInitialize has run.
        /// </summary>
        public NumericCharNormalViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonViewModel.DisplayName}");
            NumericCharPasswordDataTypeCollection = NumericCharPasswordDataTypeCollection.Fetch();
            NumericCharDataTypeCollection = NumericCharDataTypeCollection.Fetch();
        }

        /// <summary>
        /// Filled once in the constructor and offered as the choices for the normal, non-password
        /// data type.
        /// </summary>
        public NumericCharDataTypeCollection NumericCharDataTypeCollection { get; set; }

        private NumericLimitViewModel _numericLimitView;
        /// <summary>
        /// Editor for the minimum and maximum limits; ModelOnChildChanged checks this for null,
        /// because limit recomputation can only write into it once OnInitialize has assigned it.
        /// </summary>
        public NumericLimitViewModel NumericLimitView
        {
            get => _numericLimitView;

            set
            {
                if (ReferenceEquals(_numericLimitView, value))
                    return;

                _numericLimitView = value;

                NotifyOfPropertyChange(() => NumericLimitView);
            }
        }

        private NumericOperatorViewModel _numericOperatorView;
        /// <summary>
        /// Editor for the ratio or zoom operator; it receives OperationAttrib and DataType from
        /// this class so it can react to mode and type changes.
        /// </summary>
        public NumericOperatorViewModel NumericOperatorView
        {
            get => _numericOperatorView;

            set
            {
                if (ReferenceEquals(_numericOperatorView, value))
                    return;

                _numericOperatorView = value;

                NotifyOfPropertyChange(() => NumericOperatorView);
            }
        }
        private OperationAttrib _operationAttrib;
        /// <summary>
        /// Setting this also notifies IsNumericOperator, because that property depends on the
        /// operation mode.
        /// </summary>
        public OperationAttrib OperationAttrib
        {
            get => _operationAttrib;

            set
            {
                if (_operationAttrib == value)
                    return;

                _operationAttrib = value;

                NotifyOfPropertyChange(() => OperationAttrib);
                NotifyOfPropertyChange(() => IsNumericOperator);
            }
        }

        private bool _usePassword;
        /// <summary>
        /// Mirrors Model.IsPassWord as read in OnInitialize; a change also notifies
        /// NumericCharVisible, because a password numeric input hides the numeric settings.
        /// </summary>
        public bool UsePasseord
        {
            get => _usePassword;

            set
            {
                if (_usePassword == value)
                    return;

                _usePassword = value;
                NotifyOfPropertyChange(() => UsePasseord);
                NotifyOfPropertyChange(() => NumericCharVisible);
            }

        }
        protected override void OnInitialize()
        {
            // Children are created here rather than in the constructor, because Model is assigned
            // after construction and each child needs a sub-object of it.
            base.OnInitialize();
            //通讯地址
            ReadAddressView = _resolver.Resolve<AddressViewModel>();
            //传入读写地址给读写地址ViewModel赋值，使读地址和读写地址公用一个Model
            ReadAddressView.Model = Model.ReadAddress;
            // Example of the length flag below: with OperationAttrib NumericInput and IsPassWord
            // false it is true; with NumericInput and a password, or with CharInput, it is false.
            ReadAddressView.Model.IsFormulaIsVisibilit = true;
            ReadAddressView.Model.UpdateAddressLength((Model.OperationAttrib == OperationAttrib.NumericInput
                || Model.OperationAttrib == OperationAttrib.NumericDisplay) && !Model.IsPassWord);
            // Raw can be null when no device address has been chosen yet, so the filter and bit
            // options are only set when it exists.
            if (ReadAddressView.Model.Raw != null)
            {
                ReadAddressView.Model.Raw.IsFilterReadOnly = Model.IsFilterReadOnly;
                ReadAddressView.Model.Raw.UseWordRegisterAsBit = false;
            }
            ActivateItem(ReadAddressView);
            // The write editor is resolved even when read and write addresses are the same, so
            // IsReadAndWriteAddressDifferent can bind it later without creating it.
            WriteAddressView = _resolver.Resolve<AddressViewModel>();
            if (Model.IsReadAndWriteAddressDifferent)
            {
                BindWriteAddressView();
            }

            //数值范围
            NumericLimitView = _resolver.Resolve<NumericLimitViewModel>();
            // The limit editor gets the model's own NumericLimit object, and CanInputValue lets
            // the user type the bounds directly.
            NumericLimitView.Model = Model.NumericLimit;
            NumericLimitView.CanInputValue = true;
            // Gives the limit bounds the data type that the model currently holds, before the
            // limit view is activated.
            Model.InitNumericLimitDataType();
            ActivateItem(NumericLimitView);

            //数值运算
            NumericOperatorView = _resolver.Resolve<NumericOperatorViewModel>();
            // The operator editor receives the current mode and data type here; later changes
            // reach it through Model_PropertyChanged and ModelOnPropertyChanged.
            NumericOperatorView.Model = Model.NumericOperator;
            NumericOperatorView.OperationAttrib = Model.OperationAttrib;
            NumericOperatorView.DataType = Model.DataType;
            ActivateItem(NumericOperatorView);

            // Each handler is removed before it is added, so calling OnInitialize again does not
            // subscribe twice and run the handlers twice per change.
            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;
            Model.ReadAddress.ChildChanged -= ReadAddress_ChildChanged;
            Model.ReadAddress.ChildChanged += ReadAddress_ChildChanged;
            // Pushes the initial data type into the address editors, because the DataType handler
            // below only reacts to later changes.
            ReadAddressView.Model.DataType = Model.DataType;
            if (Model.IsReadAndWriteAddressDifferent)
                WriteAddressView.Model.DataType = Model.DataType;
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            // The handlers are attached before these assignments, so any DataType change
            // notification they raise is passed on to the operator and address views.
            UsePasseord = Model.IsPassWord;
            //密码使用其他的数据类型
            if (UsePasseord)
            {
                // Password mode replaces the normal data type with PasswordDataType, so the
                // address and operator views use the password type.
                Model.DataType = Model.PasswordDataType;
            }
        }

        /// <summary>
        /// update DataType when ReadAddress changed
        /// </summary>
        private void ReadAddress_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Runs on every change inside ReadAddress and rebuilds three things from the current
            // state: the data type taken from a tag, the data type taken from a formula, and the
            // filter read-only flag.
            var variableTagManager = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
            // DeviceId is nullable; the tag lookup below needs both a Raw address and a device to
            // resolve the tag name against.
            if (Model.ReadAddress?.Raw != null && Model.ReadAddress.Raw.DeviceId != null)
            {
                if (variableTagManager.IsVariableTagNameExists(Model.ReadAddress.Raw.TagName, (Guid)Model.ReadAddress.Raw.DeviceId))
                {
                    var item = variableTagManager.GetVariableTagByName(Model.ReadAddress.Raw.TagName, (Guid)Model.ReadAddress.Raw.DeviceId);
                    // The tag's own data type selects a register, and that register's
                    // DefaultDataType becomes the part's data type; if no register matches, the
                    // data type stays unchanged.
                    var register = variableTagManager.GetRegisterByVariableTagItemDataType((Guid)Model.ReadAddress.Raw.DeviceId, item.DataType);
                    if (register != null)
                        Model.DataType = register.DefaultDataType;
                }
            }
            // For a formula address, only a switch into formula mode or a change of recipe address
            // or path resets the data type; any other formula edit leaves it alone.
            if (Model.ReadAddress.IsFormula)
            {
                if (e.PropertyChangedArgs.PropertyName == "IsFormula" || e.PropertyChangedArgs.PropertyName == "RecipeAddress" || e.PropertyChangedArgs.PropertyName == "RecipePath")
                {
                    // String and ASCII addresses cannot feed a numeric value, so they fall back to
                    // Int16; any other address type is copied as is.
                    if (Model.ReadAddress.DataType.Value == DataType.String || Model.ReadAddress.DataType.Value == DataType.ASCII)
                    {
                        Model.DataType = DataType.Int16;
                    }
                    else
                    {
                        Model.DataType = Model.ReadAddress.DataType.Value;
                    }
                }
            }
            // The flag is first cleared and then set again only for an input mode on a device that
            // IsSuperConVariableTag accepts; display modes therefore always end up with it false.
            Model.IsFilterReadOnly = false;
            if (Model.OperationAttrib == OperationAttrib.NumericInput || Model.OperationAttrib == OperationAttrib.CharInput)
            {
                if (Model.ReadAddress != null && Model.ReadAddress.Raw != null)
                {
                    if (Model.ReadAddress.Raw.DeviceId != Guid.Empty && Model.ReadAddress.Raw.DeviceId != null)
                    {
                        if (VariableTagManager.Instance.IsSuperConVariableTag((Guid)Model.ReadAddress.Raw.DeviceId))
                        {
                            Model.IsFilterReadOnly = true;
                        }
                    }
                }
            }
            // Copies the recomputed flag into the address editor's Raw object, which shares the
            // model's ReadAddress after OnInitialize.
            if (Model.ReadAddress?.Raw != null)
            {
                ReadAddressView.Model.Raw.IsFilterReadOnly = Model.IsFilterReadOnly;
            }
        }

        /// <summary>
        /// event handler when property changed
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Fans a model data-type change out to the operator view, both address editors and the
            // IsNumericOperator binding; the write editor is skipped while it has no model.
            if (e.PropertyName == "DataType")
            {
                NotifyOfPropertyChange(() => IsNumericOperator);
                NumericOperatorView.DataType = Model.DataType;
                ReadAddressView.Model.DataType = Model.DataType;
                NotifyOfPropertyChange(() => ReadAddressView);
                if (WriteAddressView?.Model != null)
                {
                    WriteAddressView.Model.DataType = Model.DataType;
                    NotifyOfPropertyChange(() => WriteAddressView);
                }
            }
            // On a mode change the filter read-only rule is applied again in the same way as in
            // ReadAddress_ChildChanged, because the rule depends on whether the mode is an input
            // mode.
            if (e.PropertyName == "OperationAttrib")
            {
                Model.IsFilterReadOnly = false;
                if (Model.OperationAttrib == OperationAttrib.NumericInput || Model.OperationAttrib == OperationAttrib.CharInput)
                {
                    if (Model.ReadAddress != null && Model.ReadAddress.Raw != null)
                    {
                        if (Model.ReadAddress.Raw.DeviceId != Guid.Empty && Model.ReadAddress.Raw.DeviceId != null)
                        {
                            if (VariableTagManager.Instance.IsSuperConVariableTag((Guid)Model.ReadAddress.Raw.DeviceId))
                            {
                                Model.IsFilterReadOnly = true;
                            }
                        }
                    }
                }
                if (Model.ReadAddress?.Raw != null)
                {
                    ReadAddressView.Model.Raw.IsFilterReadOnly = Model.IsFilterReadOnly;
                }
                // In a numeric mode with a password set, the data type is replaced with
                // PasswordDataType; switching to a character mode leaves the data type as it is.
                if (Model.OperationAttrib == OperationAttrib.NumericInput || Model.OperationAttrib == OperationAttrib.NumericDisplay)
                {
                    if (Model.ReadAddress != null)
                    {
                        if (Model.IsPassWord)
                        {
                            Model.DataType = Model.PasswordDataType;
                        }
                    }
                }
            }
            // Turning the password on puts PasswordDataType into the data type; turning it off
            // leaves the current value in place.
            if (e.PropertyName == "IsPassWord")
            {
                if (Model.IsPassWord)
                {
                    Model.DataType = Model.PasswordDataType;
                }
            }
        }

        /// <summary>
        /// Model child changed
        /// </summary>
        private void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Handles the same formula rule as ReadAddress_ChildChanged, but reached through the
            // model's ChildChanged event and applied only when the changed child is ReadAddress.
            if (e.ChildObject == Model.ReadAddress)
            {
                if (Model.ReadAddress.IsFormula &&
                (e.PropertyChangedArgs.PropertyName == "IsFormula"
                || e.PropertyChangedArgs.PropertyName == "RecipeAddress"
                || e.PropertyChangedArgs.PropertyName == "RecipePath"))
                {
                    if (Model.ReadAddress.DataType.Value == DataType.String || Model.ReadAddress.DataType.Value == DataType.ASCII)
                    {
                        Model.DataType = DataType.Int16;
                    }
                    else
                    {
                        Model.DataType = Model.ReadAddress.DataType.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Reading this property has a side effect: for a Binary or Hex type in NumericInput mode
        /// it switches the model's numerical operator off, then returns false so the operator
        /// choice is disabled.
        /// </summary>
        public bool IsNumericOperator
        {
            get
            {
                //以下类型不可选择数值运算
                var result = (Model.DataType == DataType.Binary16
                    || Model.DataType == DataType.Binary32
                    || Model.DataType == DataType.Hex16
                    || Model.DataType == DataType.Hex32)
                    && Model.OperationAttrib == OperationAttrib.NumericInput;
                // Example: DataType Hex16 with NumericInput gives result true,
                // UseNumericalOperator becomes false and the property returns false; the same type
                // in NumericDisplay returns true.
                if (result)
                {
                    Model.NumericOperator.UseNumericalOperator = false;
                }
                return !result;
            }
        }

        /// <summary>
        /// Binds the write editor and copies the current data type into it, but only while the
        /// model says the two addresses differ; otherwise nothing happens.
        /// </summary>
        public void IsReadAndWriteAddressDifferent()
        {
            if (Model.IsReadAndWriteAddressDifferent)
            {
                BindWriteAddressView();
                WriteAddressView.Model.DataType = Model.DataType;
            }
        }

        /// <summary>
        /// Binds the write address view to the model's write address and activates it.
        /// </summary>
        private void BindWriteAddressView()
        {
            // The write editor shares the model's WriteAddress object; unlike the read address,
            // the length flag here depends only on the numeric mode and not on the password.
            WriteAddressView.Model = Model.WriteAddress;
            WriteAddressView.Model.IsFormulaIsVisibilit = true;
            WriteAddressView.Model.UpdateAddressLength(Model.OperationAttrib == OperationAttrib.NumericInput
            || Model.OperationAttrib == OperationAttrib.NumericDisplay);
            // Raw may be null before an address is chosen, so the word-as-bit option is set only
            // when it exists.
            if (WriteAddressView.Model.Raw != null)
            {
                WriteAddressView.Model.Raw.UseWordRegisterAsBit = false;
            }
            ActivateItem(WriteAddressView);
        }
        /// <summary>
        /// Runs the base handling first, then announces the new mode to other parts through the
        /// event aggregator and updates the visibility binding and the operator editor.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == "OperationAttrib")
            {
                EventAggregator.Publish(new NumericCharOperationAttribChangedMessage(Model.OperationAttrib));
                NotifyOfPropertyChange(() => NumericCharVisible);
                NumericOperatorView.OperationAttrib = Model.OperationAttrib;
            }
        }

        /// <summary>
        /// Ignored in password mode so that the password data type is not overwritten; null
        /// messages are ignored too.
        /// </summary>
        public void Handle(NumericCharDataTypeChangedMessage message)
        {
            if (message != null && !Model.IsPassWord)
            {
                DataType = message.DataType;
                // The address editors receive Model.DataType, not the message value, so they
                // follow the model rather than this view model's own DataType property.
                ReadAddressView.Model.DataType = Model.DataType;
                if (WriteAddressView?.Model != null)
                {
                    WriteAddressView.Model.DataType = Model.DataType;
                }
            }
        }

        /// <summary>
        /// Only the character modes recompute the number of words the address occupies, since a
        /// character setting changes the address length.
        /// </summary>
        public void Handle(NumericCharCharSettingChangedMessage message)
        {
            //发生改变时，判断地址偏移量字符
            if (Model.OperationAttrib == OperationAttrib.CharDisplay || Model.OperationAttrib == OperationAttrib.CharInput)
            {
                Model.UpdateAddressOccupiedWords();
            }

        }
        /// <summary>
        /// Takes one frame from the locating context and forwards the rest to the child that owns
        /// it; an empty context or an unknown frame gives an already completed task.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                return TaskExtensions.FromResult();
            }

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            //地址
            if (frame == NumericCharNormalLocationTable.ReadAddress)
            {
                // An address frame is forwarded only when deeper frames remain; otherwise locating
                // stops at this panel.
                if (locatingContext.HasFrame)
                {
                    return ReadAddressView.Locate(locatingContext, token, errorCallback);
                }
            }
            else if (frame == NumericCharNormalLocationTable.WriteAddress)
            {
                if (locatingContext.HasFrame)
                {
                    return WriteAddressView.Locate(locatingContext, token, errorCallback);
                }
            }
            //数据范围
            else if (frame == NumericCharNumericSetLocationTable.LimitValue)
            {
                // Limit and operator frames are forwarded even when no frames remain, leaving the
                // child to handle an empty context.
                return NumericLimitView.Locate(locatingContext, token, errorCallback);
            }
            //数值运算
            else if (frame == NumericCharNumericSetLocationTable.NumericalOperator)
            {
                return NumericOperatorView.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }

        #region 数值范围

        /// <summary>
        /// Every child change of the model recomputes both displayed bounds; the minimum goes first
        /// because InputMaxValueChanged compares against the minimum just written.
        /// </summary>
        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            if (NumericLimitView != null)
            {
                InputMinValueChanged(e);
                InputMaxValueChanged(e);
            }
        }

        /// <summary>
        /// Writes the displayed minimum, or "N/A" when CanCaculateInputMinValue refuses; that
        /// refusal is written even when the changed child does not concern the minimum.
        /// </summary>
        private void InputMinValueChanged(Csla.Core.ChildChangedEventArgs e)
        {
            if (CanCaculateInputMinValue())
            {
                if (Model.DataType == DataType.Binary16
                    || Model.DataType == DataType.Binary32
                    || Model.DataType == DataType.Hex16
                    || Model.DataType == DataType.Hex32)
                {
                    // Binary and Hex types only react to the minimum limit itself and show it in
                    // hexadecimal without scaling, for example 255 shown as FF; a negative
                    // constant makes Convert.ToUInt32 throw OverflowException.
                    if (e.ChildObject != Model.NumericLimit.MinLimit)
                        return;

                    var minLimitValue = Convert.ToUInt32(Model.NumericLimit.MinLimit.Constant);
                    NumericLimitView.InputMinValue = String.Format("{0:X}", minLimitValue);
                }
                else
                {
                    // Other types react to any object that feeds the computation: either limit,
                    // the operator, or its ratio minimum, gain or offset; changes to anything else
                    // are ignored.
                    if (e.ChildObject != Model.NumericLimit.MinLimit
                        && e.ChildObject != Model.NumericLimit.MaxLimit
                        && e.ChildObject != Model.NumericOperator
                        && e.ChildObject != Model.NumericOperator?.NumericOperator
                        && e.ChildObject != Model.NumericOperator?.NumericOperator?.RatioConversion?.MinValue
                        && e.ChildObject != Model.NumericOperator?.NumericOperator?.Zoom?.GainValue
                        && e.ChildObject != Model.NumericOperator?.NumericOperator?.Zoom?.OffsetValue
                        )
                        return;

                    var inputMinValue = CaculateInputMinValue();
                    NumericLimitView.InputMinValue = inputMinValue;
                }
            }
        }

        /// <summary>
        /// 计算显示最小值
        /// </summary>
        private string CaculateInputMinValue()
        {
            // Three paths: with ratio conversion, the ratio's own minimum replaces the limit; with
            // zoom, limit times gain plus offset; otherwise the raw limit is formatted through
            // SetDecimalBit.
            string inputMinValue;
            var minLimitValue = Model.NumericLimit.MinLimit.Constant;
            if (Model.NumericOperator.UseNumericalOperator)
            {
                if (Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation)
                {
                    decimal value = Convert.ToDecimal(Model.NumericOperator.NumericOperator.RatioConversion.MinValue.Constant);
                    inputMinValue = value.ToString($"F{Model.DecimalValue}");
                }
                else if (Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom)
                {
                    // Example: minimum 10, gain 2, offset 5 and DecimalValue 1 give 10 * 2 + 5 =
                    // 25, shown as "25.0".
                    decimal value = Convert.ToDecimal(minLimitValue) * Convert.ToDecimal(Model.NumericOperator.NumericOperator.Zoom.GainValue.Constant) + Convert.ToDecimal(Model.NumericOperator.NumericOperator.Zoom.OffsetValue.Constant);
                    inputMinValue = value.ToString($"F{Model.DecimalValue}");
                }
                else
                {
                    inputMinValue = SetDecimalBit(minLimitValue);
                }
            }
            else
            {
                inputMinValue = SetDecimalBit(minLimitValue);
            }
            return inputMinValue;
        }

        /// <summary>
        /// 能否计算最小值
        /// </summary>
        private bool CanCaculateInputMinValue()
        {
            // Gives false and writes "N/A" when the minimum limit is not a constant, or when the
            // active ratio or zoom operator takes a needed input from a variable, since no fixed
            // number exists to show.
            if (Model.NumericLimit.MinLimit.VariableType == VariableType.Constant)
            {
                if (Model.NumericOperator.UseNumericalOperator &&
                    Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation &&
                    Model.NumericOperator.NumericOperator?.RatioConversion?.MinValue?.VariableType == VariableType.Variable)
                {
                    NumericLimitView.InputMinValue = "N/A";
                    return false;
                }

                if (Model.NumericOperator.UseNumericalOperator &&
                    Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom &&
                    (Model.NumericOperator.NumericOperator?.Zoom?.OffsetValue?.VariableType == VariableType.Variable ||
                     Model.NumericOperator.NumericOperator?.Zoom?.GainValue?.VariableType == VariableType.Variable))
                {
                    NumericLimitView.InputMinValue = "N/A";
                    return false;
                }
                return true;
            }
            else
            {
                NumericLimitView.InputMinValue = "N/A";
                return false;
            }
        }

        /// <summary>
        /// Mirrors InputMinValueChanged for the maximum and also keeps the displayed pair ordered,
        /// using the minimum that is already shown.
        /// </summary>
        private void InputMaxValueChanged(Csla.Core.ChildChangedEventArgs e)
        {
            if (CanCaculateInputMaxValue())
            {
                if (Model.DataType == DataType.Binary16
                || Model.DataType == DataType.Binary32
                || Model.DataType == DataType.Hex16
                || Model.DataType == DataType.Hex32)
                {
                    // Binary and Hex types show the maximum limit in hexadecimal without scaling
                    // or ordering, for example 4096 shown as 1000.
                    if (e.ChildObject != Model.NumericLimit.MaxLimit)
                        return;

                    var maxLimitValue = Convert.ToUInt32(Model.NumericLimit.MaxLimit.Constant);
                    NumericLimitView.InputMaxValue = String.Format("{0:X}", maxLimitValue);
                }
                else
                {
                    if (e.ChildObject != Model.NumericLimit.MaxLimit
                        && e.ChildObject != Model.NumericLimit.MinLimit
                        && e.ChildObject != Model.NumericOperator
                        && e.ChildObject != Model.NumericOperator?.NumericOperator
                        && e.ChildObject != Model.NumericOperator?.NumericOperator?.RatioConversion?.MaxValue
                        && e.ChildObject != Model.NumericOperator?.NumericOperator?.Zoom?.GainValue
                        && e.ChildObject != Model.NumericOperator?.NumericOperator?.Zoom?.OffsetValue
                        )
                        return;

                    var inputMaxValue = CaculateInputMaxValue();
                    // If the shown minimum parses as a number and the new maximum is smaller, the
                    // two displayed strings swap: minimum "10.00" and computed maximum "5.00" end
                    // as minimum "5.00" and maximum "10.00"; an "N/A" minimum skips the check.
                    if (decimal.TryParse(NumericLimitView.InputMinValue, out decimal minvalue))
                    {
                        if (Convert.ToDecimal(inputMaxValue) < minvalue)
                        {
                            NumericLimitView.InputMaxValue = NumericLimitView.InputMinValue;
                            NumericLimitView.InputMinValue = inputMaxValue;
                        }
                        else
                        {
                            NumericLimitView.InputMaxValue = inputMaxValue;
                        }
                    }
                    else
                    {
                        NumericLimitView.InputMaxValue = inputMaxValue;
                    }
                }
            }
        }

        /// <summary>
        /// 计算显示最大值
        /// </summary>
        private string CaculateInputMaxValue()
        {
            // Same three paths as CaculateInputMinValue, using the ratio's maximum or the maximum
            // limit instead.
            string inputMaxValue;
            var maxLimitValue = Model.NumericLimit.MaxLimit.Constant;
            if (Model.NumericOperator.UseNumericalOperator)
            {
                if (Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation)
                {
                    decimal value = Convert.ToDecimal(Model.NumericOperator.NumericOperator.RatioConversion.MaxValue.Constant);
                    inputMaxValue = value.ToString($"F{Model.DecimalValue}");
                }
                else if (Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom)
                {
                    // Example: maximum 100, gain 0.5, offset -10 and DecimalValue 2 give 100 * 0.5
                    // - 10 = 40, shown as "40.00".
                    decimal value = Convert.ToDecimal(maxLimitValue) * Convert.ToDecimal(Model.NumericOperator.NumericOperator.Zoom.GainValue.Constant) + Convert.ToDecimal(Model.NumericOperator.NumericOperator.Zoom.OffsetValue.Constant);
                    inputMaxValue = value.ToString($"F{Model.DecimalValue}");
                }
                else
                {
                    inputMaxValue = SetDecimalBit(maxLimitValue);
                }
            }
            else
            {
                inputMaxValue = SetDecimalBit(maxLimitValue);
            }
            return inputMaxValue;
        }

        /// <summary>
        ///能否计算最大值
        /// </summary>
        private bool CanCaculateInputMaxValue()
        {
            // Same rules as CanCaculateInputMinValue, applied to the maximum limit, the ratio
            // maximum and the zoom inputs, writing "N/A" into InputMaxValue when it refuses.
            if (Model.NumericLimit.MaxLimit.VariableType == VariableType.Constant)
            {
                if (Model.NumericOperator.UseNumericalOperator &&
                    Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation &&
                    Model.NumericOperator.NumericOperator?.RatioConversion?.MaxValue?.VariableType == VariableType.Variable)
                {
                    NumericLimitView.InputMaxValue = "N/A";
                    return false;
                }

                if (Model.NumericOperator.UseNumericalOperator &&
                    Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom &&
                    (Model.NumericOperator.NumericOperator?.Zoom?.OffsetValue?.VariableType == VariableType.Variable ||
                     Model.NumericOperator.NumericOperator?.Zoom?.GainValue?.VariableType == VariableType.Variable))
                {
                    NumericLimitView.InputMaxValue = "N/A";
                    return false;
                }
                return true;
            }
            else
            {
                NumericLimitView.InputMaxValue = "N/A";
                return false;
            }
        }

        /// <summary>
        /// 在显示值中给小数点预留位置
        /// </summary>
        private string SetDecimalBit(object limitValue)
        {
            // Treats an integer limit as a scaled value and inserts a decimal point DecimalValue
            // digits from the right; with DecimalValue zero or below, the plain number is
            // returned.
            var valueDisplay = Convert.ToDecimal(limitValue).ToString();
            if (Model.DecimalValue <= 0)
                return valueDisplay;

            // Float and Double values already carry their fraction, so they are only rounded to
            // DecimalValue places, for example 3.14159 with 2 shown as "3.14".
            if (Model.DataType == DataType.Float || Model.DataType == DataType.Double)
            {
                var value = Convert.ToDecimal(limitValue);
                return value.ToString($"F{Model.DecimalValue}");
            }

            // The sign is removed before padding so that the zeros go between the sign and the
            // digits: -5 with DecimalValue 2 becomes "5", then "005", then "-0.05".
            if (valueDisplay.Contains("-"))
            {
                valueDisplay = valueDisplay.Replace("-", "");
                if (valueDisplay.Length <= Model.DecimalValue)
                {
                    valueDisplay = valueDisplay.PadLeft(Model.DecimalValue + 1, '0');
                }
                valueDisplay = "-" + valueDisplay.Insert(valueDisplay.Length - Model.DecimalValue, ".");
            }
            else
            {
                // Short values are padded to DecimalValue + 1 digits so one digit stays before the
                // point: 5 with 2 becomes "005", then "0.05"; 1234 with 2 becomes "12.34".
                if (valueDisplay.Length <= Model.DecimalValue)
                {
                    valueDisplay = valueDisplay.PadLeft(Model.DecimalValue + 1, '0');
                }
                valueDisplay = valueDisplay.Insert(valueDisplay.Length - Model.DecimalValue, ".");
            }
            return valueDisplay;
        }
        #endregion

        /// <summary>
        /// Numeric settings are visible only for NumericDisplay, or for NumericInput without a
        /// password; every character mode and a password numeric input collapse them.
        /// </summary>
        public Visibility NumericCharVisible
        {
            get
            {
                if (Model.OperationAttrib != OperationAttrib.NumericDisplay && (Model.OperationAttrib != OperationAttrib.NumericInput || UsePasseord)
                    )
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Maps each of the four operation modes to a help key of the same name; any other mode
        /// yields null.
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                switch (Model.OperationAttrib)
                {
                    case OperationAttrib.NumericDisplay:
                        return "NumericDisplay";
                    case OperationAttrib.NumericInput:
                        return "NumericInput";
                    case OperationAttrib.CharDisplay:
                        return "CharDisplay";
                    case OperationAttrib.CharInput:
                        return "CharInput";
                    default:
                        return null;
                }
            }
        }
    }
}
