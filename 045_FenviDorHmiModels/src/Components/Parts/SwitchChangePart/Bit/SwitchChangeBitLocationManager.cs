/*
 * Resolves a location inside a bit switch-change part, where LableSource is the only recognized
 * frame. When the text source is the text library, the part's TextLibId is handed to the caller's
 * callback. SwitchChangeBitChecker attaches its missing-entry error to this frame, and this class
 * turns that frame back into the referenced id.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;
    using System;

    public class SwitchChangeBitLocationManager : LocationManager
    {
        private readonly ISwitchChangeBitModel _model;

        public SwitchChangeBitLocationManager([NotNull]ISwitchChangeBitModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Consumes exactly one frame. A null getData is allowed and only suppresses delivery; the
        /// true result still reports LableSource as found.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == SwitchChangeBitLocationTable.LableSource)
            {
                // The callback gets TextLibId only when the source is the text library; with
                // other sources, the frame is still accepted but no data is passed.
                if (_model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
                {
                    if (getData != null)
                    {
                        getData(_model.TextLibId);
                    }
                }
                return true;
            }

            // Any frame other than LableSource throws instead of returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }

    public static class SwitchChangeBitLocationTable
    {
        /// <summary>
        /// 文本来源
        /// </summary>
        public static IdentityLocationFrame LableSource = new IdentityLocationFrame("LableSource");
    }
}
