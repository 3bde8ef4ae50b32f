/*
 * Resolves a location path inside a numeric element's general data into its read or write address,
 * wrapped as a writable address. Each call takes one identity frame, and any frames left are
 * passed to an AddressLocationManager for the chosen address.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData
{
    /// <summary>
    /// 数值
    /// </summary>
    public class NumericCharNormalLocationManager : LocationManager
    {
        private readonly INumericCharNormal _model;

        public NumericCharNormalLocationManager(INumericCharNormal model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        #region LocationManager
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Dequeue removes the first frame, so the context passed on below holds only the
            // frames after it.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == NumericCharNormalLocationTable.ReadAddress)
            {
                // With frames left, resolution goes on inside the address; with none, the address
                // itself is the result, given to getData when one is supplied.
                if (locatingContext.HasFrame)
                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.ReadAddress)).TryGetData(locatingContext, getData);

                if (getData != null)
                    getData(new NewAddressToWriteableAddressAdapter(_model.ReadAddress));
                return true;

            }
            else if (frame == NumericCharNormalLocationTable.WriteAddress)
            {
                // When read and write share one address there is no write address to resolve, so
                // false is returned instead of a result.
                if (_model.IsReadAndWriteAddressDifferent)
                {
                    if (locatingContext.HasFrame)
                        return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.WriteAddress)).TryGetData(locatingContext, getData);

                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.WriteAddress));
                    return true;
                }
                return false;
            }

            // Any frame other than the two table entries is an error rather than a miss.
            throw new NotRecognizedLocationFrameException(frame);
        } 
        #endregion
    }
}
