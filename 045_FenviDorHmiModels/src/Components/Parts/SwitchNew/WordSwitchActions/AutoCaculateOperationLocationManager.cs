using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    /// <summary>
    /// Resolves locations inside an automatic-calculation action, whose only addressable part is
    /// its manual-calculation settings.
    /// </summary>
    public class AutoCaculateOperationLocationManager : LocationManager
    {
        private readonly IAutoCaculateOperationData _model;

        public AutoCaculateOperationLocationManager([NotNull] IAutoCaculateOperationData model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException(nameof(locatingContext));

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // Any frame other than ManualCaculate throws, so search paths must be built with
            // exactly this frame.
            if (locationFrame == WordSwitchActionLocationTable.ManualCaculate)
            {
                return new ManualCaculateOperationLocationManager(this._model.ManualCaculate).TryGetData(locatingContext, getData);
            }

            // Reached for every unrecognised frame; no path returns false at this level.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
