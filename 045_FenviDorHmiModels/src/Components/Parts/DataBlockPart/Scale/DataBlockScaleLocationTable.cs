/*
 * Names the two number locations of a scale section; they are used both when searching addresses
 * and when locating them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale
{
    public class DataBlockScaleLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame Minimum = new IdentityLocationFrame("Minimum");

        [NotNull]
        public static IdentityLocationFrame Maximum = new IdentityLocationFrame("Maximum");
    }
}
