/*
 * Resolves a watch table path to the item it names. GetDataCore drops the leading identity frame
 * without checking it; in paths built by WatchAddressProvider, this is the WatchTable frame. It
 * then reads the index frame and passes the remaining frames to a WatchAddressItemLocationManager
 * for the item at that index.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.WatchAddressTable
{
    public class WatchAddressTableLocationManager : Models.Locating.LocationManager
    {
        private readonly IWatchAddressTableModel _model;

        public WatchAddressTableLocationManager([NotNull] IWatchAddressTableModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            locatingContext.Dequeue<IdentityLocationFrame>();

            var index = locatingContext.Dequeue<IndexLocationFrame>().Index;

            // An index outside the item count throws IndexOutOfRangeException from the array
            // access.
            return new WatchAddressItemLocationManager(_model.WatchAddressItems.ToArray()[index]).TryGetData(locatingContext, getData);
        }
    }
}
