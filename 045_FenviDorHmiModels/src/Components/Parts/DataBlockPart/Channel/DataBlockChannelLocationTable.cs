/*
 * Defines the location frames that name the parts of a data block channel: the item collection, an
 * item's index within it, and the samples count, start address, minimum and maximum fields.
 * Address providers build locations from these frames, and the location managers match incoming
 * frames against them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel
{
    public class DataBlockChannelLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame Collection = new IdentityLocationFrame("Collection");

        [NotNull]
        public static IdentityLocationFrame SamplesCount = new IdentityLocationFrame("SamplesCount");

        [NotNull]
        public static IdentityLocationFrame StartAddress = new IdentityLocationFrame("StartAddress");

        [NotNull]
        public static IdentityLocationFrame Minimum = new IdentityLocationFrame("Minimum");

        [NotNull]
        public static IdentityLocationFrame Maximum = new IdentityLocationFrame("Maximum");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
