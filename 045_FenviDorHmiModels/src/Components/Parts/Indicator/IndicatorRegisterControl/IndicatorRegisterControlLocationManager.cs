/*
 * Resolves a location path inside an indicator register control to the data it points at.
 * GetDataCore takes the first frame off the locating context and picks the bit, word or combined
 * part that the frame names. That part's location manager then consumes the rest of the path, and
 * any other frame raises NotRecognizedLocationFrameException.
 * IndicatorRegisterControlLocationTable supplies the frames, building a new instance on every
 * access.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl {
    public class IndicatorRegisterControlLocationManager : LocationManager {
        private readonly IIndicatorRegisterControl _model;

        public IndicatorRegisterControlLocationManager(IIndicatorRegisterControl model) {
            if (model == null) {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
            if (locatingContext == null) {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue removes this frame from the context, so the child manager starts from the
            // next one.
            var curFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (curFrame == IndicatorRegisterControlLocationTable.Bit) {
                // The part is taken from the model as it stands, whatever ControlType is.
                return new IndicatorBitLocationManager(_model.Bit).TryGetData(locatingContext, getData);
            }
            if (curFrame == IndicatorRegisterControlLocationTable.Word) {
                return new IndicatorWordLocationManager(_model.Word).TryGetData(locatingContext, getData);
            }
            if (curFrame == IndicatorRegisterControlLocationTable.Combined) {
                return new IndicatorCombinedLocationManager(_model.Combined).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(curFrame);
        }
    }

    /// <summary>
    /// Frame names used in paths into a register control. Each getter returns a new frame, so no
    /// frame instance is shared between paths.
    /// </summary>
    public class IndicatorRegisterControlLocationTable {
        public static IdentityLocationFrame Bit {
            get { return new IdentityLocationFrame("Bit"); }
        }

        public static IdentityLocationFrame Word {
            get { return new IdentityLocationFrame("Word"); }
        }

        public static IdentityLocationFrame Combined {
            get { return new IdentityLocationFrame("Combined"); }
        }
        /// <summary>
        /// LocationManager对应的层级名字符串
        /// </summary>
        public static IdentityLocationFrame RigsterControl {
            get { return new IdentityLocationFrame("RigsterControl"); }
        }
    }
}
