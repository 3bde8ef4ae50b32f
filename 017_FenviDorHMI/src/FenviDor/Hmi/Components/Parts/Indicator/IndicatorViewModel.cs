/*
 * Top-level indicator editor over an IndicatorInfo. While UseIndicator is true, it shows an
 * IndicatorUsageViewModel for the model's Usage. When UseIndicator is false, it clears the active
 * item and publishes a status count of 2. It rebuilds on initialize and on every UseIndicator
 * change. It also forwards locating requests and SwitchActionsChangedMessage to the usage editor's
 * register-control part. HelpContextKey maps the current configuration to a help topic key.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;

using Caliburn.Micro;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    public class IndicatorViewModel : ConductorWithModel<object, IndicatorInfo>, IModelHost, ILocator
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Exposes the typed model through the untyped IModelHost interface.
        /// </summary>
        object IModelHost.Model => Model;

        private IndicatorUsageViewModel _indicatorUsageView;
        public IndicatorUsageViewModel IndicatorUsageView
        {
            get { return _indicatorUsageView; }
            set
            {
                if (value == _indicatorUsageView) return;
                _indicatorUsageView = value;
                NotifyOfPropertyChange(() => IndicatorUsageView);
            }
        }

        /// <summary>
        /// Recomputed from the model on every read.
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

        public IndicatorViewModel([NotNull] IDependencyResolver resolver, [NotNull] IStringParser stringParser)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
            if (stringParser == null) throw new ArgumentNullException(nameof(stringParser));

            _resolver = resolver;
            // Display name comes from a resource key expanded by the string parser.
            DisplayName = stringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.IndicatorPropertyViewModel.DisplayName}");
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Builds the child for the state the model already has; later changes arrive through
            // ModelOnPropertyChanged.
            OnUseIndicatorChanged();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IndicatorInfo.UseIndicatorProperty.Name)
            {
                OnUseIndicatorChanged();
            }
        }

        private void OnUseIndicatorChanged()
        {
            if (Model.UseIndicator)
            {
                // A new usage view model is resolved on each switch to true, not reused from a
                // previous one.
                IndicatorUsageView = _resolver.Resolve<IndicatorUsageViewModel>();
                IndicatorUsageView.Model = Model.Usage;
                ActivateItem(IndicatorUsageView);
            }
            else
            {
                // Activating null clears the displayed child. The count of 2 here matches the
                // count sent for a bit register.
                ActivateItem(null);

                //send message
                Model.EventAggregator.Publish(new TagStatusCountChangedMessage { StatusCount = 2 });
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // With no frames left, the request completes immediately without consuming anything.
            if (!locatingContext.HasFrame) return TaskExtensions.FromResult();

            var identify = locatingContext.Dequeue<IdentityLocationFrame>();

            // The usage frame is honoured only while the indicator is in use; otherwise the
            // dequeued frame is dropped.
            if (identify == IndicatorUsageLocationTable.Usage && Model.UseIndicator)
            {
                // Covers Locate running before a usage view exists, such as when UseIndicator was
                // false at initialization.
                if (IndicatorUsageView == null)
                {
                    IndicatorUsageView = _resolver.Resolve<IndicatorUsageViewModel>();
                    IndicatorUsageView.Model = Model.Usage;
                }
                ActivateItem(IndicatorUsageView);
                return IndicatorUsageView.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }

        // listen message

        public void Handle(SwitchActionsChangedMessage message)
        {
            // Returns early for no model, an unused indicator, or auto-loop mode, so the message
            // only reaches a register-mode control.
            if (Model == null || Model.UseIndicator == false || Model.Usage.DisplayType == IndicatorDisplayType.AutoLoopMode) return;

            // only register control type need to handle
            Model.Usage.RegisterControl.Handle(message);
        }

        public string HelpContextKey
        {
            get
            {
                // A disabled indicator maps to the same key as a bit register.
                if (Model.UseIndicator == false) return "BitIndicator";

                if (Model.Usage.DisplayType == IndicatorDisplayType.AutoLoopMode) return "AutoLoopIndicator";

                // Example: a used indicator in register mode with WordRegister gives
                // "WordIndicator".
                switch (Model.Usage.RegisterControl.ControlType)
                {
                    case RegisterControlType.BitRegister:
                        return "BitIndicator";
                    case RegisterControlType.WordRegister:
                        return "WordIndicator";
                    case RegisterControlType.MultiBitCombine:
                        return "MultiBitIndicator";
                    default:
                        // Control types outside the three listed give no key.
                        return null;
                }
            }
        }
    }
}
