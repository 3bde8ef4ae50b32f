/*
 * Defines the CurrentMinimum and CurrentMaximum frames. ScaleSettingAddressProvider appends them
 * to locations, and ScaleSettingLocationManager compares the dequeued frame against them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting
{
    /// <summary>
    /// <see cref="ScaleSettingLocationManager"/> 使用的定位表，包含了定位条目、定位帧的定义。
    /// </summary>
    public class ScaleSettingLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame CurrentMinimum = new IdentityLocationFrame("CurrentMinimum");

        [NotNull]
        public static IdentityLocationFrame CurrentMaximum = new IdentityLocationFrame("CurrentMaximum");
    }
}
