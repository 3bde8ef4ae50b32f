/*
 * Holds the three tab frames that OperateLogLocationManager compares with the dequeued frame to
 * choose the normal, query or display-settings sub-manager. Each string is the frame's name.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart
{
    public class OperateLogLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame OperateLogNormalModel = new TabItemLocationFrame("OperateLogNormalModel");

        [NotNull]
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

        [NotNull]
        public static TabItemLocationFrame OperateLogQuery = new TabItemLocationFrame("OperateLogQuery");
    }
}
