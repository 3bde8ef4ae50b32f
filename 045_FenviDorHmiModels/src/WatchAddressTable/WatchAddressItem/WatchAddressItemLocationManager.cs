/*
 * Resolves a location path inside one watch table item back to its data. GetDataCore takes the
 * first identity frame. If that frame is AddressInfo and no frames remain, the item's own address
 * is the result, passed to getData when it is given. Otherwise the remaining frames go to an
 * AddressLocationManager for that address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem
{
    public class WatchAddressItemLocationManager : Models.Locating.LocationManager
    {
        private readonly IWatchAddressItemModel _model;

        public WatchAddressItemLocationManager([NotNull] IWatchAddressItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var identity = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identity == WatchAddressLocationTable.AddressInfo)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.AddressInfo);
                    }
                    return true;
                }

                return new AddressLocationManager(_model.AddressInfo).TryGetData(locatingContext, getData);
            }

            // Any other first frame is rejected with NotRecognizedLocationFrameException instead
            // of returning false.
            throw new NotRecognizedLocationFrameException(identity);
        }
    }
}
