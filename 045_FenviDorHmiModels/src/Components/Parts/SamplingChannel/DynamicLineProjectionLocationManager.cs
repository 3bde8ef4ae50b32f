/*
 * Resolves a locating path inside an IDynamicLineProjection. GetDataCore dequeues one
 * IdentityLocationFrame, and only the DynamicLineColorAddress frame is recognized. If that frame
 * is the last one, the raw colour address goes to the callback. If more frames follow, resolution
 * is delegated to an AddressLocationManager over the wrapped address. A context with no frames
 * left counts as resolved at the projection itself.
 */
using System;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 动态线投射定位管理器。
    /// </summary>
    public class DynamicLineProjectionLocationManager : LocationManager
    {
        private readonly IDynamicLineProjection _model;

        /// <summary>
        /// 初始化 <see cref="DynamicLineProjectionLocationManager"/> 类的新实例。
        /// </summary>
        /// <param name="model">动态线投射。</param>
        public DynamicLineProjectionLocationManager(IDynamicLineProjection model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // An empty context means the location points at the projection itself; it reports
            // success without invoking getData.
            if (locatingContext.HasFrame == false)
            {
                return true;
            }

            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == TrendChartLocationTable.DynamicLineColorAddress)
            {
                // With the dynamic colour off the address is not addressable, so false signals an
                // unresolved location.
                if (_model.UseDynamicLineColor)
                {
                    if (locatingContext.HasFrame == false)
                    {
                        // The address is handed to getData unwrapped here, whereas deeper paths go
                        // through the writable adapter below.
                        getData?.Invoke(_model.DynamicLineColorAddress);
                        return true;
                    }

                    AddressLocationManager addressLocationManager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.DynamicLineColorAddress));
                    return addressLocationManager.TryGetData(locatingContext, getData);
                }

                return false;
            }

            // Any other frame does not belong to a dynamic line projection.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
