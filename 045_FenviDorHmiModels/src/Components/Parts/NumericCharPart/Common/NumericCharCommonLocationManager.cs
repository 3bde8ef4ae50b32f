/*
 * Resolves a location path to data within a common property model. GetDataCore takes one identity
 * frame from the context. If no frames remain, the matching address itself goes to the callback.
 * Otherwise the remaining frames are passed on to an AddressLocationManager for that address.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    public class NumericCharCommonLocationManager : LocationManager
    {
        public NumericCharCommonLocationManager([NotNull] INumericCharCommonPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the frame, so HasFrame tells afterwards whether the path ends at
            // this address.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == NumercCharCommonLocationTable.ReadAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    // getData may be null, and then the call only reports that the location exists
                    // by returning true.
                    if (getData != null)
                    {
                        getData(this._model.ReadAddress);
                    }

                    return true;
                }

                return new AddressLocationManager(this._model.ReadAddress).TryGetData<object>(locatingContext, getData);
            }

            if (frame == NumercCharCommonLocationTable.WriteAddress)
            {
                // A WriteAddress frame resolves only when read and write addresses differ, and
                // otherwise it returns false without calling getData. Unlike the provider, this
                // method does not consult the operation attribute.
                if (this._model.IsReadAndWriteAddressDifferent)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(this._model.WriteAddress);
                        }

                        return true;
                    }

                    return new AddressLocationManager(this._model.WriteAddress).TryGetData<object>(locatingContext, getData);
                }

                return false;
            }

            // Any frame other than ReadAddress or WriteAddress is outside this model's locations
            // and throws.
            throw new NotRecognizedLocationFrameException(frame);
        }

        private readonly INumericCharCommonPropertyModel _model;
    }
}
