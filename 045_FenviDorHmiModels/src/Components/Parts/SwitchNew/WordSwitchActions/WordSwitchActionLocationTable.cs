/*
 * Names the identity frames that mark positions inside word-switch actions within location paths,
 * each built from a fixed name string.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    /// <summary>
    /// Each property builds a new frame on every access, so no single shared instance exists; the
    /// location manager matches frames with the == operator.
    /// </summary>
    public class WordSwitchActionLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame PluseWith => new IdentityLocationFrame("PluseWith");

        [NotNull]
        public static IdentityLocationFrame UpperLimit => new IdentityLocationFrame("UpperLimit");
        [NotNull]
        public static IdentityLocationFrame LowerLimit => new IdentityLocationFrame("LowerLimit");
        [NotNull]
        public static IdentityLocationFrame UpperLowerLimit => new IdentityLocationFrame("UpperLowerLimit");

        [NotNull]
        public static IdentityLocationFrame ManualCaculate => new IdentityLocationFrame("ManualCaculate");

        [NotNull]
        public static IdentityLocationFrame ConstSet => new IdentityLocationFrame("ConstSet");

        [NotNull]
        public static IdentityLocationFrame ConstString => new IdentityLocationFrame("ConstString");

        [NotNull]
        public static IdentityLocationFrame LogicCaculate => new IdentityLocationFrame("LogicCaculate");
    }
}
