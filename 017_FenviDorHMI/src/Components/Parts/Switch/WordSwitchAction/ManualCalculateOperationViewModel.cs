/*
 * Edits the manual calculate settings of a word switch action through three child variable view
 * models, bound to the model's PluseWith, UpperLimit and LowerLimit. OnInitialize creates and
 * activates these children, and Locate needs them to exist. Picking an add/increase or
 * subtract/decrease function through FuncType makes sure the model has the limit that function
 * uses. If the limit is missing, a constant zero variable is created, typed by the owning word
 * switch action's address, and bound to the matching child. A LoopDirection change other than None
 * rebinds children that have no model, and Locate hands a location frame on to the child it names.
 */
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    /// As an AllActive conductor, all three children activated in OnInitialize stay active together
    /// with this view model.
    /// </summary>
    public class ManualCalculateOperationViewModel : ConductorWithModel<object, ManualCaculateOperationInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        private VariableViewModel _addAddressView;

        private VariableViewModel _upperAddressView;

        private VariableViewModel _lowerAddressView;

        /// <summary>
        /// Null means no function is chosen, and UpdateModel's switch then changes nothing.
        /// </summary>
        private SwitchWordFuncType? _funcType;

        public VariableViewModel AddAddressView
        {
            get
            {
                return _addAddressView;
            }
            set
            {
                // Skipping an equal value keeps bindings from receiving a change notification when
                // nothing changed.
                if (Equals(value, _addAddressView))
                {
                    return;
                }
                _addAddressView = value;
                NotifyOfPropertyChange(() => AddAddressView);
            }
        }

        public VariableViewModel UpperAddressView
        {
            get
            {
                return _upperAddressView;
            }
            set
            {
                if (Equals(value, _upperAddressView))
                {
                    return;
                }
                _upperAddressView = value;
                NotifyOfPropertyChange(() => UpperAddressView);
            }
        }

        public VariableViewModel LowerAddressView
        {
            get
            {
                return _lowerAddressView;
            }
            set
            {
                if (Equals(value, _lowerAddressView))
                {
                    return;
                }
                _lowerAddressView = value;
                NotifyOfPropertyChange(() => LowerAddressView);
            }
        }

        public SwitchWordFuncType? FuncType
        {
            get
            {
                return _funcType;
            }
            set
            {
                // Setting the same value again returns here before UpdateModel, so selecting the
                // current function again does not touch the limits.
                if ((FuncType == value))
                {
                    return;
                }
                _funcType = value;
                NotifyOfPropertyChange(() => FuncType);
                // Runs after the notification, so the limit for the new function is created or
                // rebound only once FuncType holds it.
                UpdateModel();
            }
        }

        public ManualCalculateOperationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Model is read directly here, so it must be assigned before initialization. Each
            // Resolve call gives its own child view model.
            AddAddressView = _resolver.Resolve<VariableViewModel>();
            AddAddressView.Model = Model.PluseWith;
            ActivateItem(AddAddressView);

            UpperAddressView = _resolver.Resolve<VariableViewModel>();
            UpperAddressView.Model = Model.UpperLimit;
            ActivateItem(UpperAddressView);

            LowerAddressView = _resolver.Resolve<VariableViewModel>();
            LowerAddressView.Model = Model.LowerLimit;
            ActivateItem(LowerAddressView);
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);

            // Only LoopDirection changes are handled here; any other property just goes to the
            // base handler.
            if (e.PropertyName == ManualCaculateOperationInfo.LoopDirectionProperty.Name)
            {
                if ((Model == null))
                {
                    return;
                }
                if (Model.LoopDirection == LoopDirectionType.None)
                {
                    return;
                }
                // Only a child left without a model is refilled; one already bound keeps its
                // model.
                if (LowerAddressView.Model == null)
                {
                    LowerAddressView.Model = Model.LowerLimit;
                }
                if (UpperAddressView.Model == null)
                {
                    UpperAddressView.Model = Model.UpperLimit;
                }
            }
        }

        private void UpdateModel()
        {
            // The owning action is reached in one of two ways: Model to AutoCaculateOperationInfo
            // to WordSwitchActionUsageInfo to WordSwitchActionInfo, or Model directly to
            // WordSwitchActionUsageInfo to WordSwitchActionInfo. If either chain breaks, the
            // method returns without changing anything.
            var autoCaculateOperationInfo = this.Model?.Parent as AutoCaculateOperationInfo;
            WordSwitchActionInfo wordSwitchActionInfo;
            if (autoCaculateOperationInfo != null)
            {
                wordSwitchActionInfo = (autoCaculateOperationInfo.Parent as WordSwitchActionUsageInfo)?.Parent as WordSwitchActionInfo;
            }
            else
            {
                var wordSwitchActionUsageInfo = this.Model?.Parent as WordSwitchActionUsageInfo;
                if (wordSwitchActionUsageInfo == null)
                {
                    return;
                }
                wordSwitchActionInfo = wordSwitchActionUsageInfo.Parent as WordSwitchActionInfo;
            }
            if (wordSwitchActionInfo == null)
            {
                return;
            }
            // Creating a limit variable needs the current project's device and address label
            // services, so with no open project nothing is created or rebound.
            var context = HmiServices.ProjectService.CurrentProject?.Services;
            if (context == null)
            {
                return;
            }
            // Add and Increase use only the upper limit, and Subtract and Decrease use only the
            // lower one. Any other function type, or null, falls through with no effect.
            switch (FuncType)
            {
                case SwitchWordFuncType.Add:
                case SwitchWordFuncType.Increase:
                    // An existing limit is kept. A missing one becomes a constant 0 whose data
                    // type comes from the action's address, or from the enum's default value when
                    // that type is null.
                    if (Model.UpperLimit == null)
                    {

                        Model.UpperLimit = _resolver.Resolve<VariableInfo>().Load(new VariableData(new FenviDor.Components.Common.VariableDto()
                        {
                            Constant = 0,
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant
                        }), wordSwitchActionInfo.Address.DataType.GetValueOrDefault(), context.DeviceService, context.AddressLabelService);
                    }
                    // FuncType can be set before OnInitialize has created the children, so the
                    // rebinding is skipped until then.
                    if (UpperAddressView != null)
                    {
                        UpperAddressView.Model = this.Model.UpperLimit;
                    }
                    break;
                case SwitchWordFuncType.Subtract:
                case SwitchWordFuncType.Decrease:
                    // Same as the upper-limit branch, but for the lower limit used by subtract and
                    // decrease.
                    if (Model.LowerLimit == null)
                    {
                        Model.LowerLimit = _resolver.Resolve<VariableInfo>().Load(new VariableData(new FenviDor.Components.Common.VariableDto()
                        {
                            Constant = 0,
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant
                        }), wordSwitchActionInfo.Address.DataType.GetValueOrDefault(), context.DeviceService, context.AddressLabelService);
                    }
                    if (LowerAddressView != null)
                    {
                        LowerAddressView.Model = this.Model.LowerLimit;
                    }
                    break;
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // A location for this view must carry at least one frame naming which part to reach.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("manual calcultate should have frames.");
            }
            // The frame is only peeked here and dequeued once it matches a child, so the child's
            // Locate receives the frames that follow it.
            IdentityLocationFrame firstFrame = locatingContext.Peek<IdentityLocationFrame>();
            if (firstFrame == WordSwitchActionLocationTable.PluseWith)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return AddAddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (firstFrame == WordSwitchActionLocationTable.UpperLimit)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return UpperAddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (firstFrame == WordSwitchActionLocationTable.LowerLimit)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return LowerAddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (firstFrame == WordSwitchActionLocationTable.UpperLowerLimit)
            {
                // 定位字模式下的字可以点击但是啥都不干，直接定位到界面
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            }

            // Any frame not matched above is rejected, with that frame passed to the exception.
            throw new NotRecognizedLocationFrameException(firstFrame);
        }
    }
}
