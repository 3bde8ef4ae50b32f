/*
 * Resolves location frames produced for the alarm print settings, answering whether the text-ID
 * setting they point to is currently in effect.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi;
    public class AlertAndEventPrintSetLocationManager : LocationManager
    {
        private readonly IAlertAndEventPrintSetModel _model;

        public AlertAndEventPrintSetLocationManager([NotNull]IAlertAndEventPrintSetModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            this._model = model;
        }
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Consumes one identity frame. The three text-ID frames return true only while both
            // automatic printing and text-library use are on, which is the same condition under
            // which the checker validates them. getData is never invoked here, and any other frame
            // throws.
            var filter = locatingContext.Dequeue<IdentityLocationFrame>();

            if (filter == AlertAndEventConfigLocationTable.AlarmStateTriggerTextId ||
                filter == AlertAndEventConfigLocationTable.AlarmStateResumeTextId ||
                filter == AlertAndEventConfigLocationTable.AlarmStateConfirmTextId)
            {
                return this._model.IsAutoPrint && this._model.IsUseTextLib;
            }
            else
            {
                throw new NotRecognizedLocationFrameException(filter);
            }
        }
    }
}
