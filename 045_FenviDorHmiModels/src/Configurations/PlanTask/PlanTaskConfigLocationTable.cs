/*
 * Defines the location frames that name the parts of a plan task configuration, for building and
 * matching Location paths. Index frames are created per call from a position. The named frames are
 * single shared instances built from fixed identifiers. The start and end execute sections use tab
 * item frames, and the fields inside them use identity frames.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    public static class PlanTaskConfigLocationTable
    {
        /// <summary>
        /// Returns a new frame on each call; the providers and checker above use it for a task's
        /// position in PlanTaskInfos.
        /// </summary>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        /// <summary>
        /// Shared instances that location managers can compare frames against; they are initialized
        /// before first use.
        /// </summary>
        public static IdentityLocationFrame PlanTaskInfos = new IdentityLocationFrame("PlanTaskInfos");
        public static IdentityLocationFrame EnableAddress = new IdentityLocationFrame("EnableAddress");
        public static IdentityLocationFrame StartAddress = new IdentityLocationFrame("StartAddress");
        public static IdentityLocationFrame ExcuteInfos = new IdentityLocationFrame("ExcuteInfos");
        /// <summary>
        /// The start and end execute groups use TabItemLocationFrame, unlike the other named
        /// frames.
        /// </summary>
        public static TabItemLocationFrame AtStartExcuteInfo = new TabItemLocationFrame("AtStartExcuteInfo");
        public static IdentityLocationFrame StartBitAddress = new IdentityLocationFrame("StartBitAddress");
        public static IdentityLocationFrame StartByteAddress = new IdentityLocationFrame("StartByteAddress");
        public static IdentityLocationFrame StartSettingValue = new IdentityLocationFrame("StartSettingValue");
        public static IdentityLocationFrame StartMacroID = new IdentityLocationFrame("StartMacroID");
        public static IdentityLocationFrame StartWindowId = new IdentityLocationFrame("StartWindowId");
        public static IdentityLocationFrame StartAudioID = new IdentityLocationFrame("StartAudioID");
        public static TabItemLocationFrame AtEndExcuteInfo = new TabItemLocationFrame("AtEndExcuteInfo");
        public static IdentityLocationFrame EndBitAddress = new IdentityLocationFrame("EndBitAddress");
        public static IdentityLocationFrame EndByteAddress = new IdentityLocationFrame("EndByteAddress");
        public static IdentityLocationFrame EndSettingValue = new IdentityLocationFrame("EndSettingValue");
        public static IdentityLocationFrame EndMacroID = new IdentityLocationFrame("EndMacroID");
        public static IdentityLocationFrame EndWindowId = new IdentityLocationFrame("EndWindowId");
        public static IdentityLocationFrame EndAudioID = new IdentityLocationFrame("EndAudioID");
    }
}
