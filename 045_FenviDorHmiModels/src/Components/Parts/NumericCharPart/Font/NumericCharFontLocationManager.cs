/*
 * Answers yes/no location queries about a numeric/char part's font settings, using the part's font
 * model together with its common properties. GetDataCore takes two frames off the locating
 * context's queue, ignores the first and uses the second to pick a check. Aequilate asks for
 * Unicode text with a monospaced font. GraphicalFont asks for a numeric-display or char-input part
 * that is not ASCII-only and uses a vector font. Any other frame throws.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using static FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font.CharFontLocationTable;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font
{
    public class NumericCharFontLocationManager
        : Hmi.Models.Locating.LocationManager
    {
        private readonly INumericCharFontPropertyModel _model;
        private readonly INumericCharCommonPropertyModel _parent;

        public NumericCharFontLocationManager([NotNull] INumericCharFontPropertyModel model,
            [NotNull] INumericCharCommonPropertyModel parent)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            _model = model;
            _parent = parent;
        }

        protected override bool GetDataCore(LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // The first queued frame is removed and discarded, so callers must queue one leading
            // frame ahead of the frame that names the font check; the second Dequeue returns the
            // frame acted on.
            locatingContext.Dequeue<IdentityLocationFrame>();
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == Aequilate)
            {
                // True only when the part's text is Unicode and the font model reports a
                // monospaced font; if any one of these is false the whole answer is false.
                return _parent != null
                    && _parent.IsUnicode
                    && _model.NumericCharFont.IsMonospaced;
            }

            if (locationFrame == GraphicalFont)
            {
                // Only numeric-display and char-input parts can qualify; any other operation
                // attribute, or ASCII-only text, falls through to the false result below.
                if (_parent.OPAttrib == OperationAttrib.NumericDisplay ||
                    _parent.OPAttrib == OperationAttrib.CharInput)
                {
                    if (!_parent.IsOnlyASCII)
                    {
                        return _model.NumericCharFont.FontType == Hmi.Font.FontType.Vector;
                    }
                }
                return false;
            }
            // A frame other than the two handled above is rejected with an exception rather than a
            // false answer, so every frame a caller queues must be one of these.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
