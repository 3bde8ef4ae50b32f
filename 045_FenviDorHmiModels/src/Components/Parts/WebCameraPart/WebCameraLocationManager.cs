/*
 * Resolves a locating context against a web camera model by taking its next frame. When that frame
 * is the normal-settings tab, the rest of the lookup goes to the normal-settings location manager;
 * any other frame raises a not-recognized exception.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
    /// <summary>
    /// 网络摄像头定位管理器
    /// </summary>
    public class WebCameraLocationManager : LocationManager, ILocationChecker
    {
        private readonly IWebCameraModel _model;

        /// <summary>
        /// 初始化 <see cref="WebCameraLocationManager"/> 类的新实例。
        /// </summary>
        /// <param name="model">模块。</param>
        public WebCameraLocationManager([NotNull] IWebCameraModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }
        public bool CanLocate([NotNull] LocatingContext locatingContext)
        {
            // Whether the context can be located is left to the inherited validity check.
            return IsLoactionValid(locatingContext);
        }
        protected override bool GetDataCore([NotNull] LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));
            var tabItemLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            // The first frame is dequeued here, so the nested manager sees only the frames that
            // follow it.
            if (tabItemLocationFrame != null && tabItemLocationFrame == WebCameraLocationTable.WebCameraNormalModel)
                return new WebCameraNormalLocationManager(_model.WebCameraNormalModel).TryGetData(locatingContext,
                    getData);

            // A frame that is not a tab frame becomes null through the cast and is reported as
            // null.
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }
    }
}
