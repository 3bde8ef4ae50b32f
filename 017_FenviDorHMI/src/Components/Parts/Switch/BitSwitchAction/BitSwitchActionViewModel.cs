/*
 * Drives the dialog that edits a bit switch action. This covers its address, its function and
 * action types, and whether it executes on confirmation or on a register trigger. Initialization
 * activates an address editor child and begins a transaction. Closing commits the transaction when
 * the dialog result is true; otherwise it disposes the transaction and reloads the model. Trigger
 * settings are created with defaults on demand and edited in a separate modal dialog. Locate also
 * opens that dialog when a locating request targets the register trigger.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Caliburn.Micro;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Workbench;

using Reversible;

using IoC = Torvoto.Infrastructure.IoC;
using LocationFrame = FenviDor.Locating.LocationFrame;
using NotExpectedLocationFrameException = FenviDor.Locating.NotExpectedLocationFrameException;
using NotRecognizedLocationFrameException = FenviDor.Locating.NotRecognizedLocationFrameException;

namespace FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction {
    /// <summary>
    /// 开关动作设置
    /// </summary>
    public sealed class BitSwitchActionViewModel : ConductorDialog<object, BitSwitchActionInfo>, ILocator {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Begun in OnInitialize, then committed or disposed when the dialog closes.
        /// </summary>
        private Transaction _transaction;

        public AddressViewModel AddressView {
            get => _addressView;
            set {
                if (Equals(value, _addressView)) {
                    return;
                }

                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public SwitchTriggerConditionViewModel SwitchTriggerConditionView {
            get => _switchTriggerConditionView;
            set {
                if (ReferenceEquals(value, _switchTriggerConditionView))
                    return;
                _switchTriggerConditionView = value;
                NotifyOfPropertyChange(() => SwitchTriggerConditionView);
            }
        }
        public SwitchActionTypeCollection SwitchActionTypeCollection { get; }
        public SwitchBitFuncTypeCollection SwitchBitFuncTypeCollection { get; }

        private  AddressViewModel _addressView;
        private  SwitchTriggerConditionViewModel _switchTriggerConditionView;

        /// <summary>Initializes a new instance of the <see cref="BitSwitchActionViewModel"/> class.</summary>
        /// <param name="resolver">依赖解析器。</param>
        /// <param name="messageLoop">消息循环。</param>
        /// <param name="debugOptions">调试选项。</param>
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is null.</exception>
        public BitSwitchActionViewModel(IDependencyResolver resolver, [NotNull] IMessageLoop messageLoop,[NotNull] IDebugOptions debugOptions) : base(messageLoop, debugOptions) {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFunctionView.DisplayName}");
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            // Both option lists are fetched once per dialog instance and exposed read-only for the
            // pickers.
            SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
            SwitchBitFuncTypeCollection=SwitchBitFuncTypeCollection.Fetch();
        }

        /// <summary>
        /// 按照确认时动作使能
        /// </summary>
        public void UseAction() {
            // Switching to confirm-time execution drops any trigger settings, so switching back to
            // a trigger later starts again from defaults.
            Model.ExecutionCondition = SwitchExecutionConditionType.Action;
            if (Model.RegisterTriggerSettings != null) {
                Model.RegisterTriggerSettings = null;
            }
        }

        /// <summary>
        /// 触发点
        /// </summary>
        public void UseRegisterTrigger() {
            Model.ExecutionCondition =  SwitchExecutionConditionType.RegisterTrigger;
            // Existing settings are kept, so selecting trigger mode again does not reset them.
            if (Model.RegisterTriggerSettings == null) {
                SetDefaultRegisterTriggerSettings();
            }
        }

        /// <summary>
        /// 进入触发位设置界面
        /// </summary>
        public void SetRegisterTrigger() {
           
            // Without a current project that has services, the trigger dialog is not opened at
            // all.
            if (HmiServices.ProjectService.CurrentProject?.Services == null) {
                return;
            }

            SwitchTriggerConditionView = _resolver.Resolve<SwitchTriggerConditionViewModel>();
            var windowManager = IoC.Resolve<IWindowManager>();
            // Defaults are created first so the dialog always has a model to edit.
            if (Model.RegisterTriggerSettings == null)
            {
                SetDefaultRegisterTriggerSettings();
            }
            SwitchTriggerConditionView.Model = Model.RegisterTriggerSettings;
            var result = windowManager.ShowDialog(SwitchTriggerConditionView, settings: WindowManagerSettings.DefaultShowDialogSettings);
            // Only a true dialog result reassigns RegisterTriggerSettings from the dialog's model;
            // any other result returns here.
            if (result != true) return;
            Model.RegisterTriggerSettings = SwitchTriggerConditionView.Model;
        }

        /// <summary>
        /// 设置触发位默认值
        /// </summary>
        private void SetDefaultRegisterTriggerSettings() {
            // The defaults are an off-to-on trigger on a bit status, fresh bit and Int16 word
            // addresses from the model's device service, and an empty logic condition list. The
            // data is then loaded with the model's device and address label services.
            var data = new SwitchTriggerConditionData {
                TriggerMode = TimerPart.TriggerMode.OffToOn,
                TriggerCondition = TimerPart.TriggerCondition.BitStatus,
                TriggerBitAddress = AddressData.CreateBit(Model.DeviceService),
                TriggerWordAddress = AddressData.CreateWord(Model.DeviceService, FenviDor.Hmi.DataType.Int16, true),
                LogicControlCondition = new LogicControlConditionData(new LogicControlConditionDto {
                    LogicConditionItems = new System.Collections.Generic.List<LogicConditionItemDto>()
                }),
            };

            Model.RegisterTriggerSettings = _resolver.Resolve<SwitchTriggerConditionInfo>()
                .Load(data, Model.DeviceService, Model.AddressLabelService);
        }

        /// <inheritdoc />
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.ModelOnPropertyChanged(sender, e);
            // Choosing the Const function forces the action to ConstSet; other function changes
            // leave Action as it is.
            if (e.PropertyName == BitSwitchActionInfo.FuncTypeProperty.Name
                       && Model.FuncType == SwitchBitFuncType.Const)
            {
                Model.Action = SwitchActionType.ConstSet;
            }
        }

        /// <inheritdoc />
        protected override void OnInitialize() {
            base.OnInitialize();
            AddressView = _resolver.Resolve<AddressViewModel>(); 
            AddressView.Model = Model.Address;
            ActivateItem(AddressView);
            // The transaction begins after the address editor is bound and activated. GetContent's
            // return value is not kept here; Content is assigned from it in OnDeactivate.
            _transaction = Transaction.Begin("BitSwitch");
            Model?.GetContent();
        }

        /// <inheritdoc />
        protected override void OnDeactivate(bool close) {
            base.OnDeactivate(close);
            if (close) {
                // Only a confirmed close commits. Any other close disposes the transaction
                // uncommitted and calls Reload on the model.
                if (DialogResult == true) {
                    _transaction.Commit();
                } else {
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }
            // Content is recomputed on every deactivation, closing or not, so it reflects the
            // model after a commit or reload.
            Model.Content = Model.GetContent();
        }

        /// <inheritdoc />
        public string HelpContextKey => "BitSwitch";

        /// <inheritdoc />
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback) {
            // The frame is only peeked at first, so a frame that is not the register trigger stays
            // queued for LocatingHelper.
            var frame = locatingContext.Peek<IdentityLocationFrame>();
            if (frame == Hmi.Models.Components.Parts.SwitchPart.SwitchRegisterTriggerTable.RegisterTrigger) {
                frame = locatingContext.Dequeue<IdentityLocationFrame>();
                return MessageLoop.InvokeAsync(() => {
                    SwitchTriggerConditionView = _resolver.Resolve<SwitchTriggerConditionViewModel>();
                    // The handler is attached before the dialog is shown, so the nested locate
                    // runs once the trigger view has loaded.
                    SwitchTriggerConditionView.ViewLoaded += (sender, args) => {
                        SwitchTriggerConditionView.Locate(locatingContext, token, errorCallback);
                    };
                    SwitchTriggerConditionView.Model = Model.RegisterTriggerSettings;
                    // Showing the modal dialog is queued separately and not awaited, so the
                    // returned task finishes without waiting for the dialog to close.
                    MessageLoop.InvokeAsyncAndForget(() => {
                        var windowManager = IoC.Resolve<IWindowManager>();
                        windowManager.ShowDialog(SwitchTriggerConditionView, settings: WindowManagerSettings.DefaultShowDialogSettings);
                    });
                });
            }

            // Other frames are handed, still queued, to LocatingHelper together with this view
            // model.
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
    }
}
