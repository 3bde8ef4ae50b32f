/*
 * Runs the dialog that edits a word switch action, hosting a usage editor and an address editor as
 * active child screens of its WordSwitchActionInfo model. OnInitialize wires both children to the
 * model's Usage and Address and begins a transaction. Closing with a true DialogResult commits it;
 * any other close disposes it and reloads the model from its data. Changes reported by the model's
 * children keep the address data-type list, the chosen data type and the usage editor's data type
 * in step. Register trigger settings are edited in a separate modal dialog, and Locate routes a
 * navigation request either into that dialog or to this view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.View;
using FenviDor.Workbench;
using Reversible;
using FenviDor.Services.Fs;
using IWindowManager = Caliburn.Micro.IWindowManager;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public sealed class WordSwitchActionViewModel : View.ConductorDialog<object, WordSwitchActionInfo>.Collection.AllActive,
            Locating.ILocator
    {
        private readonly IDependencyResolver _resolver;
        private readonly IMessageLoop _messageLoop;
        private readonly IDebugOptions _debugOptions;
        /// <summary>
        /// Begun in OnInitialize after the child editors are set up, and ended only when the dialog
        /// closes in OnDeactivate.
        /// </summary>
        private Transaction _transaction;
        private AddressViewModel _addressView;
        private WordSwitchActionUsageViewModel _wordSwitchAction;
        private FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionViewModel _switchTriggerConditionView;
        public AddressViewModel AddressView
        {
            get => _addressView;
            set
            {
                if (Equals(value, _addressView))
                {
                    return;
                }

                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public WordSwitchActionUsageViewModel WordSwitchAction
        {
            get => _wordSwitchAction;
            set
            {
                if (Equals(value, _wordSwitchAction))
                {
                    return;
                }

                _wordSwitchAction = value;
                NotifyOfPropertyChange(() => WordSwitchAction);
            }
        }

        public FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionViewModel SwitchTriggerConditionView
        {
            get => _switchTriggerConditionView;
            set
            {
                if (value == _switchTriggerConditionView)
                {
                    return;
                }

                _switchTriggerConditionView = value;
                NotifyOfPropertyChange(() => SwitchTriggerConditionView);
            }
        }

        public FenviDor.Components.Parts.SwitchPart.SwitchActionTypeCollection SwitchActionTypeCollection { get; set; }

        public WordSwitchActionViewModel(
            IDependencyResolver resolver,
            [NotNull] IMessageLoop messageLoop,
            [NotNull] IDebugOptions debugOptions)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _messageLoop = messageLoop ?? throw new ArgumentNullException(nameof(messageLoop));
            _debugOptions = debugOptions ?? throw new ArgumentNullException(nameof(debugOptions));
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.DisplayName}");
            // Filled here, before the view is bound: the property raises no change notice.
            SwitchActionTypeCollection = FenviDor.Components.Parts.SwitchPart.SwitchActionTypeCollection.Fetch();
        }

        /// <summary>
        /// Only switches the condition; any RegisterTriggerSettings already built are kept for a
        /// later switch back.
        /// </summary>
        public void UseAction()
        {
            Model.ExecutionCondition = SwitchExecutionConditionType.Action;
        }

        public void UseRegisterTrigger()
        {
            Model.ExecutionCondition = SwitchExecutionConditionType.RegisterTrigger;
            // Defaults are created only when none exist, so settings from earlier edits survive
            // toggling between the two conditions.
            if (Model.RegisterTriggerSettings is null)
            {
                SetDefaultRegisterTriggerSettings();
            }
        }

        public void SetRegisterTrigger()
        {
            // With no open project there are no services to edit a trigger with, so nothing is
            // shown.
            if (HmiServices.ProjectService.CurrentProject?.Services is null)
            {
                return;
            }

            // A new trigger editor is resolved on each call and bound to the model's current
            // settings, after defaults are created if none exist yet.
            SwitchTriggerConditionView = _resolver.Resolve<FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionViewModel>();
            var windowManager = IoC.Resolve<IWindowManager>();
            if (Model.RegisterTriggerSettings is null)
            {
                SetDefaultRegisterTriggerSettings();
            }

            SwitchTriggerConditionView.Model = Model.RegisterTriggerSettings;
            var result = windowManager.ShowDialog(
                SwitchTriggerConditionView,
                settings: WindowManagerSettings.DefaultShowDialogSettings);
            // A dialog result of false or null returns here; only a true result assigns the
            // editor's model back to RegisterTriggerSettings.
            if (result != true)
            {
                return;
            }

            Model.RegisterTriggerSettings = SwitchTriggerConditionView.Model;
        }

        /// <summary>
        /// Default trigger: OffToOn on a bit status, with a new bit address and a new Int16 word
        /// address from the model's device service, and a logic condition with no items. The data
        /// is loaded into a resolved SwitchTriggerConditionInfo.
        /// </summary>
        private void SetDefaultRegisterTriggerSettings()
        {
            var data = new Models.Components.Parts.SwitchPart.SwitchTriggerConditionData
            {
                TriggerMode = Components.Parts.TimerPart.TriggerMode.OffToOn,
                TriggerCondition = Components.Parts.TimerPart.TriggerCondition.BitStatus,
                TriggerBitAddress = Models.Address.AddressData.CreateBit(Model.DeviceService),
                TriggerWordAddress = Models.Address.AddressData.CreateWord(Model.DeviceService, FenviDor.Hmi.DataType.Int16, true),
                LogicControlCondition = new Models.Components.Common.ConditionControl.LogicControlConditionData(
                    new FenviDor.Components.Common.Condition.LogicControlConditionDto
                    {
                        LogicConditionItems = new List<FenviDor.Components.Common.Condition.LogicConditionItemDto>(),
                    }),
            };
            Model.RegisterTriggerSettings = _resolver.Resolve<FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionInfo>()
                .Load(data, Model.DeviceService, Model.AddressLabelService);
        }
        /// <summary>
        /// Each child gets its model before ActivateItem, and the usage editor gets the address
        /// data type before it is shown. The transaction starts last, so the setup steps above fall
        /// outside it.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            WordSwitchAction = _resolver.Resolve<WordSwitchActionUsageViewModel>();
            WordSwitchAction.Model = Model.Usage;
            WordSwitchAction.CurrentDataType = Model.Address.DataType;
            ActivateItem(WordSwitchAction);
            AddressView = _resolver.Resolve<AddressViewModel>();
            AddressView.Model = Model.Address;
            AddressView.IsDataTypeVisibility = true;
            AddressView.Model.RecipeAddress = Model.Address.RecipeAddress;
            ActivateItem(AddressView);
            _transaction = Transaction.Begin("WordSwitch");
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // isInit keeps the stored data type instead of resetting it to Int32. The stored type
            // is forwarded to the usage editor only when the list chosen for the function type
            // contains it.
            UpdateDataType(isInit: true);
            if (Model.Address.DataType != null)
            {
                if (AddressView.DataTypes.ContainsKey(Model.Address.DataType.Value))
                {
                    WordSwitchAction?.UpdateDatatype(Model.Address.DataType.Value);
                }
            }
        }

        protected override void OnDeactivate(bool close)
        {
            // Commit keeps the dialog's edits; any other close disposes the transaction without
            // committing and reloads the model from its data. Content is recomputed on every
            // deactivation, whether or not the dialog closes, so the summary follows the current
            // model.
            base.OnDeactivate(close);
            if (close)
            {
                if (DialogResult == true)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }
            Model.Content = Model.GetContent();
        }

        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            // A change to the usage function type may force the action and always re-picks the
            // data-type list; a change to the address data type is forwarded to the usage editor.
            if (ReferenceEquals(e.ChildObject, Model.Usage) &&
                e.PropertyChangedArgs.PropertyName == WordSwitchActionUsageInfo.FuncTypeProperty.Name)
            {
                // Add and Subtract force the KeyDown action; other function types leave Action as
                // chosen.
                if (Model.Usage.FuncType == SwitchWordFuncType.Add
                 || Model.Usage.FuncType == SwitchWordFuncType.Subtract)
                    Model.Action = SwitchActionType.KeyDown;
                UpdateDataType();
            }
            else if (ReferenceEquals(e.ChildObject, Model.Address) &&
                e.PropertyChangedArgs.PropertyName == NewAddressInfo.DataTypeProperty.Name)
            {
                if (Model.Address.DataType != null)
                {
                    // A data type outside the current allowed list is not forwarded, so the usage
                    // editor keeps its previous type.
                    if (AddressView.DataTypes.ContainsKey(Model.Address.DataType.Value))
                    {
                        WordSwitchAction?.UpdateDatatype(Model.Address.DataType.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the address data-type list for the usage function type, then sets the chosen type.
        /// Function types not listed keep the previous list. Outside init the type resets to Int32,
        /// and ASCII always ends as Word with the selector hidden. For example, switching to
        /// Bitwise gives the GeneralNumeric list and Int32, and switching to ASCII sets Int32 and
        /// then Word.
        /// </summary>
        private void UpdateDataType(bool isInit = false)
        {
            AddressView.IsDataTypeVisibility = true;
            switch (Model.Usage.FuncType)
            {
                case SwitchWordFuncType.Increase:
                case SwitchWordFuncType.Decrease:
                case SwitchWordFuncType.Subtract:
                case SwitchWordFuncType.Add:
                case SwitchWordFuncType.Constant:
                    AddressView.DataTypes =
                    FenviDor.Models.HMI.DataTypeCollection.Fetch(FenviDor.Models.HMI.DataTypeCase.General);
                    break;
                case SwitchWordFuncType.ASCII:
                    AddressView.IsDataTypeVisibility = false;
                    break;
                case SwitchWordFuncType.Bitwise:
                    AddressView.DataTypes =
                        FenviDor.Models.HMI.DataTypeCollection.Fetch(FenviDor.Models.HMI.DataTypeCase.GeneralNumeric);
                    break;
                case SwitchWordFuncType.Logic:
                    AddressView.DataTypes =
                        FenviDor.Models.HMI.DataTypeCollection.Fetch(FenviDor.Models.HMI.DataTypeCase.Numeric);
                    break;
            }

            if (!isInit)
            {
                Model.Address.DataType = DataType.Int32;
            }

            if (Model.Usage.FuncType == SwitchWordFuncType.ASCII)
            {
                Model.Address.DataType = DataType.Word;
            }
        }

        public string HelpContextKey => "WordSwitch";
        /// <summary>
        /// If the next location frame is the register-trigger marker, it is consumed and the
        /// trigger dialog is opened on the message loop, and the rest of the context is located
        /// inside it once its view loads. Otherwise locating continues on this view after it is
        /// attached.
        /// </summary>
        public Task Locate(Locating.LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            var frame = locatingContext.Peek<FenviDor.Locating.IdentityLocationFrame>();
            // Peek leaves the frame in place, so the other branch passes on the context unchanged.
            if (frame == Models.Components.Parts.SwitchPart.SwitchRegisterTriggerTable.RegisterTrigger)
            {
                frame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
                return MessageLoop.InvokeAsync(() =>
                {
                    SwitchTriggerConditionView = _resolver.Resolve<FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionViewModel>();
                    // Locating waits for ViewLoaded because the trigger editor's controls exist
                    // only after its dialog view is built.
                    SwitchTriggerConditionView.ViewLoaded += (sender, args) =>
                    {
                        SwitchTriggerConditionView.Locate(locatingContext, token, errorCallback);
                    };
                    SwitchTriggerConditionView.Model = Model.RegisterTriggerSettings;
                    // The modal dialog is queued as a separate message-loop call instead of
                    // running inside this invocation.
                    MessageLoop.InvokeAsyncAndForget(() => { IoC.Resolve<IWindowManager>().ShowDialog(SwitchTriggerConditionView,
                        settings: WindowManagerSettings.DefaultShowDialogSettings); });
                });
            }
            else
            {
                return FenviDor.Locating.LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback,
                    this);
            }
        }
    }
}
