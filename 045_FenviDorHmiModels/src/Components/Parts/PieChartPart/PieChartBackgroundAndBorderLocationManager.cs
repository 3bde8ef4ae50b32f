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
    }
}
