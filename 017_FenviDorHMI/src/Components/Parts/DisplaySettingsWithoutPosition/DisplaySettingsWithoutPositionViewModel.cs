/*
 * Screen that keeps an output-settings child and a condition-control child active together for a
 * display-settings model. OnInitialize always creates the condition-control child, and creates the
 * output-settings child only when the model allows it. Locate reads one identity frame and
 * forwards the rest of the context to the matching child, creating that child first if it does not
 * exist yet.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common.OutputSettings;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Model;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition
{
    public class DisplaySettingsWithoutPositionViewModel
        : ConductorWithModel<object, DisplaySettingsWithoutPositionInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Recomputed from the model on each read; this class raises no change notification for it.
        /// </summary>
        public string ValidationErrorMessages
        {
            get { return ModelHelper.GetValidationErrorMessages(Model); }
        }

        private OutputSettingsViewModel _outputSettings;

        public OutputSettingsViewModel OutputSettings
        {
            get { return _outputSettings; }
            set
            {
                if (value == _outputSettings) return;
                _outputSettings = value;
                NotifyOfPropertyChange(() => OutputSettings);
            }
        }

        private ConditionControlViewModel _conditionCtrol;

        public ConditionControlViewModel ConditionCtrol
        {
            get { return _conditionCtrol; }
            set
            {
                if (value == _conditionCtrol) return;
                _conditionCtrol = value;
                NotifyOfPropertyChange(() => ConditionCtrol);
            }
        }

        public DisplaySettingsWithoutPositionViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // When output settings are not allowed, OutputSettings stays null, which Locate checks
            // before creating it.
            if (Model.CanOutputSettings)
            {
                OutputSettings = _resolver.Resolve<OutputSettingsViewModel>();
                OutputSettings.Model = Model.OutputSettings;
                ActivateItem(OutputSettings);
            }

            // condition crtl
            ConditionCtrol = _resolver.Resolve<ConditionControlViewModel>();
            ConditionCtrol.Model = Model.ConditionControl;
            ActivateItem(ConditionCtrol);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // An empty context throws NotExpectedLocationFrameException, since this screen only
            // routes to children and has no location of its own.
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException($"Display setting with condition should have frames.");
            }

            // Dequeuing consumes this screen's frame, so each child sees only the frames below it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Locating reuses the current output section and builds one only when none exists and
            // the model allows it.
            if (frame == DisplaySettingsWithoutPositionLocationTable.OutputSettings)
            {
                if (OutputSettings == null)
                {
                    // Like the location manager, a disallowed output section has nothing to
                    // locate.
                    if (!Model.CanOutputSettings)
                    {
                        // Returns an already completed task, ending the locate without an error
                        // callback.
                        return Task.FromResult(0);
                    }

                    OutputSettings = _resolver.Resolve<OutputSettingsViewModel>();
                    OutputSettings.Model = Model.OutputSettings;
                    ActivateItem(OutputSettings);
                }

                // The child's task is returned, so the caller waits on the nested locate.
                return OutputSettings.Locate(locatingContext, token, errorCallback);
            }

            if (frame == DisplaySettingsWithoutPositionLocationTable.ConditionControl)
            {
                // condition crtl
                if (ConditionCtrol == null)
                {
                    // Created here when Locate runs before OnInitialize has built it; unlike
                    // output settings it has no model gate.
                    ConditionCtrol = _resolver.Resolve<ConditionControlViewModel>();
                    ConditionCtrol.Model = Model.ConditionControl;
                    ActivateItem(ConditionCtrol);
                }

                return ConditionCtrol.Locate(locatingContext, token, errorCallback);
            }

            // Any frame other than the two known ones throws NotRecognizedLocationFrameException
            // carrying that frame.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
