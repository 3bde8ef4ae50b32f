/*
 * Exposes the current designer zoom factor as a static service named GetCurrentZoom, read from the
 * shared ZoomSettingInfo instance.
 */
namespace FenviDor.GraphicsDesigner.Extensions.Zoom
{
    using System;
    using Torvoto.Core;

    /// <summary>
    /// 缩放服务
    /// </summary>
    public class ZoomService
    {
        #region Services

        /// <summary>
        /// 获取当前组态比例
        /// </summary>
        [Service("GetCurrentZoom")]
        public static Double GetCurrentZoom()
        {
            return ZoomSettingInfo.Instance.CurrentZoom;
        }

        #endregion Services
    }
}
