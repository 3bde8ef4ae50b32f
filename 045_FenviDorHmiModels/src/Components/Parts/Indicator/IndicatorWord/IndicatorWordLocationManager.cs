/*
 * Resolves a location path inside an indicator word to the object it names. GetDataCore takes the
 * first frame and hands the rest of the path to a manager for the matching part: the address, the
 * invalid-input settings, or one status chosen by index.
 */
using System;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    public class IndicatorWordLocationManager : LocationManager
    {
        private readonly FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IIndicatorWord _model;

        public IndicatorWordLocationManager(FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IIndicatorWord model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeuing consumes frames from the shared context, so sub-managers see only what
            // follows. The table builds a new frame on every access, so matching depends on how
            // IdentityLocationFrame defines ==.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == IndicatorWordLocationTable.Address)
            {
                // A path ending at Address yields the address wrapped as a writable address, and
                // returns true even when no getData callback is given.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData.Invoke(new NewAddressToWriteableAddressAdapter(_model.Address));
                    }
                    return true;
                }

                return (new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.Address))
                    .TryGetData<object>(locatingContext, getData));
            }

            if (frame == IndicatorWordLocationTable.InvalidAddress)
            {
                return (new InvalidInputLocationManager(_model.InvalidInput))
                    .TryGetData<object>(locatingContext, getData);
            }

            if (frame == IndicatorWordLocationTable.Statuses)
            {
                // Statuses must be followed by an index frame, used as a zero-based position:
                // index 2 is the third status. An index past the end throws
                // IndexOutOfRangeException from the array.
                var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();
                return (new WordStatusLocationManager(_model.Statuses.ToArray()[indexFrame.Index])
                    .TryGetData<object>(locatingContext, getData));
            }

            // WordCondition is rejected here, because that frame belongs one level down, under a
            // status.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
