/*
 * Holds the six frames that name the parts of a normal XY chart model in a location path.
 * XYChartNormalAddressProvider appends these frames to the parent location when it reports found
 * addresses, and each frame's name matches the model property it stands for.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal
{
    /// <summary>
    /// <see cref="XYChartNormaLocationManager"/> 使用的定位表，包含了定位条目、定位帧的定义。
    /// </summary>
    public class XYChartNormalLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame ModeBoxInfo = new IdentityLocationFrame("ModeBoxInfo");

        [NotNull]
        public static IdentityLocationFrame DataPoint = new IdentityLocationFrame("DataPoint");

        [NotNull]
        public static IdentityLocationFrame PauseControlAddress = new IdentityLocationFrame("PauseControlAddress");

        [NotNull]
        public static IdentityLocationFrame CleanControlAddress = new IdentityLocationFrame("CleanControlAddress");

        [NotNull]
        public static IdentityLocationFrame CursorVisibilityAddress = new IdentityLocationFrame("CursorVisibilityAddress");

        [NotNull]
        public static IdentityLocationFrame CursorCoordinateAddress = new IdentityLocationFrame("CursorCoordinateAddress");

    }
}
