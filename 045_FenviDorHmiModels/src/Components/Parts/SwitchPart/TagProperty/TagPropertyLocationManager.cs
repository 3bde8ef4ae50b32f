/*
 * Resolves location frames beneath a tag property model. GetDataCore takes the next frame from the
 * locating context and answers for the TextContent and Font frames. For TextContent it passes the
 * model's text library id to the optional callback, and this is where the error locations added by
 * TagPropertyChecker lead. Font is accepted without handing back any data.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
    /// <summary>
    /// @brief Tag配置信息的位置管理器类
    /// 
    /// 内容摘要：Tag配置信息的位置管理器类的实现文件，
    /// 此文件实现了Tag配置信息的位置管理器类的类型
    /// </summary>
    public class TagPropertyLocationManager : LocationManager
    {
        #region 字段

        /// <summary>
        /// Read at lookup time, so the callback receives the current TextLibId.
        /// </summary>
        private readonly ITagPropertyModel _model;

        #endregion

        #region 构造器
        /// <summary>
        /// 初始化 <see cref="TagPropertyLocationManager"/> 类的新实例。
        /// </summary>
        /// <param name="model">USC Tag配置信息。</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="model"/> 为 null。</para>
        /// </exception>
        public TagPropertyLocationManager([NotNull]ITagPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }
        #endregion

        #region Overrides of LocationManager
        /// <summary>
        /// 获取指定位置的数据。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="getData">获取到数据的行为。</param>
        /// <returns>定位的结果。</returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="locatingContext"/> 为 null。</para>
        /// </exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Consumes exactly one frame; any frames after it stay in the context.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // Compared with == against a frame newly created by the table, so the match depends on
            // how IdentityLocationFrame defines equality.
            if (locationFrame == TagPropertyLocationTable.TextContent)
            {
                // The callback is optional; without it the call only confirms that the location
                // exists.
                if (getData != null)
                {
                    getData(_model.TextLibId);
                }
                return true;
            }
            if (locationFrame == TagPropertyLocationTable.Font)
            {
                return true;
            }
            // Any frame other than the two above is rejected with an exception rather than with a
            // false result.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        #endregion
    }
}
