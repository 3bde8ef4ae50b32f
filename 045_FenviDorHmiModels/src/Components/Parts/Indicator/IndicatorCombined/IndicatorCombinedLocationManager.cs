/*
 * Resolves a locating path inside a combined indicator. GetDataCore consumes the next identity
 * frame and branches on it. The Address frame ends at the adapted first-bit address or descends
 * into it. InvalidAddress hands the rest of the path to InvalidInputLocationManager. Statuses
 * reads an index frame and hands the rest to the status at that position. Any other frame throws
 * NotRecognizedLocationFrameException.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined
{
    /// <summary>
    /// 地图元素定位器
    /// </summary>
    public class IndicatorCombinedLocationManager : LocationManager
    {
        private readonly IIndicatorCombined _model;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="model">构件</param>
        public IndicatorCombinedLocationManager(IIndicatorCombined model)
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

            // Frames are consumed in order, so each branch below sees only the frames that follow
            // this one.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();


            if (frame == IndicatorCombinedLocationTable.Address)
            {
                if (!locatingContext.HasFrame)
                {
                    // With no frames left, the address itself is passed to getData when a callback
                    // is given, and the path counts as found.
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.Address));
                    return true;
                }

                var manager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.Address));
                return manager.TryGetData(locatingContext, getData);
            }

            if (frame == IndicatorCombinedLocationTable.InvalidAddress)
            {
                // The remaining frames are passed on to the invalid-input manager as they are,
                // even when none are left.
                var manager = new InvalidInputLocationManager(_model.InvalidInput);
                return manager.TryGetData(locatingContext, getData);
            }

            if (frame == IndicatorCombinedLocationTable.Statuses)
            {
                // A Statuses frame must be followed by an IndexLocationFrame, such as one built by
                // IndicatorCombinedLocationTable.GetIndexLocationFrame.
                var index = locatingContext.Dequeue<IndexLocationFrame>();
                // For example, index 2 selects the third status. The sequence is copied to an
                // array on each call, and an index outside it throws IndexOutOfRangeException.
                var status = _model.Statuses.ToArray()[index.Index];
                var manager = new CombinedStatusLocationManager(status);

                return manager.TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
