/*
 * Resolves a location inside a non-serial channel list, reversing the paths that
 * DataSampleChannelNonSerialAddressProvider builds. GetDataCore accepts a bare TotalWordCount
 * frame, or a channel index followed by NonSerialAddress. It then either hands the channel's
 * address to the caller or passes the remaining frames to an AddressLocationManager for that
 * address.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样非串口通道定位管理器
    /// </summary>
    public class DataSampleChannelNonSerialLocationManager : LocationManager
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleChannelNonSerialModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleChannelNonSerialLocationManager"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleChannelNonSerialLocationManager([NotNull]IDataSampleChannelNonSerialModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// 尝试在当前模型上定位获取数据。
        /// </summary>
        /// <param name="locatingContext">用于定位的信息</param>
        /// <param name="getData">获取数据方法</param>
        /// <returns>
        /// 定位成功返回True，否则为False。
        /// </returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // 总字数
            if (locatingContext.CurrentFrame is IdentityLocationFrame && locatingContext.Dequeue<IdentityLocationFrame>() == DataSampleConfigLocationTable.TotalWordCount)
            {
                // The && means the frame is dequeued only when it is an identity frame.
                // TotalWordCount then resolves with no data delivered.
                return true;
            }

            // The channel list is copied so that the index lookups below use the same ordering as
            // the address provider.
            var models = _model.ChannelInfos.ToList();

            // The index is used as given. On a List, an index outside 0 to Count-1 makes
            // models[index] throw ArgumentOutOfRangeException.
            var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            switch (frame)
            {
                // 非串口通道地址
                case var location when location == DataSampleConfigLocationTable.NonSerialAddress:
                    // With no frames left, the path ends at the address itself, e.g.
                    // Index(1)/NonSerialAddress. The address object is delivered through getData
                    // when a callback is given.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(models[index].Address);
                        }

                        return true;
                    }
                    else
                    {
                        // Remaining frames point inside the address, so resolution continues in an
                        // AddressLocationManager, and its result becomes this method's result.
                        var locationManager = new AddressLocationManager(models[index].Address);
                        return locationManager.TryGetData<object>(locatingContext, getData);
                    }
                default:
                    // Any identity frame other than NonSerialAddress is rejected, reporting the
                    // frame that was read.
                    throw new NotRecognizedLocationFrameException(frame);
            }
        }
    }
}
