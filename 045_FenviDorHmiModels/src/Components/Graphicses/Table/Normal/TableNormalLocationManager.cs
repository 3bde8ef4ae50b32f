/*
 * Resolves a location path inside a table's normal settings to the object it names. Only the
 * UnitAddressInfo frame is known. When the path stops there, the unit address itself is the
 * target; deeper frames are handed on to AddressLocationManager.
 */
#region

using System;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using Torvoto.Annotations;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table.Normal
{
    public class TableNormalLocationManager : LocationManager
    {
        private readonly ITableNormalModel _model;

        public TableNormalLocationManager([NotNull] ITableNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override Boolean GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Consumes one frame, so the context that goes on to AddressLocationManager starts
            // after it.
            var dequeue = locatingContext.Dequeue<IdentityLocationFrame>();
            if (dequeue == TableNormalLocationTable.UnitAddressInfo)
            {
                // A cleared CanSelected flag makes the frame unresolvable and returns false
                // instead of throwing.
                if (_model.CanSelected)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // getData is optional; without it the call only reports that the target
                        // exists.
                        if (getData != null)
                        {
                            getData(_model.UnitAddressInfo);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.UnitAddressInfo).TryGetData(locatingContext, getData);
                }
                return false;
            }

            throw new NotRecognizedLocationFrameException(dequeue);
        }
    }
}
