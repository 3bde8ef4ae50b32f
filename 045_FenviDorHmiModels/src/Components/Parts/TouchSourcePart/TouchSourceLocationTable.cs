/*
 * Names the location frames used inside a touch source: tab frames for the two settings tabs,
 * identity frames for the four address fields and the trigger condition list, and index frames for
 * positions. Every property builds a new frame on each read rather than sharing one instance.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    public static class TouchSourceLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame GenericSettings
        {
            get { return new TabItemLocationFrame("GenericSettings"); }
        }

        [NotNull]
        public static TabItemLocationFrame DynamicGraphInfo
        {
            get { return new TabItemLocationFrame("DynamicGraphInfo"); }
        }

        [NotNull]
        public static IdentityLocationFrame TriggerBitAddress { get { return new IdentityLocationFrame("TriggerBitAddress"); } }

        [NotNull]
        public static IdentityLocationFrame TriggerWordAddress { get { return new IdentityLocationFrame("TriggerWordAddress"); } }

        [NotNull]
        public static IdentityLocationFrame WordParam1 { get { return new IdentityLocationFrame("WordParam1"); } }

        [NotNull]
        public static IdentityLocationFrame WordParam2 { get { return new IdentityLocationFrame("WordParam2"); } }

        /// <summary>
        /// Wraps a position, such as a condition's index in the trigger list, as an index frame;
        /// the index is passed through unchanged.
        /// </summary>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        [NotNull]
        public static IdentityLocationFrame TriggerConditions { get { return new IdentityLocationFrame("TriggerConditions"); } }
    }
}
