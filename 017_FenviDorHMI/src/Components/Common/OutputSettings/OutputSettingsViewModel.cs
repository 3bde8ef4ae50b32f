/*
 * Switches the output settings editor between an output-address editor and no editor, according to
 * the UseOutput flag of its OutputSettingsInfo model. OnInitialize and the public UseOutput method
 * both run the same switch. The switch creates a model if none is set and, while output is on,
 * creates a default usage record when the model has none. Each time it runs with output on, a new
 * OutputSettingsUsageViewModel is resolved and bound to the existing Model.Usage, so edits kept in
 * the model survive. Locate accepts only the OutputAddress frame and hands the rest of the
 * locating context to a new usage view model.
 */
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using FenviDor.Locating;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Common.OutputSettings
{
    using Asynchronous;
    using FenviDor.View;

    public class OutputSettingsViewModel : ConductorWithModel<object, OutputSettingsInfo>, ILocator
    {
        #region Private Field(s)
        private readonly IDependencyResolver _resolver;
        #endregion

        #region Properties
        public OutputSettingsUsageViewModel OutputSettingsUsage
        {
            get => _outputSettingsUsage;
            set
            {
                if (value == _outputSettingsUsage) return;
                _outputSettingsUsage = value;
                NotifyOfPropertyChange(() => OutputSettingsUsage);
            }
        }
        private OutputSettingsUsageViewModel _outputSettingsUsage;
        #endregion

        #region Constructor(s)
        public OutputSettingsViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            OnUseOutputChanged();
        }

        void OnUseOutputChanged()
        {
            if (Model == null)
            {
                // A missing model is replaced with a new OutputSettingsInfo, so the rest of the
                // method never reads a null Model.
                Model = new OutputSettingsInfo(_resolver);
            }
            if (Model.UseOutput)
            {
                OutputSettingsUsage = _resolver.Resolve<OutputSettingsUsageViewModel>();
                // The default output address is a bit address made from the model's device
                // service; it is created once and reused from Model.Usage afterwards.
                if (Model.Usage == null)
                {
                    var dto = new OutputSettingsUsageData()
                    {
                        OutputAddress = AddressData.CreateWord(Model.DeviceService, DataType.Bit, true),
                    };
                    Model.Usage = _resolver.Resolve<OutputSettingsUsageInfo>().Load(dto,
                        Model.DeviceService, Model.AddressLabelService);
                }
                OutputSettingsUsage.Model = Model.Usage;
                ActivateItem(OutputSettingsUsage);
            }
            else
            {
                // Passes null, so no usage editor is active while output is off.
                ActivateItem(null);
            } 
        }

        /// <summary>
        /// Runs the switch again after UseOutput changes in the model; calling it with the flag
        /// unchanged still resolves a new usage view model.
        /// </summary>
        public void UseOutput()
        {
            OnUseOutputChanged();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Takes the next frame off the context; any frame other than OutputAddress ends in
            // NotRecognizedLocationFrameException.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if(locationFrame == OutputSettingsLocationTable.OutputAddress)
            {
                OutputSettingsUsage = _resolver.Resolve<OutputSettingsUsageViewModel>();
                // When output is off the new editor gets no model, so there is nothing to locate.
                if (Model != null && Model.UseOutput)
                {
                    OutputSettingsUsage.Model = Model?.Usage;
                }   
                else
                {
                    // Returns an already completed task, so a caller awaiting the locate goes on
                    // without error.
                    return Task.FromResult(0);
                }
                return OutputSettingsUsage.Locate(locatingContext, token, errorCallback);
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
