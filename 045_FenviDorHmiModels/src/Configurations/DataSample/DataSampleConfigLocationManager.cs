/*
 * Resolves a location within the data sample configuration. It picks a sample by index, then a
 * page by tab frame, and delegates the rest of the path to that page's location manager. This is
 * the reading side of the locations that DataSampleConfigAddressProvider and
 * DataSampleConfigChecker build, so the order of index then tab frame must stay in step with them.
 * CanLocate exposes the base class validity test so callers can ask whether a location belongs to
 * this manager.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样配置定位管理器
    /// </summary>
    public class DataSampleConfigLocationManager : LocationManager, ILocationChecker
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleConfigModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleConfigLocationManager"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleConfigLocationManager([NotNull]IDataSampleConfigModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// 尝试在当前模型上定位获取数据。
        /// </summary>
        /// <param name="locatingContext">用于定位的信息</param>
        /// <param name="getData">获取数据方法</param>
        /// <returns>定位成功返回True，否则为False。</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The first frame must be the sample index, and Dequeue consumes it before the page
            // frame is read.
            var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            // An out-of-range index or a missing list returns false.
            var model = _model.DataSampleInfos?.ElementAtOrDefault(index);
            if (model == null)
                return false;

            // The second frame names the page, and the frames after it are left for that page's
            // manager.
            var frame = locatingContext.Dequeue<TabItemLocationFrame>();
            switch (frame)
            {
                // [属性信息页面]
                case var location when location == DataSampleConfigLocationTable.PropertyInfo:
                    // Property page paths go to the property location manager, whose result is
                    // returned unchanged.
                    return new DataSamplePropertyLocationManager(model.PropertyInfo)
                        .TryGetData<object>(locatingContext, getData);
                // [非串口通道页面]
                case var location when location == DataSampleConfigLocationTable.NonSerialChannel:
                    // Non-serial page paths continue with a channel index and NonSerialAddress, as
                    // produced by the non-serial address provider.
                    return new DataSampleChannelNonSerialLocationManager(model.NonSerialInfo)
                        .TryGetData<object>(locatingContext, getData);
                // [串口通道页面]
                case var location when location == DataSampleConfigLocationTable.ChannelModels:
                    // The serial channel manager receives the whole sample rather than a
                    // sub-model.
                    return new DataSampleChannelModelLocationManager(model).TryGetData<object>(locatingContext, getData);
                case var location when location == DataSampleConfigLocationTable.SerialChannel:
                    // A SerialChannel path, such as the channel count error from the checker,
                    // resolves as soon as the page is reached, without calling getData.
                    return true;
                default:
                    // An unknown page frame throws instead of returning false, unlike the missing
                    // sample case above.
                    throw new NotRecognizedLocationFrameException(frame);
            }
        }

        /// <summary>
        /// 作为[定位管理器]是否可以处理定位
        /// </summary>
        /// <param name="locatingContext">The locating.</param>
        /// <returns><c>true</c> 当是我的定位职责的时候.</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
