using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    /// <summary>
    /// 饼总统数配置框
    /// </summary>
    public class PieChartBackgroundAndBorderLocationManager : LocationManager
    {
        /// <summary>
        /// 饼图配置属性
        /// </summary>
        private readonly IPieChartBackgroundAndBorderModel _model;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="model"></param>
        public PieChartBackgroundAndBorderLocationManager([NotNull]IPieChartBackgroundAndBorderModel model)
        {
            // Null is rejected at construction, so the stored model is never null once the manager
            // exists.
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// The tab holds no address or text of its own: a location that ends at the tab resolves to its
        /// settings, any deeper frame does not resolve.
        /// </summary>
        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            if (locatingContext.HasFrame)
            {
                return false;
            }
            if (getData != null)
            {
                getData(_model);
            }
            return true;
        }
    }
}
