/*
 * Defines the identity frames that name each target reachable in the trigger-and-break settings.
 * TimerTriggerAndBreakLocationManager compares each dequeued frame with these shared instances, so
 * paths must use them. GetIndexLocationFrame wraps the list position that has to follow the
 * TriggerCondition or TriggerConditionCollection frame.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak {
    public class TriggerAndBreakLocationTable {
        [NotNull]
        public static IdentityLocationFrame TriggerBitAddress = new IdentityLocationFrame("TriggerBitAddress");

        [NotNull]
        public static IdentityLocationFrame TriggerWordAddress = new IdentityLocationFrame("TriggerWordAddress");

        [NotNull]
        public static IdentityLocationFrame RepeatFrequency = new IdentityLocationFrame("RepeatFrequency");

        [NotNull]
        public static IdentityLocationFrame TriggerCondition = new IdentityLocationFrame("TriggerCondition");

        /// <summary>
        /// The location manager uses this frame to reach entries of the model's
        /// CloseConditionCollection, not its TriggerConditionCollection.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TriggerConditionCollection = new IdentityLocationFrame("TriggerConditionCollection");

        [NotNull]
        public static IdentityLocationFrame StatusRegisterAddress = new IdentityLocationFrame("StatusRegisterAddress");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index) {
            return new IndexLocationFrame(index);
        }
    }
}
