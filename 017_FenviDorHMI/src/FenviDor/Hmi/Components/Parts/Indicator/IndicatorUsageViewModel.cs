/*
 * Conductor that displays the child editor for the current mode of an IndicatorUsageInfo: a
 * register-control view model or an auto-loop view model. It builds the editor on initialize and
 * rebuilds it whenever the model's DisplayType changes. Each rebuild may publish a
 * TagStatusCountChangedMessage, with a count derived from the chosen control. In register mode,
 * the count messages are held back during the first initialize by the _isInitialized flag. Locate
 * passes a register-control locating request down to that editor, creating it if needed.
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
using FenviDor.Hmi.Components.Parts.Indicator.AutoLoop;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    public class IndicatorUsageViewModel : ConductorWithModel<object, IndicatorUsageInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// False while OnInitialize runs; suppresses the register-mode status-count messages for
        /// the initial build. The auto-loop branch publishes regardless.
        /// </summary>
        private bool _isInitialized;

        private IndicatorRegisterControlViewModel _indicatorRegisterControlView;
        public IndicatorRegisterControlViewModel IndicatorRegisterControlView
        {
            get { return _indicatorRegisterControlView; }
            set
            {
                if (value == _indicatorRegisterControlView) return;
                _indicatorRegisterControlView = value;
                NotifyOfPropertyChange(() => IndicatorRegisterControlView);
            }
        }

        public IndicatorUsageViewModel([NotNull] IDependencyResolver resolver, [NotNull] IEventAggregator eventAggregator)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
            if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));

            _resolver = resolver;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            // Reset before base.OnInitialize so that any DisplayType notification raised during
            // base initialization is also treated as initial.
            _isInitialized = false;

            base.OnInitialize();

            OnDisplayTypeChanged();

            _isInitialized = true;
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only DisplayType changes trigger a rebuild; other model property changes are ignored
            // here.
            if (e.PropertyName == IndicatorUsageInfo.DisplayTypeProperty.Name)
            {
                OnDisplayTypeChanged();
            }
        }

        private void OnDisplayTypeChanged()
        {
            // Every call resolves a new child view model and activates it, replacing whatever item
            // was active.
            switch (Model.DisplayType)
            {
                case IndicatorDisplayType.RegisterMode:
                    IndicatorRegisterControlView = _resolver.Resolve<IndicatorRegisterControlViewModel>();
                    IndicatorRegisterControlView.Model = Model.RegisterControl;
                    // Relies on RegisterControl being non-null in register mode, which Load and
                    // DisplayTypeRule set up.
                    switch (Model.RegisterControl.ControlType)
                    {
                        case RegisterControlType.BitRegister:
                            if (_isInitialized)
                            {
                                _eventAggregator.Publish(new TagStatusCountChangedMessage { StatusCount = 2 });
                            }
                            break;
                        case RegisterControlType.WordRegister:
                            if (_isInitialized)
                            {
                                // Count is the word's statuses plus one; for example, 3 statuses
                                // publish 4.
                                _eventAggregator.Publish(new TagStatusCountChangedMessage { StatusCount = Model.RegisterControl.Word.Statuses.Count + 1 });
                            }
                            break;
                        case RegisterControlType.MultiBitCombine:
                            if (_isInitialized)
                            {
                                // Same rule as the word case: 2 combined statuses publish 3.
                                _eventAggregator.Publish(new TagStatusCountChangedMessage { StatusCount = Model.RegisterControl.Combined.Statuses.Count + 1 });
                            }
                            break;
                    }
                    ActivateItem(IndicatorRegisterControlView);

                    break;
                case IndicatorDisplayType.AutoLoopMode:
                    var autoLoopView = _resolver.Resolve<AutoLoopViewModel>();
                    autoLoopView.Model = Model.AutoLoop;

                    ActivateItem(autoLoopView);

                    // With no auto-loop child, the view is still activated but no count message is
                    // sent.
                    if (Model.AutoLoop == null) return;
                    // Unlike register mode, this publishes even during initialization.
                    _eventAggregator.Publish(new TagStatusCountChangedMessage { StatusCount = Model.AutoLoop.StatusCount });

                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Consumes one frame. Only the register-control identity is passed on, in register mode, to
        /// the editor on show; any other frame completes with no action.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Consumes the frame before checking it, so a non-matching frame is discarded rather
            // than left for others.
            var identify = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identify == IndicatorRegisterControlLocationTable.RigsterControl && Model.DisplayType == IndicatorDisplayType.RegisterMode)
            {
                // The editor may not exist yet if DisplayType was not register mode when the view
                // was built, so it is created here and given the current register child.
                if (IndicatorRegisterControlView == null)
                {
                    IndicatorRegisterControlView = _resolver.Resolve<IndicatorRegisterControlViewModel>();
                    IndicatorRegisterControlView.Model = Model.RegisterControl;
                }
                ActivateItem(IndicatorRegisterControlView);
                // The remaining frames in the context are handled by the register-control editor.
                return IndicatorRegisterControlView.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }
    }
}
