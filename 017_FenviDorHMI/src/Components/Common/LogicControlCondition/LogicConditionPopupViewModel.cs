/*
 * Runs the dialog where a logic condition is edited as either a bit condition or a word condition,
 * showing the settings view for one kind at a time. OnInitialize picks the kind from the model,
 * creates a default bit or word sub-model when none exists, and opens an edit transaction.
 * BitCondition and WordCondition switch between the kinds afterwards. When the dialog closes, a
 * true DialogResult commits the transaction, and any other result disposes it and reloads the
 * model. Locate peeks at the next frame to choose which settings view to rebuild, leaving that
 * frame for the child.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Reversible;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Workbench;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public class LogicConditionPopupViewModel : ConductorDialog<object, LogicConditionItemInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Begun at the end of OnInitialize and ended only when the dialog closes. It stays null if
        /// OnInitialize returned early, which is why both uses are null-conditional.
        /// </summary>
        private Transaction _transaction;

        private BitLogicConditionSettingViewModel _bitLogicCondition;

        public BitLogicConditionSettingViewModel BitLogicCondition
        {
            get => this._bitLogicCondition;
            set
            {
                if (value == this._bitLogicCondition)
                {
                    return;
                }

                this._bitLogicCondition = value;
                this.NotifyOfPropertyChange(() => this.BitLogicCondition);
            }
        }

        private WordLogicConditionSettingViewModel _wordLogicConditon;

        public WordLogicConditionSettingViewModel WordLogicConditon
        {
            get => this._wordLogicConditon;
            set
            {
                if (value == this._wordLogicConditon)
                {
                    return;
                }

                this._wordLogicConditon = value;
                this.NotifyOfPropertyChange(() => this.WordLogicConditon);
            }
        }

        public LogicConditionPopupViewModel([NotNull] IDependencyResolver resolver, IMessageLoop messageLoop,
            IDebugOptions debugOptions) : base(messageLoop, debugOptions)
        {
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            // The title comes from a resource key resolved through StringParser.
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.ConditionSetting}");
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            // Without a current project nothing is built and no transaction starts.
            if (services == null)
            {
                return;
            }

            // Any LogicCondition value other than Bit takes the word branch.
            if (this.Model.LogicCondition == LogicConditionType.Bit)
            {
                this.BitLogicCondition = this._resolver.Resolve<BitLogicConditionSettingViewModel>();
                // An existing sub-model is reused, so a default is created only once per kind.
                if (this.Model.BitLogic == null)
                {
                    this.Model.BitLogic = this._resolver.Resolve<BitLogicConditionInfo>()
                        .Load(new BitLogicConditionData(services.DeviceService), services.DeviceService,
                            services.AddressLabelService);
                }

                this.BitLogicCondition.Model = this.Model.BitLogic;

                // The other kind's view is closed before this one is activated, so only one
                // settings view is active at a time.
                this.DeactivateItem(this.WordLogicConditon, true);
                this.ActivateItem(this.BitLogicCondition);
            }
            else
            {
                this.WordLogicConditon = this._resolver.Resolve<WordLogicConditionSettingViewModel>();
                if (this.Model.WordLogic == null)
                {
                    this.Model.WordLogic = this._resolver.Resolve<WordLogicConditionInfo>()
                        .Load(new WordLogicConditionData(services.DeviceService), services.DeviceService,
                            services.AddressLabelService);
                }

                this.WordLogicConditon.Model = this.Model.WordLogic;

                this.DeactivateItem(this.BitLogicCondition, true);
                this.ActivateItem(this.WordLogicConditon);
            }

            // The transaction is begun last, after any default sub-model has been assigned.
            this._transaction = Transaction.Begin("Edit Logic Condition", false);
        }

        /// <summary>
        /// Does the same as the Bit branch of OnInitialize, but takes its services from the model
        /// instead of the current project. Because the model keeps both sub-models, switching from
        /// Bit to Word and back to Bit finds BitLogic already set and keeps the earlier bit
        /// settings.
        /// </summary>
        public void BitCondition()
        {
            this.BitLogicCondition = this._resolver.Resolve<BitLogicConditionSettingViewModel>();
            if (this.Model.BitLogic == null)
            {
                this.Model.BitLogic = this._resolver.Resolve<BitLogicConditionInfo>()
                    .Load(new BitLogicConditionData(this.Model.DeviceService), this.Model.DeviceService,
                        this.Model.AddressLabelService);
            }

            this.BitLogicCondition.Model = this.Model.BitLogic;

            this.DeactivateItem(this.WordLogicConditon, true);
            this.ActivateItem(this.BitLogicCondition);
        }

        /// <summary>
        /// Word counterpart of BitCondition, with the same reuse of an existing sub-model and the
        /// same closing of the other view.
        /// </summary>
        public void WordCondition()
        {
            this.WordLogicConditon = this._resolver.Resolve<WordLogicConditionSettingViewModel>();
            if (this.Model.WordLogic == null)
            {
                this.Model.WordLogic = this._resolver.Resolve<WordLogicConditionInfo>()
                    .Load(new WordLogicConditionData(this.Model.DeviceService), this.Model.DeviceService,
                        this.Model.AddressLabelService);
            }

            this.WordLogicConditon.Model = this.Model.WordLogic;

            this.DeactivateItem(this.BitLogicCondition, true);
            this.ActivateItem(this.WordLogicConditon);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Only a real close ends the transaction; a plain deactivation leaves it open.
            if (close)
            {
                // A DialogResult of false or null counts as cancel.
                if (this.DialogResult == true)
                {
                    this._transaction?.Commit();
                }
                else
                {
                    this._transaction?.Dispose();
                    // On cancel, the transaction is disposed before the model is reloaded.
                    this.Model?.Reload();
                }
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                // An empty context throws, because the frame that picks the condition kind is
                // required.
                throw new NotExpectedLocationFrameException("Condition should have index frame.");
            }

            // The frame is peeked, not dequeued, so it stays in the context.
            // BitLogicConditionSettingViewModel.Locate then dequeues it and checks it against
            // BitConditionAddress itself.
            var conditionFrame = locatingContext.Peek<IdentityLocationFrame>();
            if (conditionFrame == ConditionControlLocationTable.BitConditionAddress)
            {
                this.BitLogicCondition = this._resolver.Resolve<BitLogicConditionSettingViewModel>();
                // The model's BitLogic is used as it stands; no default is created on this path.
                this.BitLogicCondition.Model = this.Model.BitLogic;
                this.ActivateItem(this.BitLogicCondition);
                return this.BitLogicCondition.Locate(locatingContext, token, errorCallback);
            }
            else if (conditionFrame == ConditionControlLocationTable.WordCondition
                     || conditionFrame == ConditionControlLocationTable.WordConditionAddress)
            {
                this.WordLogicConditon = this._resolver.Resolve<WordLogicConditionSettingViewModel>();
                this.WordLogicConditon.Model = this.Model.WordLogic;
                this.ActivateItem(this.WordLogicConditon);
                return this.WordLogicConditon.Locate(locatingContext, token, errorCallback);
            }

            // Any other frame throws instead of being ignored.
            throw new NotRecognizedLocationFrameException(conditionFrame);
        }
    }
}
