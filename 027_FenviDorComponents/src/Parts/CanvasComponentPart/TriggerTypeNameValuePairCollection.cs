/*
 * Supplies the trigger modes a canvas component offers, each paired with the arrow text shown for
 * it.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Components.Parts.CanvasComponentPart
{
    /// <summary>
    /// 控件触发集合
    /// </summary>
    public class TriggerTypeNameValuePairCollection
    {
        /// <summary>
        /// 获取数据源
        /// </summary>
        /// <returns>触发数据源</returns>
        public static Dictionary<TriggerMode, string> GetDataSource()
        {
            // Three modes in a fixed order: OffToOn, OnToOff and OnOff. Each call returns a new
            // dictionary, so a caller can change its copy without affecting others.
            return new Dictionary<TriggerMode, string>
                       {
                           {TriggerMode.OffToOn, "OFF -> ON"},
                           {TriggerMode.OnToOff, "ON -> OFF"},
                           {TriggerMode.OnOff, "ON <-> OFF"}                           
                       };
        }
    }
}
