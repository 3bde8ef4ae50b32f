/*
 * Defines the XAxisSetting and YAxisSetting frames that XYChartScaleLocationManager compares the
 * next frame of a location against.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale
{
    /// <summary>
    /// <see cref="XYChartScaleLocationManager"/> 使用的定位表，包含了定位条目、定位帧的定义。
    /// </summary>
    public class XYChartScaleLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame XAxisSetting = new IdentityLocationFrame("XAxisSetting");

        [NotNull]
        public static IdentityLocationFrame YAxisSetting = new IdentityLocationFrame("YAxisSetting");
    }
}
