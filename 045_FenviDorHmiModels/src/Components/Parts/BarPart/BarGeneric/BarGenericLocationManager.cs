/*
 * Resolves a location path inside an IBarGenericModel to the data it names. GetDataCore dequeues
 * one frame. For the maximum, minimum and origin frames, it passes the rest of the context to a
 * NumberLocationManager for that number. For the Address frame, it either returns the read address
 * itself or hands off to an AddressLocationManager. Any other frame throws
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric
{
    public class BarGenericLocationManager : LocationManager
    {
        private readonly Hmi.Components.Parts.BarPart.BarGeneric.IBarGenericModel _model;

        public BarGenericLocationManager([NotNull] Hmi.Components.Parts.BarPart.BarGeneric.IBarGenericModel model)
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

            // Dequeue consumes the frame, so each nested manager sees only the frames below it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Frames are matched against the static fields of BarGenericLocationTable.
            if (frame == BarGenericLocationTable.MaximunAddress)
            {
                return new NumberLocationManager(_model.Maximun).TryGetData<object>(locatingContext, getData);
            }

            if (frame == BarGenericLocationTable.MinmunAddress)
            {
                return new NumberLocationManager(_model.Minimun).TryGetData<object>(locatingContext, getData);
            }

            // The origin variable is only reachable for deviation bars. For other bar types the frame
            // counts as found, but no data is returned.
            if (frame == BarGenericLocationTable.OriginAddress)
            {
                if (_model.BarType != BarType.Declinational)
                {
                    return true;
                }

                return new NumberLocationManager(_model.OriginVariable).TryGetData<object>(locatingContext, getData);
            }

            if (frame == BarGenericLocationTable.Address)
            {
                // With no frames left, the path ends at the address itself: getData, if given,
                // receives ReadAddress, and the lookup counts as found. With frames left, the
                // address's own location manager resolves them.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ReadAddress);
                    }

                    return true;
                }

                return new Address.AddressLocationManager(_model.ReadAddress).TryGetData<object>(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
