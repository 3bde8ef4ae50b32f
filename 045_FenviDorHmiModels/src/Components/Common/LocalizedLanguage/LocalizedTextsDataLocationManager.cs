/*
 * Resolves location paths inside a localized text. The only frame it recognizes is the library id,
 * whose value it hands to the caller's callback.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common.LocalizedTexts;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.LocalizedLanguage
{
    public class LocalizedTextsDataLocationManager : LocationManager
    {
        private readonly ILocalizedTextsData _model;

        public LocalizedTextsDataLocationManager([NotNull] ILocalizedTextsData model)
        {
            _model = model ?? throw new ArgumentNullException("_model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Consumes one frame from the context, so the caller's path must already be positioned
            // at this object's level.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == LocalizedTextsDataLocationTable.LocalizedTextLibId)
            {
                // With no callback, the call only confirms that the frame is recognized and
                // returns true.
                if (getData != null)
                {
                    getData(_model.LocalizedTextLibId);
                }
                return true;
            }

            // Any other frame throws rather than returning false.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
