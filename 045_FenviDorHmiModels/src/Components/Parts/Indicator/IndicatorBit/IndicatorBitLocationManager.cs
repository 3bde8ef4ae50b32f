/*
 * Resolves a locating path inside a bit indicator to its address. GetDataCore takes the next frame
 * from the context and accepts only the Address frame. Any other frame throws
 * NotRecognizedLocationFrameException.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit
{
    /// <summary>
    /// 地图元素定位器
    /// </summary>
    public class IndicatorBitLocationManager : LocationManager
    {
        private readonly IIndicatorBit _model;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="model">构件</param>
        public IndicatorBitLocationManager(IIndicatorBit model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 检索数据
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="getData">获得数据</param>
        /// <returns>是否找到目标定位</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the first frame, so any frames left describe a position inside the
            // address.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == IndicatorBitLocationTable.Address)
            {
                // With no frames left, the address itself is the target. getData may be null, in
                // which case the call only reports that the path was found.
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.Address));
                    return true;
                }

                // With frames left, the rest of the path is handed to AddressLocationManager over
                // the same adapted address.
                var manager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.Address));
                return manager.TryGetData(locatingContext, getData);
            }


            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
