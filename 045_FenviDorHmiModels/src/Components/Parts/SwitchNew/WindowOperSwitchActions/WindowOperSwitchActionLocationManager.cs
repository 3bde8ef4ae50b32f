/*
 * Resolves a location path inside a window-operation switch action. The only path it accepts is a
 * single WindowId frame.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions
{
    public class WindowOperSwitchActionLocationManager : LocationManager
    {
        private readonly IWindowOperSwitchActionData _model;

        public WindowOperSwitchActionLocationManager([NotNull] IWindowOperSwitchActionData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));

            // Consumes exactly one frame. For example, a context holding only WindowId returns
            // true. WindowId followed by another frame, or any other first frame, throws
            // NotRecognizedLocationFrameException. The getData callback is never invoked.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == SwitchSettingsLocationTable.WindowId && !locatingContext.HasFrame)
            {
                return true;
            }
            
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
