/*
 * Resolves locations that point into a data sample's serial channel page, accepting either the
 * total word count or a channel's address. GetDataCore works only from the frames in the locating
 * context and reports success without calling getData.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样串口通道配置定位管理器
    /// </summary>
    public class DataSampleChannelModelLocationManager : LocationManager
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleChannelModelLocationManager"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleChannelModelLocationManager([NotNull]IDataSampleModel model)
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
        /// <exception cref="NotRecognizedLocationFrameException"></exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // 总字数
            if (locatingContext.CurrentFrame is IdentityLocationFrame && locatingContext.Dequeue<IdentityLocationFrame>() == DataSampleConfigLocationTable.TotalWordCount)
            {
                // The && means the frame is dequeued only when it is an identity frame, so a
                // leading TotalWordCount frame is consumed by the condition and resolves at once.
                return true;
            }

            // 通道索引和[地址]
            locatingContext.Dequeue<IndexLocationFrame>();
            // Otherwise the path must be a channel index frame followed by the Address identity
            // frame, e.g. Index(3)/Address. The index frame is consumed only to reach the identity
            // frame behind it.
            if (locatingContext.Dequeue<IdentityLocationFrame>() == DataSampleConfigLocationTable.Address)
            {
                return true;
            }

            // Any other identity frame stops resolution with NotRecognizedLocationFrameException
            // for the frame that is now current.
            throw new NotRecognizedLocationFrameException(locatingContext.CurrentFrame);
        }
    }
}
