/*
 * Resolves location paths inside a data binding model, where the only recognized frame is Address,
 * which leads to the bound variable address. When the path ends at Address, the variable itself is
 * reported; otherwise the rest of the path goes to an AddressLocationManager. DataLocationTable
 * supplies the Address frame.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Data;


namespace FenviDor.Hmi.Models.Data
{
    ///<summary>
    ///数据模型（DataModel）定位管理器
    ///</summary>
    public class DataLocationManager : LocationManager
    {
        readonly IDataModel _model;

        public DataLocationManager([NotNull] IDataModel model)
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
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == DataLocationTable.Address)
            {
                // The address is reachable only when Type is Variable (as DataAddressProvider yields it); otherwise the
                // path is reported as not found.
                if (_model.Type == NumberType.Variable)
                {
                    // No frames left means the path names the address itself. getData is optional,
                    // so a caller can check a path without receiving the object.
                    if (!locatingContext.HasFrame)
                    {
                        if(getData != null)
                        {
                            getData(_model.Variable);
                        }
                        return true;
                    }
                    return (new AddressLocationManager(_model.Variable)).TryGetData(locatingContext, getData);
                }
                else
                {
                    return false;
                }
            }

            // Any other frame throws instead of returning false, so false comes only from an
            // Address path that cannot be reached.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }

    ///<summary>
    ///数据模型定位表
    ///</summary>
    public class DataLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame Address
        {
            // Each read returns a new frame instance named "Address".
            get { return new IdentityLocationFrame("Address"); }
        }
    }
}
