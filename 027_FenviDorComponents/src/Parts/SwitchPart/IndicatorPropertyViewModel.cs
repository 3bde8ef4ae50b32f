/*
 * Backs the indicator page of a switch part. It keeps the model's same-as-switch-address option in
 * line with the switch's enabled state and actions, maps bit-register logic onto the two bit
 * states and tracks the selected state. It also bounds the word condition inputs for multi-bit
 * combine registers. The constructor computes limits, visibility and switch address once.
 * OnViewOpened hooks model events directly and switchPropertyInfo and its ActionList through weak
 * event managers, which ReceiveWeakEvent routes by manager type. Limits go both to bindings and
 * straight into the view's WordConditionBox.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using Csla.Core;
using FenviDor.WeakEventManagers;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Model events use plain handlers added on open and removed on close. Events from
    /// switchPropertyInfo and its ActionList arrive through weak event managers via
    /// IWeakEventListener, and the tag text source message through IHandle.
    /// </summary>
    public class IndicatorPropertyViewModel : ScreenBase<IndicatorPropertyInfo>, IHandle<TagTextSourceUsingTypeChangedMessage>, IWeakEventListener
    {
        /// <summary>
        /// Used only to jump to the tag view of a clicked state.
        /// </summary>
        readonly IIndicatorAndTagConductor conductorVM;
        /// <summary>
        /// May be null; every use checks it, and with null the same-as-switch option stays hidden.
        /// </summary>
        readonly SwitchPropertyInfo switchPropertyInfo;
        /// <summary>
        /// Optional injected view; when null, CreateView builds a new IndicatorPropertyView.
        /// </summary>
        private readonly IIndicatorPropertyView _view;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndicatorPropertyViewModel"/> class.
        /// </summary>
        /// <param name="indicatorProperty">The indicator property.</param>
        /// <param name="conductorVM"></param>
        /// <param name="switchPropertyInfo"></param>
        /// <param name="view"></param>
        public IndicatorPropertyViewModel(IndicatorPropertyInfo indicatorProperty, IIndicatorAndTagConductor conductorVM, SwitchPropertyInfo switchPropertyInfo, IIndicatorPropertyView view = null)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel.DisplayName}");
            this.conductorVM = conductorVM;
            this.switchPropertyInfo = switchPropertyInfo;
            _view = view;
            // Model has to be set before the calls below, since each of them reads it.
            Model = indicatorProperty;
            // Runs before any view is attached; GetView then creates one through CreateView, so
            // the limits reach its word condition box.
            CalculateWordConditionBoxConstantValue();
            // Run once now so the values are right before any listener is attached; OnViewOpened
            // repeats both after hooking the events.
            UpdateSameAsSwitchVisibility();
            UpdateSwitchAddress();
        }
        #region SameAsSwitchAddress
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Attached on every open and detached in OnViewClosed, so the model's own events only
            // reach this view model while its view is open.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ChildChanged += Model_ChildChanged;
            if (switchPropertyInfo != null)
            {
                // An empty property name subscribes to every property change;
                // switchPropertyInfo_PropertyChanged then keeps only SwitchFunctionIsEnabled.
                PropertyChangedEventManager.AddListener(switchPropertyInfo, this, string.Empty);
                if (switchPropertyInfo.ActionList != null)
                {
                    // The same ActionList is watched both for added or removed actions and for
                    // edits inside its items; ReceiveWeakEvent tells the two apart by manager
                    // type.
                    CollectionChangedEventManager.AddListener(switchPropertyInfo.ActionList, this);
                    ChildChangedEventManager.AddListener(switchPropertyInfo.ActionList, this);

                }
            }

            // Picks up changes made while no listener was attached.
            UpdateSameAsSwitchVisibility();
            UpdateSwitchAddress();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ChildChanged -= Model_ChildChanged;
        }

        void switchPropertyInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the enabled flag matters here; action changes arrive through the ActionList
            // listeners instead.
            if (e.PropertyName == SwitchPropertyInfo.SwitchFunctionIsEnabledProperty.Name)
            {
                UpdateSameAsSwitchVisibility();
            }
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The register type decides which visibility rule applies, which branch
            // BitRegisterIsPositiveLogic reads and which help key is returned, so all three are
            // refreshed.
            if (e.PropertyName == IndicatorPropertyInfo.RegisterControlTypeProperty.Name)
            {
                UpdateSameAsSwitchVisibility();
                NotifyOfPropertyChange(() => BitRegisterIsPositiveLogic);
                NotifyOfPropertyChange(() => HelpContextKey);
            }

            // The input limits depend on the register type; a state count change also reruns the
            // calculation so the states present at that moment are clamped again.
            if (e.PropertyName == IndicatorPropertyInfo.RegisterControlTypeProperty.Name || e.PropertyName == IndicatorPropertyInfo.StateCountProperty.Name)
            {
                CalculateWordConditionBoxConstantValue();
            }
        }

        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Only edits to the MultiCombineAddress child that change its data type or combined
            // bit count shift the limits; other child changes are ignored.
            if (e.ChildObject != null && e.ChildObject == Model.MultiCombineAddress && e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.MultiBitCombineDataTypeProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.CombinedBitsCountProperty.Name)
                {
                    CalculateWordConditionBoxConstantValue();
                }
            }
        }

        /// <summary>
        /// 根据类型和可用功能更新开关相同地址属性的值
        /// </summary>
        private void UpdateSwitchAddress()
        {
            // The model does the work; this only triggers it after each change that may alter the
            // switch actions.
            Model.NotifyUpdateSwitchAddress();
        }

        /// <summary>
        /// Gets a value indicating whether BitRegisterIsPositiveLogic.
        /// </summary>
        public bool BitRegisterIsPositiveLogic
        {
            // For a bit register the logic is positive when the first state's bit is off, or when
            // there are no states yet: states [false, true] give true, [true, false] give false.
            // Other register types read the bit of SelectedStateInfo.
            get
            {
                if (Model.RegisterControlType == RegisterControlType.BitRegister)
                {
                    return Model.BitStateCollection.Count == 0 || Model.BitStateCollection[0].BitConditionInfo.BitState == false;
                }
                return SelectedStateInfo.BitConditionInfo.BitState;
            }
            // For a bit register the two states are kept opposite: true yields [false, true],
            // false yields [true, false]. It returns early when the second state already holds the
            // value and needs at least two states. Other types write only the selected state's
            // bit.
            set
            {
                if (Model.RegisterControlType == RegisterControlType.BitRegister)
                {
                    if (Model.BitStateCollection[1].BitConditionInfo.BitState == value)
                    {
                        return;
                    }

                    Model.BitStateCollection[0].BitConditionInfo.BitState = !value;
                    Model.BitStateCollection[1].BitConditionInfo.BitState = value;
                }
                else
                {
                    SelectedStateInfo.BitConditionInfo.BitState = value;
                }

                NotifyOfPropertyChange(() => BitRegisterIsPositiveLogic);
            }
        }

        /// <summary>
        /// Adding or removing an action can add or remove the function type the visibility rule
        /// looks for.
        /// </summary>
        private void ActionList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSameAsSwitchVisibility();
            UpdateSwitchAddress();
        }

        /// <summary>
        /// Only edits inside an AddressInfo, such as an action's address, can change the result, so
        /// other child changes are skipped.
        /// </summary>
        private void ActionList_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject is AddressInfo)
            {
                UpdateSameAsSwitchVisibility();
                UpdateSwitchAddress();
            }
        }

        /// <summary>
        /// 更新页面上和开关相同地址属性是否可见
        /// </summary>
        /// <remarks>
        ///     只有当开关的功能启用，并且存在开关的位功能或开关功能为组合设备寄存器时，才可进行操作。
        ///     当页面上相同属性不可见时，赋false的值
        /// </remarks>
        private void UpdateSameAsSwitchVisibility()
        {
            // Visible only while the switch function is enabled and the switch has a matching
            // action: a SwitchBitFuncInfo for bit and multi-bit combine registers, a
            // SwitchWordFuncInfo for word registers.
            if (Model.RegisterControlType == RegisterControlType.BitRegister &&
                switchPropertyInfo != null &&
                switchPropertyInfo.SwitchFunctionIsEnabled &&
                switchPropertyInfo.ActionList.NullSafely(x => x.OfType<SwitchBitFuncInfo>().Count() >= 1)
            )
            {
                IsSameAsSwitchVisible = true;
            }
            else if (Model.RegisterControlType == RegisterControlType.WordRegister &&
                     switchPropertyInfo != null &&
                     switchPropertyInfo.SwitchFunctionIsEnabled &&
                     switchPropertyInfo.ActionList.NullSafely(x => x.OfType<SwitchWordFuncInfo>().Count() >= 1)
            )
            {
                IsSameAsSwitchVisible = true;
            }
            else if (Model.RegisterControlType == RegisterControlType.MultiBitCombine &&
                     switchPropertyInfo != null && switchPropertyInfo.SwitchFunctionIsEnabled)
            {
                IsSameAsSwitchVisible = switchPropertyInfo.ActionList.NullSafely(x => x.OfType<SwitchBitFuncInfo>().Count() >= 1);
            }
            else
            {
                IsSameAsSwitchVisible = false;
            }

            // While hidden, the model flag is forced off, but a true value is remembered in
            // IsSameAsSwitchAddressTempValue. E.g. checked option, switch function disabled: flag
            // false, temp true; enabled again: flag true, temp false.
            if (IsSameAsSwitchVisible == false)
            {
                if (Model.IsSameAsSwitchAddress)
                {
                    IsSameAsSwitchAddressTempValue = true;
                }
                Model.IsSameAsSwitchAddress = false;
            }
            else
            {
                // Only the first action is consulted. If it has the type matching the register,
                // its address data type is copied onto Model.WordAddress; for multi-bit combine
                // nothing is copied.
                switch (Model.RegisterControlType)
                {
                    case RegisterControlType.BitRegister:
                        if (switchPropertyInfo != null && switchPropertyInfo.ActionList != null &&
                            switchPropertyInfo.ActionList.Count > 0)
                        {
                            var switchBitFuncInfo = switchPropertyInfo.ActionList[0] as SwitchBitFuncInfo;
                            if (switchBitFuncInfo != null)
                            {
                                Model.WordAddress.DataType = switchBitFuncInfo.Address.DataType;
                            }
                        }
                        break;
                    case RegisterControlType.WordRegister:
                        if (switchPropertyInfo != null && switchPropertyInfo.ActionList != null &&
                            switchPropertyInfo.ActionList.Count > 0)
                        {
                            var switchWordFuncInfo = switchPropertyInfo.ActionList[0] as SwitchWordFuncInfo;
                            if (switchWordFuncInfo != null)
                            {
                                Model.WordAddress.DataType = switchWordFuncInfo.Address.DataType;
                            }
                        }
                        break;
                }
                if (IsSameAsSwitchAddressTempValue)
                {
                    Model.IsSameAsSwitchAddress = true;
                }
                // Cleared after each visible pass, so the remembered value is used only once.
                IsSameAsSwitchAddressTempValue = false;
            }

            // IsSameAsSwitchVisible is a plain auto-property, so the change is announced here for
            // bindings.
            NotifyOfPropertyChange(() => IsSameAsSwitchVisible);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IndicatorPropertyViewModel"/> is same as switch visible.
        /// </summary>
        public bool IsSameAsSwitchVisible { get; set; }

        /// <summary>
        /// Holds the user's checked choice while the option is hidden; UpdateSameAsSwitchVisibility
        /// sets, restores and clears it.
        /// </summary>
        public bool IsSameAsSwitchAddressTempValue { get; set; }

        private StateInfo _currentState;

        /// <summary>
        /// Bindings reacting to the CurrentState notification see IsCurrentStateChanging as true;
        /// it is false again once the notification returns. Setting the same instance does nothing.
        /// </summary>
        public StateInfo CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                if (value != _currentState)
                {
                    IsCurrentStateChanging = true;
                    _currentState = value;
                    NotifyOfPropertyChange(() => CurrentState);
                    IsCurrentStateChanging = false;
                }

            }
        }

        private bool _isCurrentStateChanging;

        public bool IsCurrentStateChanging
        {
            get { return _isCurrentStateChanging; }
            set
            {
                if (value != _isCurrentStateChanging)
                {
                    _isCurrentStateChanging = value;
                    NotifyOfPropertyChange(() => IsCurrentStateChanging);
                }

            }
        }


        /// <summary>
        /// Gets or sets the index of the state info selected.
        /// </summary>
        /// <value>The index of the state info selected.</value>
        public int StateInfoSelectedIndex { get; set; }

        private int _maxBitForWordRegister;
        /// <summary>
        /// 当作为字设备寄存器时，能够表达的最大状态个数。
        /// </summary>
        public int MaxBitForWordRegister
        {
            get
            {
                return _maxBitForWordRegister;
            }
            // Notifies on every set, even when the value is unchanged.
            set
            {
                _maxBitForWordRegister = value;
                NotifyOfPropertyChange(() => MaxBitForWordRegister);
            }
        }
        #endregion
        protected override object CreateView()
        {
            // GetView falls back to this when no view is attached, so an injected view is the one
            // whose WordConditionBox receives the limits.
            return this._view ?? (new IndicatorPropertyView());
        }

        protected override void OnActivate()
        {
            // StateInfoSelectedIndex is an auto-property with no notification of its own, so its
            // binding is refreshed on each activation, as is the option's visibility.
            base.OnActivate();
            NotifyOfPropertyChange(() => StateInfoSelectedIndex);
            UpdateSameAsSwitchVisibility();
        }

        #region StateItemsControl
        private ICommand stateClickedCommand;

        /// <summary>
        /// Gets the state clicked command.
        /// </summary>
        public ICommand StateClickedCommand
        {
            get
            {
                // Created on first use and cached; it can always execute and receives the clicked
                // StateInfo.
                return stateClickedCommand ?? (stateClickedCommand = new DelegateCommand<StateInfo>(ActivateLabelTab, x => true));
            }
        }

        private StateInfo selectedStateInfo;

        /// <summary>
        /// Gets or sets the selected state info.
        /// </summary>
        /// <value>The selected state info.</value>
        public StateInfo SelectedStateInfo
        {
            get
            {
                // The stored selection is kept only while it is still in Model.CurrentCollection.
                // Otherwise the first item, or null for an empty collection, is stored and
                // returned, so the selection follows the collection when the old state leaves it.
                if (selectedStateInfo != null && Model.CurrentCollection.Contains(selectedStateInfo))
                {
                    return selectedStateInfo;
                }
                return selectedStateInfo = Model.CurrentCollection.FirstOrDefault();
            }
            set
            {
                selectedStateInfo = value;
                NotifyOfPropertyChange(() => SelectedStateInfo);
                // The non-bit branch of BitRegisterIsPositiveLogic reads this state, so its
                // binding is refreshed too.
                NotifyOfPropertyChange(() => BitRegisterIsPositiveLogic);
            }
        }

        private void ActivateLabelTab(StateInfo stateInfo)
        {
            // Opens the tag view for the clicked state by its Id.
            conductorVM.SwitchToTagView(stateInfo.Id);
        }
        #endregion

        public void Handle(TagTextSourceUsingTypeChangedMessage message)
        {
            // Only the content column header changes: text library wording for TextLib, tag
            // content wording for any other type; nothing happens if the view lacks
            // IIndicatorPropertyView.
            var view = GetView() as IIndicatorPropertyView;
            if (view != null)
            {
                if (message.Type == TagTextSourceUsingType.TextLib)
                {
                    view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TextLibContent}");
                }
                else
                {
                    view.ContentColumn.Header = StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TagContent}");
                }
            }
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Each manager type is registered on one source only: property changes on
            // switchPropertyInfo, collection and child changes on its ActionList. So the manager
            // type alone picks the handler, and any other manager gets false.
            if (managerType == typeof(CollectionChangedEventManager))
            {
                ActionList_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                return true;
            }
            if (managerType == typeof(ChildChangedEventManager))
            {

                ActionList_ChildChanged(sender, (ChildChangedEventArgs)e);
                return true;
            }
            if (managerType == typeof(PropertyChangedEventManager))
            {
                switchPropertyInfo_PropertyChanged(sender, (PropertyChangedEventArgs)e);
                return true;
            }
            return false;
        }


        /// <summary>
        /// 计算字指示器中单字输入框的取值上下限。
        /// </summary>
        private void CalculateWordConditionBoxConstantValue()
        {
            // Without multi-bit combine the box is unbounded across the whole double range.
            if (Model.RegisterControlType != RegisterControlType.MultiBitCombine)
            {
                WordConditionBoxMinimun = double.MinValue;
                WordConditionBoxMaximun = double.MaxValue;
            }
            else
            {
                // For n combined bits, unsigned gives 0 to 2^n-1 and signed gives -2^(n-1) to
                // 2^(n-1)-1; with n = 4 that is 0 to 15 or -8 to 7. Any other data type throws
                // NotSupportedException, which reaches the constructor or event handler that
                // called this.
                var multiBitCombineDataType = Model.MultiCombineAddress.MultiBitCombineDataType;
                switch (multiBitCombineDataType)
                {
                    case FenviDor.Hmi.MultiBitCombineDataType.UnsignedNum:
                        WordConditionBoxMinimun = 0;
                        WordConditionBoxMaximun = Math.Pow(2, Model.MultiCombineAddress.CombinedBitsCount) - 1;
                        break;
                    case FenviDor.Hmi.MultiBitCombineDataType.SignedNum:
                        WordConditionBoxMinimun = -Math.Pow(2, Model.MultiCombineAddress.CombinedBitsCount) / 2;
                        WordConditionBoxMaximun = Math.Pow(2, Model.MultiCombineAddress.CombinedBitsCount) / 2 - 1;
                        break;
                    default:
                        throw new NotSupportedException();
                }

                // Each state's range ends that are constants are clamped into the new limits and
                // their variable type set to UInt16 or Int16. With signed n = 4, a constant 10
                // becomes 7 and -20 becomes -8. Ends of another number type are left untouched.
                foreach (var item in Model.MultiStateCollection)
                {
                    multiBitCombineDataType = Model.MultiCombineAddress.MultiBitCombineDataType;
                    switch (multiBitCombineDataType)
                    {
                        case FenviDor.Hmi.MultiBitCombineDataType.UnsignedNum:
                            if (item.RangeConditionInfo.AValue.Type == NumberType.Constant)
                            {
                                if (item.RangeConditionInfo.AValue.Constant < WordConditionBoxMinimun)
                                {
                                    item.RangeConditionInfo.AValue.Constant = WordConditionBoxMinimun;
                                }
                                if (item.RangeConditionInfo.AValue.Constant > WordConditionBoxMaximun)
                                {
                                    item.RangeConditionInfo.AValue.Constant = WordConditionBoxMaximun;
                                }
                                item.RangeConditionInfo.AValue.Variable.DataType = DataType.UInt16;
                            }
                            if (item.RangeConditionInfo.BValue.Type == NumberType.Constant)
                            {
                                if (item.RangeConditionInfo.BValue.Constant < WordConditionBoxMinimun)
                                {
                                    item.RangeConditionInfo.BValue.Constant = WordConditionBoxMinimun;
                                }
                                if (item.RangeConditionInfo.BValue.Constant > WordConditionBoxMaximun)
                                {
                                    item.RangeConditionInfo.BValue.Constant = WordConditionBoxMaximun;
                                }
                                item.RangeConditionInfo.BValue.Variable.DataType = DataType.UInt16;
                            }
                            break;
                        case FenviDor.Hmi.MultiBitCombineDataType.SignedNum:
                            if (item.RangeConditionInfo.AValue.Type == NumberType.Constant)
                            {
                                if (item.RangeConditionInfo.AValue.Constant < WordConditionBoxMinimun)
                                {
                                    item.RangeConditionInfo.AValue.Constant = WordConditionBoxMinimun;
                                }
                                if (item.RangeConditionInfo.AValue.Constant > WordConditionBoxMaximun)
                                {
                                    item.RangeConditionInfo.AValue.Constant = WordConditionBoxMaximun;
                                }
                                item.RangeConditionInfo.AValue.Variable.DataType = DataType.Int16;
                            }
                            if (item.RangeConditionInfo.BValue.Type == NumberType.Constant)
                            {
                                if (item.RangeConditionInfo.BValue.Constant < WordConditionBoxMinimun)
                                {
                                    item.RangeConditionInfo.BValue.Constant = WordConditionBoxMinimun;
                                }
                                if (item.RangeConditionInfo.BValue.Constant > WordConditionBoxMaximun)
                                {
                                    item.RangeConditionInfo.BValue.Constant = WordConditionBoxMaximun;
                                }
                                item.RangeConditionInfo.BValue.Variable.DataType = DataType.Int16;
                            }
                            break;
                    }

                }
            }
            // The limit properties are auto-properties, so bindings are told here.
            NotifyOfPropertyChange(() => WordConditionBoxMinimun);
            NotifyOfPropertyChange(() => WordConditionBoxMaximun);
            // GetView creates the view through CreateView when none is attached yet, so v is never
            // null here.
            var v = GetView() as IIndicatorPropertyView;
            // The limits are also written straight into the control, and UpdateValidSpinDirection
            // is called only after both are set.
            var wordConditionBox = v.WordConditionBox;
            wordConditionBox.MinimunAValue = WordConditionBoxMinimun;
            wordConditionBox.MaximunAValue = WordConditionBoxMaximun;
            wordConditionBox.UpdateValidSpinDirection();
        }

        public string HelpContextKey
        {
            get
            {
                // One help key per register type, null for any other; Model_PropertyChanged
                // announces it when the register type changes.
                switch (Model.RegisterControlType)
                {
                    case RegisterControlType.BitRegister:
                        return "BitIndicator";
                    case RegisterControlType.WordRegister:
                        return "WordIndicator";
                    case RegisterControlType.MultiBitCombine:
                        return "MultiBitIndicator";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// 单字条件输入框的最小值
        /// </summary>
        public double WordConditionBoxMinimun { get; set; }
        /// <summary>
        /// 单字条件输入框的最大值
        /// </summary>
        public double WordConditionBoxMaximun { get; set; }

        #region Locate

        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // The cast gives null for any other frame type, which fails the comparison and sends
            // the context to the base unchanged.
            var peek = locatingContext.Peek() as IdentityLocationFrame;
            if (peek == IndicatorPropertyLocationTable.Collection)
            {
                // A Collection frame must be followed by an IndexLocationFrame; both are consumed
                // before the state is selected.
                locatingContext.Dequeue<IdentityLocationFrame>();

                var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
                // Only word and multi-bit combine states are selected by index. For a bit
                // register, or an index past the end, the selection stays as it is, and the rest
                // of the context still goes to the base.
                if (Model.RegisterControlType == RegisterControlType.WordRegister)
                {
                    if (Model.WordStateCollection.Count > indexLocationFrame.Index)
                    {
                        SelectedStateInfo = Model.WordStateCollection[indexLocationFrame.Index];
                    }
                }
                else if (Model.RegisterControlType == RegisterControlType.MultiBitCombine)
                {
                    if (Model.MultiStateCollection.Count > indexLocationFrame.Index)
                    {
                        SelectedStateInfo = Model.MultiStateCollection[indexLocationFrame.Index];
                    }
                }
                return base.Locate(locatingContext, token, errorCallback);

            }

            return base.Locate(locatingContext, token, errorCallback);
        }
        #endregion
    }
}
