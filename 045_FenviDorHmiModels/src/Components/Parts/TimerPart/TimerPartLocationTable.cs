/*
 * Provides the shared tab frames that TimerItemLocationManager compares against to choose the
 * function or trigger-and-break tab. It also provides a helper that wraps a list position in a new
 * IndexLocationFrame.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart {
    public class TimerPartLocationTable {
        [NotNull]
        public static TabItemLocationFrame TimerTriggerAndBreakInfo = new TabItemLocationFrame("TimerTriggerAndBreakInfo");

        [NotNull]
        public static TabItemLocationFrame TimerFunctionInfo = new TabItemLocationFrame("TimerFunctionInfo");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index) {
            return new IndexLocationFrame(index);
        }
    }
}
